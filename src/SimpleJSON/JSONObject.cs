using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public class JSONObject : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public bool inline;

		// not necessary, but I prefer to use a property for future-proofing.
		public override JSONNodeType Tag { get { return JSONNodeType.Object; } }

		// not necessary, but I prefer to use a property for future-proofing.
		public override bool IsObject { get { return true; } }

		// override [] operator for aKey.
		public override JSONNode this[string aKey]
		{
			get
			{
				// A missing key returns a JSONLazyCreator bound to this object and key instead of
				// a stored node. Reading alone adds nothing.
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return new JSONLazyCreator(this, aKey);
			}
			set
			{
				// Null is stored as JSONNull, so the dictionary never holds null.
				if (value == null)
					value = new JSONNull();

				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}

		// override [] operator for int.
		public override JSONNode this[int aIndex]
		{
			get
			{
				// Indexes follow dictionary enumeration order, and ElementAt walks from the start
				// each time. Out-of-range reads return null.
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (value == null)
					value = new JSONNull();

				// Out-of-range writes are ignored rather than appended.
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;

				string key = m_Dict.ElementAt(aIndex).Key;

				m_Dict[key] = value;
			}
		}
		// property to get amount of children JSON.
		public override int Count
		{
			get { return m_Dict.Count; }
		}

		// add the item
		public override void Add(string aKey, JSONNode aItem)
		{
			if (aItem == null)
				aItem = new JSONNull();

			// A null or empty key gets a fresh GUID key, so keyless adds never overwrite. A
			// repeated key replaces its old value.
			if (!string.IsNullOrEmpty(aKey))
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}

		// remove the item from an aKey and return it.
		public override JSONNode Remove(string aKey)
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
		}

		// remove the item from an aIndex and return it.
		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}

		// remove the item and return it.
		public override JSONNode Remove(JSONNode aNode)
		{
			try
			{
				// First throws when nothing matches, and the catch turns that into a null return.
				// Only the first match is removed.
				var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns a enumerable object of the Children from the dictionary.
		/// </summary>
		/// <returns>Enumerable object from the object Children</returns>
		public override IEnumerable<JSONNode> Children
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}

		/// <summary>
		/// Returns a enumerator of the Object Children, to process all it in a bucle
		/// </summary>
		/// <returns>A multi-time return with al the object children</returns>
		public IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N;
		}

		/// <summary>
		/// Writes the actual JSON Object in binary form
		/// </summary>
		/// <param name="aWriter">The BinaryWriter object for save the actual object</param>
		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
            // Writes tag 2 for an object, then the entry count, then each key followed by its
            // serialized value. Any reader must expect this exact order.
            aWriter.Write((byte)2);
            aWriter.Write(m_Dict.Count);
			foreach (string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}

		/// <summary>
		/// Writes the actual object to a string builder in a specific format (Like inline)
		/// </summary>
		/// <param name="aSB">The string builder to write to</param>
		/// <param name="aIndent">The indentation for make nice the string</param>
		/// <param name="aIndentInc">The indentation increment</param>
		/// <param name="aMode">The json output format</param>
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append('{');
			bool first = true;
			// Inline forces compact output for this object and for all of its children, since
			// aMode is passed down.
			if (inline)
				aMode = JSONTextMode.Compact;
			foreach (var k in m_Dict)
			{
				if (!first)
					aSB.Append(',');
				first = false;
				if (aMode == JSONTextMode.Indent)
					aSB.AppendLine();
				if (aMode == JSONTextMode.Indent)
					aSB.Append(' ', aIndent + aIndentInc);
				aSB.Append('\"').Append(Escape(k.Key)).Append('\"');
				if (aMode == JSONTextMode.Compact)
					aSB.Append(':');
				else
					aSB.Append(" : ");
				k.Value.WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
			}
			// In indent mode the closing brace goes on its own line at the parent's indent.
			if (aMode == JSONTextMode.Indent)
				aSB.AppendLine().Append(' ', aIndent);
			aSB.Append('}');
		}
	} // End of JSONObject
}
