/*
 * The kind of value a JSON node holds, as returned by IJsonWrapper.GetJsonType.
 */
namespace LitJson
{
	public enum JsonType {
		None,

		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}
}
