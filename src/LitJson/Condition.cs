/*
 * LitJson conditions: inside an array or an object, at a property or not, or at a value.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
