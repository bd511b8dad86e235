/*
 * Empty base class for AssetBundlVersionModel and SetUpBean that defines no members.
 */
using LitJson;
using AssemblyCSharp;

public class BaseModel
{
}
