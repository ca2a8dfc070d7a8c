/*
 * Builds a tree of JSONNode subclasses from JSON text: System.Text.Json parses the text, and each
 * JsonElement is converted recursively. Nodes can be written back as compact JSON text or as a
 * tagged binary stream. The base class gives do-nothing defaults (null indexers, zero Count, empty
 * Value), so a lookup can be chained on any node. The equality operators treat C# null, JSONNull
 * and JSONLazyCreator as equal to each other and compare everything else by reference.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// Serialize writes these values as its first byte, so renumbering them changes the binary
	/// format.
	/// </summary>
	public enum JSONNodeType
	{
		Array = 1,
		Object = 2,
		String = 3,
		Number = 4,
		NullValue = 5,
		Boolean = 6
	}

	public enum JSONTextMode
	{
		Compact,
		Indent
	}

	/// <summary>
	/// A parsed JSON value. A key that is missing or null reads as a node that equals null;
	/// ToString gives the JSON text (strings in quotes).
	/// </summary>
	public abstract class JSONNode
	{
		public abstract JSONNodeType Tag { get; }
		public virtual bool IsObject { get { return false; } }
		/// <summary>
		/// On a node without children, reads give null and writes are dropped. For example, a
		/// string node's ["x"] is null.
		/// </summary>
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
		public virtual IEnumerable<JSONNode> Children { get { yield break; } }
		public abstract void Serialize(BinaryWriter aWriter);
		internal abstract void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode);

		/// <summary>The value as text, without quotes.</summary>
		public virtual string Value { get { return string.Empty; } }

		/// <summary>
		/// bool.TryParse ignores case, so "True" and "false" parse. Any other non-empty Value
		/// counts as true: a JSONString "0" gives true, while "" gives false.
		/// </summary>
		public virtual bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }
		/// <summary>
		/// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2. Text that is not a number
		/// gives 0.
		/// </summary>
		public virtual int AsInt { get { return (int)AsDouble; } }
		public virtual float AsFloat { get { return (float)AsDouble; } }
		/// <summary>
		/// Invariant culture makes "1.5" parse on any device locale. "1,5" fails and gives 0.
		/// </summary>
		public virtual double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			WriteToStringBuilder(sb, 0, 0, JSONTextMode.Compact);
			return sb.ToString();
		}

		public static string Escape(string aText)
		{
			// Relaxed escaping escapes quotes, backslashes and control characters but leaves
			// characters such as < > & and non-ASCII text as they are.
			return JsonEncodedText.Encode(aText, System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
		}

		/// <summary>Parses JSON text; malformed text throws.</summary>
		public static JSONNode Parse(string aJSON)
		{
			// The document can be disposed on return because From has already copied every value
			// into new nodes.
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
			{
				return From(doc.RootElement);
			}
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONObject o = new JSONObject();
					// Properties are added in the order they appear in the text.
					foreach (JsonProperty p in e.EnumerateObject())
						o.Add(p.Name, From(p.Value));
					return o;
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
						a.Add(null, From(item));
					return a;
				case JsonValueKind.String:
					return new JSONString(e.GetString());
				case JsonValueKind.Number:
					// Every number becomes a double, so integers above 2^53 lose precision:
					// 9007199254740993 reads as 9007199254740992.
					return new JSONNumber(e.GetDouble());
				case JsonValueKind.True:
				case JsonValueKind.False:
					return new JSONBool(e.GetBoolean());
				default:
					return new JSONNull();
			}
		}

		static bool IsNull(object o)
		{
			return o == null || o is JSONNull || o is JSONLazyCreator;
		}

		/// <summary>
		/// Distinct nodes with the same content are unequal: two separate JSONString("a") give
		/// false. node == null is true for a JSONNull.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			return IsNull(a) && IsNull(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class JSONArray : JSONNode
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
		public override int Count { get { return m_List.Count; } }
		public override JSONNode this[int aIndex]
		{
			// An out-of-range index reads as null rather than throwing. The setter ignores
			// out-of-range indexes, so it cannot append.
			get { return aIndex < 0 || aIndex >= m_List.Count ? null : m_List[aIndex]; }
			set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value; }
		}
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
		public override IEnumerable<JSONNode> Children { get { return m_List; } }

		public override void Serialize(BinaryWriter aWriter)
		{
			// The layout is the tag byte, an Int32 count, then each child in order.
			aWriter.Write((byte)JSONNodeType.Array);
			aWriter.Write(m_List.Count);
			foreach (JSONNode n in m_List)
				n.Serialize(aWriter);
		}

		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
					aSB.Append(',');
				m_List[i].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
			}
			aSB.Append(']');
		}
	}

	public class JSONString : JSONNode
	{
		private string m_Data;

		public JSONString(string aData) { m_Data = aData; }
		public override JSONNodeType Tag { get { return JSONNodeType.String; } }
		public override string Value { get { return m_Data; } }
		/// <summary>
		/// BinaryWriter writes the string with a length prefix ahead of its UTF-8 bytes.
		/// </summary>
		public override void Serialize(BinaryWriter aWriter) { aWriter.Write((byte)JSONNodeType.String); aWriter.Write(m_Data); }
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append('\"').Append(Escape(m_Data)).Append('\"');
		}
	}

	public class JSONNumber : JSONNode
	{
		private double m_Data;

		public JSONNumber(double aData) { m_Data = aData; }
		public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
		/// <summary>
		/// "R" gives a form that parses back to the same double, with a '.' decimal point under the
		/// invariant culture.
		/// </summary>
		public override string Value { get { return m_Data.ToString("R", CultureInfo.InvariantCulture); } }
		public override double AsDouble { get { return m_Data; } }
		public override bool AsBool { get { return m_Data != 0; } }
		public override void Serialize(BinaryWriter aWriter) { aWriter.Write((byte)JSONNodeType.Number); aWriter.Write(m_Data); }
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append(Value);
		}
	}

	public class JSONBool : JSONNode
	{
		private bool m_Data;

		public JSONBool(bool aData) { m_Data = aData; }
		public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
		public override string Value { get { return m_Data ? "true" : "false"; } }
		public override bool AsBool { get { return m_Data; } }
		public override double AsDouble { get { return m_Data ? 1 : 0; } }
		public override void Serialize(BinaryWriter aWriter) { aWriter.Write((byte)JSONNodeType.Boolean); aWriter.Write(m_Data); }
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append(Value);
		}
	}

	public class JSONNull : JSONNode
	{
		public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
		public override bool AsBool { get { return false; } }
		public override void Serialize(BinaryWriter aWriter) { aWriter.Write((byte)JSONNodeType.NullValue); }
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append("null");
		}
	}

	/// <summary>
	/// What a missing key of an object reads as; it equals null.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		/// <summary>
		/// The tag matches JSONNull, but Serialize writes nothing, so the binary stream holds no
		/// byte for this node.
		/// </summary>
		public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
		public override bool AsBool { get { return false; } }
		public override void Serialize(BinaryWriter aWriter) { }
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append("null");
		}
	}
}
