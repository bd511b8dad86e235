/*
 * A list entry that shows text or a number in its child Label and marks selection by toggling a
 * child named clicked. Init must run before number or text is read, because it finds the label.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class EditListItem : UIListItem
{
    UILabel label;
 
    GameObject clicked;
  
    public int number
    {
        get
        {
            // A number such as 42 is stored as "42" and parsed back, but text that isn't numeric
            // makes int.Parse throw.
            return int.Parse(label.text);
        }
    }
 
    public string text
    {
        get
        {
            return label.text;
        }
    }
 
 
    public GameObject Init(int index, int number, bool selected = false)
    {
        return Init(index, number.ToString(), selected);
    }
 
    public GameObject Init(int index, string text, bool selected = false)
    {
        _index = index;
        // The prefab needs children named Label and clicked for these lookups to succeed.
        label = GameUtility.FindDeepChild<UILabel>(gameObject, "Label");
        clicked = GameUtility.FindDeepChild(gameObject, "clicked").gameObject;
        label.text = text;
        clicked.SetActive(selected);
		return this.gameObject;
    }
 
 
}
