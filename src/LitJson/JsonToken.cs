/*
 * Kinds of item a JSON reader reports as it steps through input.
 */
namespace LitJson
{
	public enum JsonToken
	{
		None,

		ObjectStart,
		PropertyName,
		ObjectEnd,
		ArrayStart,
		ArrayEnd,

		Int,
		Long,
		Double,
		String,

		Boolean,
		Null
	}
}
