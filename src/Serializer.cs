/*
 * Reads and writes objects as BinaryFormatter files and as XML strings. Load returns null when the
 * file is missing or reading fails, and logs the failure message. It limits the types a file may
 * name to those reachable from T through SavedTypesBinder. The XML pair round-trips objects
 * through UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;


using System.Runtime.Serialization.Formatters.Binary;

public class Serializer
{
	public static T Load<T> ( string filename ) where T : class
	{
		if (File.Exists ( filename ))
		{
			try
			{
				using ( Stream stream = File.OpenRead ( filename ) )
				{
					BinaryFormatter formatter = new BinaryFormatter();
					// The binder is set before Deserialize, so every type named in the stream goes
					// through BindToType.
					formatter.Binder = new SavedTypesBinder(typeof(T));

					// A stream whose root object is not a T yields null through the as cast.
					return formatter.Deserialize( stream ) as T;
				}
			}
			catch (System.Exception e)
			{
				UnityEngine.Debug.Log(e.Message);
			}

		}

        return null;
    }

    public static void Save<T> (string filename, T data ) where T : class
    {
        // File.Create overwrites any existing file of that name.
        using ( Stream stream = File.Create ( filename ) )
        {
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Serialize( stream, data );
        }
    }

	public static string SaveToString<T>( T instance )
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		using (MemoryStream memoryStream = new MemoryStream())
		{
			xmlSerializer.Serialize(memoryStream, instance);

			return System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
		}
	}

	public static T LoadFromString<T>( string xmlString )
	{
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		 T instance;

		// Text before the XML declaration is skipped; without a declaration, Substring(-1) throws.
		// The reader refuses DTDs and resolves no external references.
		int start = xmlString.IndexOf("<?xml");
		using (MemoryStream memoryStream = new
			  MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString.Substring(start))))
		using (XmlReader xmlReader = XmlReader.Create(memoryStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
		{
			instance = (T)xmlSerializer.Deserialize(xmlReader);
		}

		return instance;
	}

	/// <summary>
	/// Lets a save file name only the saved type and the types of its fields, so an edited file
	/// can make no other object.
	/// </summary>
	class SavedTypesBinder : SerializationBinder
	{
		/// <summary>
		/// Holds the types reachable from the saved type; the set also stops recursion on types
		/// that refer to themselves.
		/// </summary>
		private HashSet<Type> m_types = new HashSet<Type>();

		public SavedTypesBinder ( Type savedType )
		{
			Add ( savedType );
		}

		void Add ( Type type )
		{
			// Walks array element types, generic arguments and the declared fields of the type and
			// every base class. For example, a List<Foo> admits List<Foo>, Foo, Foo's field types
			// and List's own private field types.
			if (type == null || !m_types.Add ( type ))
				return;
			Add ( type.GetElementType () );
			foreach (Type argument in type.GetGenericArguments ())
				Add ( argument );
			for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
				foreach (FieldInfo field in declaring.GetFields ( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ))
					Add ( field.FieldType );
		}

		public override Type BindToType ( string assemblyName, string typeName )
		{
			// A type the runtime cannot resolve, or one outside the set, stops deserialization
			// with an exception that Load catches and logs.
			Type type = Type.GetType ( typeName + ", " + assemblyName );
			if (type != null && m_types.Contains ( type ))
				return type;
			throw new SerializationException ( "A save file may not hold " + typeName );
		}
	}
}
