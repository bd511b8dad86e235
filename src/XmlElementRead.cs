/*
 * Placeholder so that ConfigData compiles in the protocol branch (issue 10): issue 9 writes the real XmlElementRead
 * and Language. On merging, keep issue 9's files and drop this one. Nothing calls XMLLoad in this branch.
 */
public enum Language { ZH_CN, EN_US }

public static class XmlElementRead
{
    public static void LoadXML(string name) { throw new System.NotImplementedException("XmlElementRead: issue 9"); }
    public static void ReadConfig(string section) { }
    public static int GetElementCount() { return 0; }
    public static void ReadElementByIndex(int index) { }
    public static int ReadInt(string key) { return 0; }
    public static string ReadString(string key) { return null; }
    public static void UnLoadXML() { }
}
