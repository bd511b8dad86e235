// Stand-in for the NGUI plugin (Tasharen's Next-Gen UI), its widgets and containers: state kept as plain fields, nothing drawn.
// Object-typed members are properties so that the engine's placeholders leave them alone.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // The widget of the nearest parent object, as the prefab would hold it.
    public UIRect parent
    {
        get { return transform.parent == null ? null : transform.parent.GetComponentInParent<UIWidget>(); }
    }
}

public class UIWidget : UIRect
{
    public delegate void OnDimensionsChanged();

    public OnDimensionsChanged onChange;
    public Color color = Color.white;
    public int depth;
    int mWidth = 100, mHeight = 100;
    float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { Resize(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { Resize(mWidth, value); }
    }

    void Resize(int w, int h)
    {
        if (w == mWidth && h == mHeight)
            return;
        mWidth = w;
        mHeight = h;
        if (onChange != null)
            onChange();
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}

public class UISpriteData
{
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial { get; set; }
}

public class UISprite : UIWidget
{
    public string spriteName = "";

    public UIAtlas atlas { get; set; }

    // No atlas data is here: a named sprite measures as the widget does.
    public UISpriteData GetAtlasSprite()
    {
        return string.IsNullOrEmpty(spriteName) ? null : new UISpriteData { width = width, height = height };
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

// A disabled button turns its collider off, so taps no longer reach it.
public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get { return GetComponent<Collider>().enabled; }
        set { GetComponent<Collider>().enabled = value; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public OnValidate onValidate;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public string defaultText = "";
    string mValue = "";

    public UILabel label
    {
        get { return GetComponentInChildren<UILabel>(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == (value ?? ""))
                return;
            mValue = value ?? "";
            EventDelegate.Execute(onChange);
        }
    }
}

// Lays its children out in one row of cells.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public Transform GetChild(int index)
    {
        return transform.GetChild(index);
    }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
            if (t.gameObject.activeSelf)
                t.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class UIWrapContent : MonoBehaviour
{
    public List<Transform> mChildren = new List<Transform>();

    public void SortBasedOnScrollMovement()
    {
        mChildren.Clear();
        foreach (Transform t in transform)
            mChildren.Add(t);
    }
}

// Centres one child of the scroll view: the one asked for, or on Recenter the one centred before (else the first).
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public GameObject centeredObject { get; private set; }

    public void Recenter()
    {
        Transform target = centeredObject != null && centeredObject.transform.parent == transform ? centeredObject.transform : null;
        foreach (Transform t in transform)
            if (target == null && t.gameObject.activeSelf)
                target = t;
        if (target != null)
            CenterOn(target);
    }

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        if (onCenter != null)
            onCenter(centeredObject);
    }
}

public static class NGUITools
{
    // The copy is named after the prefab and its place among the children, so that each can be told apart (e.g. by a tap).
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        go.name = prefab.name + parent.transform.childCount;
        return go;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            foreach (T c in t.GetComponents<T>())
                return c;
        return null;
    }
}
