/*
 * Conversion callbacks for LitJson: importers map a value read from JSON to another type, and
 * exporters write an object through a JsonWriter.
 */
namespace LitJson {
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
