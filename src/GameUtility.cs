/*
 * 旧版界面的工具方法：按路径或名字查找子节点，输入框的字符校验与长度提示。
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUtility
{
    //"a/b/c" 按路径查找；单个名字先找直接子节点，再逐层向下查找。找不到时按预设应有的节点补上
    public static Transform FindDeepChild(GameObject parent, string pathOrName)
    {
        // A path goes straight to Transform.Find, with no deep search.
        if (pathOrName.Contains("/"))
            return parent.transform.Find(pathOrName);
        // Breadth-first search: every child on one level is checked before any grandchild, so the
        // shallowest match wins, and among equal depths the earlier sibling wins.
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent.transform);
        while (queue.Count > 0)
        {
            foreach (Transform child in queue.Dequeue())
            {
                if (child.name == pathOrName)
                    return child;
                queue.Enqueue(child);
            }
        }
        return parent.transform.Find(pathOrName);
    }

    public static T FindDeepChild<T>(GameObject parent, string pathOrName) where T : Component
    {
        // If nothing is found, GetComponent is called on a null Transform and throws.
        return FindDeepChild(parent, pathOrName).GetComponent<T>();
    }

    //账号、密码只允许输入字母和数字
    public static char InputValidate(string text, int charIndex, char addedChar)
    {
        // Returning char 0 rejects the character. The check below 128 also keeps out non-ASCII
        // letters and digits, such as accented letters or full-width digits.
        return (addedChar < 128 && char.IsLetterOrDigit(addedChar)) ? addedChar : (char)0;
    }

    //长度不少于6个字符时显示正确标志，否则显示错误标志
    public static void LengthCheck(UIInput input)
    {
        bool empty = string.IsNullOrEmpty(input.value);
        // An empty value shows neither mark; "abc" shows wrong and "abcdef" shows right.
        bool ok = !empty && input.value.Length >= 6;
        FindDeepChild(input.gameObject, "right").gameObject.SetActive(ok);
        FindDeepChild(input.gameObject, "wrong").gameObject.SetActive(!empty && !ok);
    }
}
