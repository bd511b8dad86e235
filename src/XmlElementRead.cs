/*
 * 读取 Resources/Config 下的 XML 配置表。LoadXML 打开一个文件，ReadConfig 选中其中一节，
 * ReadElementByIndex 选中该节的一行，ReadInt/ReadString 读取这一行的属性（没有的属性读作 0 或空串）。
 * 文件形如 <ProductConfig><RootConfig><item pid="1" name="..."/></RootConfig>...</ProductConfig>。
 */
using System.Xml;
using UnityEngine;

public class XmlElementRead
{
    /// <summary>
    /// Together these hold one reading position, so the calls must run in order: LoadXML,
    /// ReadConfig, ReadElementByIndex, then the reads.
    /// </summary>
    private static XmlDocument doc;
    private static XmlNodeList elements;
    private static XmlElement element;

    public static void LoadXML(string fileName)
    {
        // A missing file leaves asset null, and reading its text then throws.
        TextAsset asset = Resources.Load<TextAsset>("Config/" + fileName);
        doc = new XmlDocument();
        doc.LoadXml(asset.text);
    }

    public static void ReadConfig(string section)
    {
        XmlNode node = doc.DocumentElement.SelectSingleNode(section);
        // A missing section yields no elements, so GetElementCount returns 0. The "*" pattern
        // takes child elements only, skipping text and comments.
        elements = node == null ? null : node.SelectNodes("*");
        element = null;
    }

    public static int GetElementCount()
    {
        return elements == null ? 0 : elements.Count;
    }

    public static void ReadElementByIndex(int index)
    {
        // An index out of range throws. The cast holds because only element nodes were selected.
        element = (XmlElement)elements[index];
    }

    public static int ReadInt(string key)
    {
        int value;
        // A missing or non-numeric attribute, such as pid="x", reads as 0.
        return int.TryParse(element.GetAttribute(key), out value) ? value : 0;
    }

    public static string ReadString(string key)
    {
        return element.GetAttribute(key);
    }

    public static void UnLoadXML()
    {
        doc = null;
        elements = null;
        element = null;
    }
}
