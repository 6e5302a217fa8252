/*
 * Parses JSON text into a tree of node objects and writes such trees back out as compact or
 * indented JSON text, or as a tagged binary stream. Parse drives a recursive descent in which
 * ParseValue, ParseObject, ParseArray and ParseString all advance one shared index passed by ref.
 * Any syntax error is raised as a FormatException inside the descent, and Parse turns it into a
 * null result. Each node subclass overrides the base defaults for the members that fit its kind.
 * JSONLazyCreator stands in for a value that does not exist yet and builds a container in its
 * parent when it is written to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CrossPromoSimpleJSON
{
	/// <summary>
	/// Returned by each node's Tag; None is returned only by JSONLazyCreator.
	/// </summary>
	public enum JSONNodeType
	{
		Array,
		Object,
		String,
		Number,
		NullValue,
		Boolean,
		None
	}

	public enum JSONTextMode
	{
		Compact,
		Indent
	}

	/// <summary>
	/// Serialize casts these to a byte and writes that byte first, so the ordinal order defines the
	/// binary format.
	/// </summary>
	public enum JSONBinaryTag
	{
		Array,
		Class,
		String,
		Number,
		Bool,
		Null
	}

	/// <summary>
	/// The base defaults (null, empty string, zero, no children, no-op setters) let callers chain
	/// indexers and conversions on any node without checking its kind.
	/// </summary>
	public abstract class JSONNode
	{
		public abstract JSONNodeType Tag { get; }
		public virtual bool IsObject { get { return false; } }

		public virtual JSONNode this[string aKey] { get { return null; } set {} }
		public virtual JSONNode this[int aIndex] { get { return null; } set {} }

		public virtual string Value { get { return ""; } set {} }
		public virtual int Count { get { return 0; } }

		public virtual IEnumerable<JSONNode> Children { get { yield break; } }

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		/// <summary>
		/// A node whose Value is "true" or "false" converts directly; anything else falls back to
		/// AsFloat, so a string "2" gives true and "abc" gives false.
		/// </summary>
		public virtual bool AsBool
		{
			get
			{
				bool v;
				return bool.TryParse(Value, out v) ? v : AsFloat != 0f;
			}
		}

		public virtual float AsFloat
		{
			get
			{
				float v;
				// The invariant culture makes "1.5" parse the same on every locale; text that does
				// not parse gives 0.
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		public virtual void Add(string aKey, JSONNode aItem) {}

		/// <summary>
		/// A keyless add passes an empty key, so a subclass only needs to override the keyed
		/// overload.
		/// </summary>
		public virtual void Add(JSONNode aItem)
		{
			Add("", aItem);
		}

		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return null; }

		public virtual void Serialize(BinaryWriter aWriter) {}

		internal abstract void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode);

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			WriteToStringBuilder(sb, 0, 0, JSONTextMode.Compact);
			return sb.ToString();
		}

		public static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder(aText.Length + 2);
			foreach (char c in aText)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			return sb.ToString();
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? null : new JSONString(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		/// <summary>
		/// JSONNull and JSONLazyCreator count as null, so comparing either with null using == gives
		/// true.
		/// </summary>
		private static bool IsNull(object o)
		{
			return ReferenceEquals(o, null) || o is JSONNull || o is JSONLazyCreator;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			return IsNull(a) ? IsNull(b) : a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			// Two distinct nodes are equal only when both are null-like; otherwise equality is by
			// reference.
			return ReferenceEquals(this, obj) || (IsNull(this) && IsNull(obj));
		}

		public override int GetHashCode()
		{
			// All null-like nodes hash to 0 to stay consistent with Equals.
			return IsNull(this) ? 0 : base.GetHashCode();
		}

		/// <summary>
		/// Returns null for null input, for any syntax error and for text left over after the first
		/// value.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null)
				return null;
			int i = 0;
			try
			{
				JSONNode node = ParseValue(aJSON, ref i);
				SkipWhitespace(aJSON, ref i);
				// Trailing non-whitespace is rejected, so "1 2" yields null instead of 1.
				return i == aJSON.Length ? node : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		private static void SkipWhitespace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
				i++;
		}

		/// <summary>
		/// Throwing at end of input makes unterminated strings, objects and arrays fail through the
		/// same FormatException path.
		/// </summary>
		private static char Next(string s, ref int i)
		{
			if (i >= s.Length)
				throw new FormatException();
			return s[i++];
		}

		private static bool Literal(string s, ref int i, string aWord)
		{
			// An ordinal compare that leaves the index unchanged on a miss, so the next literal or
			// the number scan starts at the same spot.
			if (s.Length - i < aWord.Length || string.CompareOrdinal(s, i, aWord, 0, aWord.Length) != 0)
				return false;
			i += aWord.Length;
			return true;
		}

		private static JSONNode ParseValue(string s, ref int i)
		{
			SkipWhitespace(s, ref i);
			if (i >= s.Length)
				throw new FormatException();
			switch (s[i])
			{
				case '{': return ParseObject(s, ref i);
				case '[': return ParseArray(s, ref i);
				case '"': return new JSONString(ParseString(s, ref i));
			}
			if (Literal(s, ref i, "true"))
				return new JSONBool(true);
			if (Literal(s, ref i, "false"))
				return new JSONBool(false);
			if (Literal(s, ref i, "null"))
				return new JSONNull();
			// Numbers are scanned greedily over sign, digit, dot and exponent characters and then
			// checked by double.TryParse, so "1e3" gives 1000 while "1-2" is scanned whole and
			// rejected.
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
				i++;
			double d;
			if (i == start || !double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw new FormatException();
			return new JSONNumber(d);
		}

		private static JSONNode ParseObject(string s, ref int i)
		{
			JSONObject obj = new JSONObject();
			// Steps past the opening brace; an empty object is handled before the loop because the
			// loop requires a quoted key.
			i++;
			SkipWhitespace(s, ref i);
			if (i < s.Length && s[i] == '}')
			{
				i++;
				return obj;
			}
			while (true)
			{
				SkipWhitespace(s, ref i);
				if (i >= s.Length || s[i] != '"')
					throw new FormatException();
				string key = ParseString(s, ref i);
				SkipWhitespace(s, ref i);
				if (Next(s, ref i) != ':')
					throw new FormatException();
				// Each value is stored through the object's string indexer, in document order.
				obj[key] = ParseValue(s, ref i);
				SkipWhitespace(s, ref i);
				char c = Next(s, ref i);
				if (c == '}')
					return obj;
				// After each member only a comma or a closing brace is accepted; a trailing comma
				// fails on the next pass because a quote is required there.
				if (c != ',')
					throw new FormatException();
			}
		}

		private static JSONNode ParseArray(string s, ref int i)
		{
			JSONArray arr = new JSONArray();
			i++;
			SkipWhitespace(s, ref i);
			if (i < s.Length && s[i] == ']')
			{
				i++;
				return arr;
			}
			while (true)
			{
				// A trailing comma as in "[1,]" fails here, because ParseValue finds no value
				// characters at the closing bracket.
				arr.Add(ParseValue(s, ref i));
				SkipWhitespace(s, ref i);
				char c = Next(s, ref i);
				if (c == ']')
					return arr;
				if (c != ',')
					throw new FormatException();
			}
		}

		private static string ParseString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			// Steps past the opening quote; unescaped characters, control characters included, are
			// copied as they are.
			i++;
			while (true)
			{
				char c = Next(s, ref i);
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				c = Next(s, ref i);
				switch (c)
				{
					case '"':
					case '\\':
					case '/': sb.Append(c); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (s.Length - i < 4 || !int.TryParse(s.Substring(i, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							throw new FormatException();
						sb.Append((char)code);
						i += 4;
						break;
					default:
						throw new FormatException();
				}
			}
		}
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		/// <summary>
		/// Holds the children in insertion order; every access goes through this list.
		/// </summary>
		private List<JSONNode> m_List = new List<JSONNode>();

		public override JSONNodeType Tag { get { return JSONNodeType.Array; } }

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
					return null;
				return m_List[aIndex];
			}
			set
			{
				// A null value is stored as JSONNull, and any index outside the list appends
				// instead of failing, so setting index 5 on a two-item array adds the item at
				// index 2.
				if (value == null)
					value = new JSONNull();
				if (aIndex < 0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}

		public override int Count { get { return m_List.Count; } }

		public override void Add(string aKey, JSONNode aItem)
		{
			if (aItem == null)
				aItem = new JSONNull();
			m_List.Add(aItem);
		}

		public override IEnumerable<JSONNode> Children { get { return m_List; } }

		public IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		/// <summary>
		/// The layout is the Array tag byte, an Int32 count, then each child's own serialization in
		/// order.
		/// </summary>
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Array);
			aWriter.Write(m_List.Count);
			foreach (JSONNode N in m_List)
				N.Serialize(aWriter);
		}

		/// <summary>
		/// In Indent mode with aIndent 0 and aIndentInc 2, [1,2] is written as "[", a newline, "
		/// 1,", a newline, "  2", a newline and "]", each nesting level adding aIndentInc spaces.
		/// </summary>
		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
					aSB.Append(',');
				if (aMode == JSONTextMode.Indent)
					aSB.AppendLine().Append(' ', aIndent + aIndentInc);
				m_List[i].WriteToStringBuilder(aSB, aIndent + aIndentInc, aIndentInc, aMode);
			}
			if (aMode == JSONTextMode.Indent)
				aSB.AppendLine().Append(' ', aIndent);
			aSB.Append(']');
		}
	}

	public class JSONString : JSONNode
	{
		private string m_Data;

		public JSONString(string aData)
		{
			m_Data = aData;
		}

		public override JSONNodeType Tag { get { return JSONNodeType.String; } }
		public override string Value { get { return m_Data; } set { m_Data = value; } }

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.String);
			aWriter.Write(m_Data);
		}

		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append('"').Append(Escape(m_Data)).Append('"');
		}
	}

	public class JSONNumber : JSONNode
	{
		private double m_Data;

		public JSONNumber(double aData)
		{
			m_Data = aData;
		}

		public override JSONNodeType Tag { get { return JSONNodeType.Number; } }

		public override string Value
		{
			// The "R" format keeps enough digits for the text to parse back to the same double.
			get { return m_Data.ToString("R", CultureInfo.InvariantCulture); }
			set
			{
				double v;
				// Text that does not parse leaves the stored number unchanged.
				if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
					m_Data = v;
			}
		}

		public override float AsFloat { get { return (float)m_Data; } }

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Number);
			aWriter.Write(m_Data);
		}

		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append(Value);
		}
	}

	public class JSONBool : JSONNode
	{
		private bool m_Data;

		public JSONBool(bool aData)
		{
			m_Data = aData;
		}

		public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }

		public override string Value
		{
			get { return m_Data ? "true" : "false"; }
			set
			{
				bool v;
				if (bool.TryParse(value, out v))
					m_Data = v;
			}
		}

		public override bool AsBool { get { return m_Data; } }

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Bool);
			// Written as the Bool tag byte followed by BinaryWriter's one-byte bool.
			aWriter.Write(m_Data);
		}

		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append(Value);
		}
	}

	public class JSONNull : JSONNode
	{
		public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
		/// <summary>
		/// Always reads as "null"; assignments are ignored.
		/// </summary>
		public override string Value { get { return "null"; } set {} }

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Null);
		}

		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			aSB.Append("null");
		}
	}

	/// <summary>
	/// Stands for a missing entry by remembering the parent node and key; reading from it creates
	/// nothing, and the first write installs a real container in the parent through m_Node[m_Key].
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

		private T Set<T>(T aVal) where T : JSONNode
		{
			m_Node[m_Key] = aVal;
			return aVal;
		}

		public override JSONNodeType Tag { get { return JSONNodeType.None; } }

		public override JSONNode this[string aKey]
		{
			// Reading a key gives another lazy creator chained to this one, so a["x"]["y"] = v
			// sets a new object under "y"'s parent, which in turn sets itself into its own parent
			// through this same setter.
			get { return new JSONLazyCreator(this, aKey); }
			set { Set(new JSONObject())[aKey] = value; }
		}

		/// <summary>
		/// Asking for an array installs a new empty JSONArray in the parent and returns it.
		/// </summary>
		public override JSONArray AsArray { get { return Set(new JSONArray()); } }

		public override void Add(string aKey, JSONNode aItem)
		{
			Set(new JSONObject()).Add(aKey, aItem);
		}

		/// <summary>
		/// A keyless add installs an array, while the keyed add above installs an object.
		/// </summary>
		public override void Add(JSONNode aItem)
		{
			Set(new JSONArray()).Add(aItem);
		}

		internal override void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode)
		{
			// Nothing exists yet, so the text form is "null".
			aSB.Append("null");
		}
	}
}
