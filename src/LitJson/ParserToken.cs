/*
 * Parser symbols start at Char.MaxValue + 1, which is 65536. Because of this, no symbol can equal
 * a single character code when both share the same int space.
 */
namespace LitJson
{
		internal enum ParserToken {
		// Parser Token
		None = System.Char.MaxValue + 1,
		Number,
		True,
		False,
		Null,
		CharSeq,
		// Single char
		Char,
		// Parser Rules
		Text,
		Object,
		ObjectPrime,
		Pair,
		PairRest,
		Array,
		ArrayPrime,
		Value,
		ValueRest,
		String,
		// End of Input
		End,
		// The empty rule
		Epsilon
	}
}
