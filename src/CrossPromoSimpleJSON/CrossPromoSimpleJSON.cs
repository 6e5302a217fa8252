/*
 * Holds a JSON object as a string-keyed dictionary of child nodes and writes it out as binary or
 * as text, with a static JSON.Parse entry point that hands off to JSONNode.Parse. Values are
 * reached by key or by position. Positional access walks the dictionary's enumeration order, so
 * positions can shift after a removal. Null values are stored as JSONNull, so every entry holds a
 * node that can serialize itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace CrossPromoSimpleJSON
{
	public class JSONObject : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        /// <summary>
        /// When true, WriteToStringBuilder switches to compact mode for this object. Because the
        /// mode is passed down to child values, everything nested inside it is compact too.
        /// </summary>
        public bool inline = false;

		public JSONObject() {}

		public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
		public override bool IsObject { get { return true; } }

		public override JSONNode this[string aKey]
		{ 
			get
			{
				// A missing key yields a JSONLazyCreator tied to this object and key instead of
				// adding an entry, so reading never changes the dictionary.
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (value == null)
					value = new JSONNull();
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
                // Out-of-range indexes return null here and are ignored by the setter below,
                // rather than throwing.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (value == null)
					value = new JSONNull();
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
			}
		}

		public override int Count 
		{ 
			get { return m_Dict.Count; } 
		}

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();

            // A null or empty key stores the item under a fresh GUID string, so keyless adds never
            // overwrite each other.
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

        public override JSONNode Remove(string aKey) 
        {
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }
        
        public override JSONNode  Remove(int aIndex) 
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

		public override JSONNode Remove(JSONNode aNode)
		{
            try
            {
                // First throws when no value compares equal with ==, and the catch turns that into
                // a null return.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
		}

		public override IEnumerable<JSONNode> Children
		{
			get
			{
				foreach(KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}

		/// <summary>
		/// Yields KeyValuePair entries, unlike Children, which yields only the values.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach(KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N;
		}
		
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			// Layout: the tag byte, then the entry count as an int, then each key as a
			// BinaryWriter length-prefixed string followed by that value's own serialization.
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Dict.Count);
			foreach(string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}
        internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
        {
            aSB.Append('{');
            bool first = true;
            if (inline)
                aMode = JSONTextMode.Compact;
            foreach (var k in m_Dict)
            {
                if (!first)
                    aSB.Append(',');
                first = false;
                // In indent mode each entry sits on its own line at aIndent + aIndentInc spaces,
                // and the closing brace returns to aIndent. For example, {"a":1} with indent 0 and
                // step 2 becomes a brace line, then a line of two spaces followed by "a" : 1, then
                // a closing brace line.
                if (aMode == JSONTextMode.Indent)
                    aSB.AppendLine();
                if (aMode == JSONTextMode.Indent)
                    aSB.Append(' ', aIndent + aIndentInc);
                aSB.Append('\"').Append(JSONNode.Escape(k.Key)).Append('\"');
                if (aMode == JSONTextMode.Compact)
                    aSB.Append(':');
                else
                    aSB.Append(" : ");
                k.Value.WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
            }
            if (aMode == JSONTextMode.Indent)
                aSB.AppendLine().Append(' ', aIndent);
            aSB.Append('}');
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
