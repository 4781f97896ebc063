/*
 * One parsed reply object, read through LitJson, whose values are read by key with getInt and
 * getStr.
 */
public class Json
{
	private LitJson.JsonData data;

	public Json(string text)
	{
		data = LitJson.JsonMapper.ToObject(text);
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
