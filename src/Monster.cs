/*
 * Stores monsters as XML through XmlSerializer. A MonsterCollection root holds a Monsters list of
 * Monster items, each with a name attribute and a Health element. Save creates or overwrites the
 * file. Load reads an existing file and closes it even if parsing throws, and LoadFromText parses
 * a string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class Monster
{
	[XmlAttribute("name")]
	public string Name;
	public int Health;
}

[System.Serializable]
[XmlRoot("MonsterCollection")]
public class MonsterContainer
{
	[XmlArray("Monsters"),XmlArrayItem("Monster")]
	public List<Monster> Monsters;
	public virtual void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(MonsterContainer));
		var stream = new FileStream(path, FileMode.Create);
		serializer.Serialize(stream, this);
		stream.Close();
	}

	public static MonsterContainer Load(string path)
	{
		var serializer = new XmlSerializer(typeof(MonsterContainer));
		var stream = new FileStream(path, FileMode.Open);
		try
		{
			return serializer.Deserialize(stream) as MonsterContainer;
		}
		finally
		{
			stream.Close();
		}
	}
	
	public static MonsterContainer LoadFromText(string text)
	{
		var serializer = new XmlSerializer(typeof(MonsterContainer));
		return serializer.Deserialize(new StringReader(text)) as MonsterContainer;
	}
}
