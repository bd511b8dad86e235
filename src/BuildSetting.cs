/// <summary>
/// Holds compile-time build constants; GetVersionCode returns the Android version code on every
/// platform.
/// </summary>
public class BuildSetting {
	
	//versionCode release 前必改
	public const int andriodVersionCode = 31;
	public const int IosVersionCode = 31;

	public const EnvType envType = EnvType.ProductionEnv;

	public const bool logEnabled = false;//release前修改

	public static int GetVersionCode(){
		return andriodVersionCode;
	}
}
