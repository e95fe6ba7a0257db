/*
 * Stores values in PlayerPrefs as XML strings. Save and Load wrap SaveRaw and LoadRaw, which use
 * XmlSerializer. Load returns the supplied fallback when the key is missing or empty, so callers
 * pass their default as the second argument.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class Prefs
{
	public static void Save<T>(this T instance, string name, bool shouldUseEncryption = false)
	{
        PlayerPrefs.SetString(name, instance.SaveRaw<T>(shouldUseEncryption));
	}

	public static string SaveRaw<T>(this T instance, bool shouldUseEncryption = false)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(instance.GetType());

        StringWriter stringWriter = new StringWriter();

		xmlSerializer.Serialize(stringWriter, instance);

		return stringWriter.ToString();
	}

    public static T Load<T>(this string name, T instance = default(T), bool shouldUseEncryption = false)
	{
		return PlayerPrefs.GetString(name).LoadRaw(instance, shouldUseEncryption);
	}

	public static T LoadRaw<T>(this string data, T instance = default(T), bool shouldUseEncryption = false)
	{
		if (string.IsNullOrEmpty(data))
        {
            return instance;
        }

		// Deserialization is by T, so the type used when loading must match the type that was
		// saved.
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

		StringReader stringReader = new StringReader(data);

        return (T)xmlSerializer.Deserialize(stringReader);
	}
    
	public static void Delete(string name)
    {
        PlayerPrefs.DeleteKey(name);
    }

	public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
