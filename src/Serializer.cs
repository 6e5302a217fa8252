using System.IO;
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
        using ( Stream stream = File.OpenWrite ( filename ) )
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

			string result = System.Text.Encoding.ASCII.GetString(memoryStream.ToArray());
			return result;
		}
	}

	public static T LoadFromString<T>( string xmlString )
	{
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		 T instance;

		int start = xmlString.IndexOf("<?xml");
		using (MemoryStream memoryStream = new
			  MemoryStream(System.Text.Encoding.ASCII.GetBytes(xmlString.Substring(start))))
		using (XmlReader xmlReader = XmlReader.Create(memoryStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
		{
			instance = (T)xmlSerializer.Deserialize(xmlReader);
		}

		return instance;
	}
}
