// Stand-in for SimpleJSON, handing on to System.Text.Json. A missing key or an index past the end
// gives an empty node (Value ""); AsArray is null for anything but an array.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal readonly JsonElement? element;

		internal JSONNode(JsonElement? element) { this.element = element; }

		internal static JSONNode Wrap(JsonElement? e) => e?.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);

		/// <summary>
		/// A missing key gives a non-null node, so node[key] == null is false here; SimpleJSON's
		/// placeholder for a missing key compares equal to null.
		/// </summary>
		public JSONNode this[string key] =>
			Wrap(element?.ValueKind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement v) ? v : (JsonElement?)null);

		public JSONNode this[int index] =>
			Wrap(element?.ValueKind == JsonValueKind.Array && index >= 0 && index < element.Value.GetArrayLength() ? element.Value[index] : (JsonElement?)null);

		public string Value
		{
			get
			{
				if (element == null) return "";
				JsonElement e = element.Value;
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
			}
		}

		public int AsInt => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
		public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		public JSONArray AsArray => this as JSONArray;

		public override string ToString() => Value;
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement? element) : base(element) { }
		public int Count => element.Value.GetArrayLength();
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			try { return JSONNode.Wrap(JsonDocument.Parse(text).RootElement.Clone()); }
			catch (JsonException) { return null; }
		}
	}
}
