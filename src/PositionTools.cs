/*
 * Attaches one shared guide-effect instance, loaded from Prefabs/GuideAnimation, to a given
 * transform at a local offset; each call moves that same object instead of creating another.
 */
using UnityEngine;

public class PositionTools : MonoBehaviour
{
    private static GameObject go;

    /// <summary>
    ///  给transform增加引导特效
    /// </summary>
	public static GameObject AddPrefabs(Transform parent, GameObject prefab, int PosX, int PosY)
    {
        if (go == null)
        {
            go = GameObject.Instantiate(prefab);
        }

        if (go != null && parent != null)
        {
            // This is set before SetParent with worldPositionStays false, so the offset stays
            // relative to the new parent.
            go.transform.localPosition = new Vector3(PosX, PosY);
            go.transform.SetParent(parent, false);
            go.layer = parent.gameObject.layer;

        }
        return go;
    }


    /// <summary>
    /// 改变Transform的引导特效
    /// </summary>
    public static GameObject ModifyTransformPrefabs(Transform parent, int PosX = 0, int PosY = 0)
    {
        GameObject prefab = Resources.Load("Prefabs/GuideAnimation") as GameObject;
        return AddPrefabs(parent, prefab, PosX, PosY);
    }




}
