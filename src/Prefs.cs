/*
 * Stores typed objects in PlayerPrefs as XML text wrapped in AntiHackString, and stores DateTime
 * values as plain strings. Save serializes T to UTF-8 XML and hands it to AntiHackString under the
 * given key. Load reverses this, so both calls must use the same key and the same type.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

public class Prefs
{
    public static void Save<T>(string name, T instance)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

        using (MemoryStream memoryStream = new MemoryStream())
        {

            xmlSerializer.Serialize(memoryStream, instance);

            AntiHackString data = new AntiHackString(name);
            data.p_value = System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
            data.SaveToPrefs();

        }
    }

    public static T Load<T>(string name)
    {
        T instance;

        // A missing key yields default(T), which is null for reference types.
        if (!PlayerPrefs.HasKey(name))
            return default(T);

        AntiHackString data = new AntiHackString(name);
        data.LoadFromPrefs();

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

        // Parsing starts at the XML declaration, and any text before it is dropped. If the
        // declaration is absent, Substring(-1) throws. The reader refuses DTDs and resolves no
        // external references.
        int start = data.p_value.IndexOf("<?xml");
        using (MemoryStream memoryStream = new
              MemoryStream(System.Text.Encoding.UTF8.GetBytes(data.p_value.Substring(start))))
        using (XmlReader xmlReader = XmlReader.Create(memoryStream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
            instance = (T)xmlSerializer.Deserialize(xmlReader);

        }

        return instance;
    }

    public static void SaveDateTime(string name, DateTime dateTime)
    {
        // Uses the current culture's default format, which LoadDateTime parses with the same
        // culture.
        string s = dateTime.ToString();
        PlayerPrefs.SetString(name, s);
    }

    public static DateTime LoadDateTime(string name, DateTime defaultDateTime)
    {

        // A missing key falls back to the default's own string, so it parses back to that moment
        // to the second. Unparsable text returns defaultDateTime unchanged.
        string s = PlayerPrefs.GetString(name, defaultDateTime.ToString());
        try
        {
            return DateTime.Parse(s);
        }
        catch (Exception)
        {
            Debug.Log("Error in parsing dateTime");
            return defaultDateTime;
        }
    }
};
