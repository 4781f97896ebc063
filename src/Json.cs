/*
 * JSON for the project: Json.JsonMapper is LitJson's mapper (ToJson, ToObject), and a Json object
 * holds one parsed reply object whose values are read by key with getInt and getStr.
 */
public class Json
{
	public class JsonMapper : LitJson.JsonMapper
	{
	}

	private LitJson.JsonData data;

	public Json(string text)
	{
		data = JsonMapper.ToObject(text);
	}

	public int getInt(string key)
	{
		return int.Parse(data[key].ToString());
	}

	public string getStr(string key)
	{
		return data[key].ToString();
	}
}
