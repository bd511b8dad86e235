/*
 * Parses JSON text sent by the native side into a LitJson tree.
 */
using LitJson;

public class JsonDb
{
	public static JsonData Parse (string json)
	{
		return JsonMapper.ToObject (json);
	}
}
