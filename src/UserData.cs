using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using UnityEngine;

/// <summary>
/// The save file: one object written whole, binary, to a fixed file under
/// Application.persistentDataPath, each write replacing the last.
/// </summary>
public class UserData
{
	const string FILE_NAME = "userdata.dat";
	
	string FilePath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}
	
	public void BinarySerialize<T>(T data)
	{
		using(FileStream stream = new FileStream(FilePath(), FileMode.Create))
		using(XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
		{
			new DataContractSerializer(typeof(T)).WriteObject(writer, data);
		}
	}
	
	/// <summary>
	/// Returns default(T), null for a class, when nothing has been saved yet.
	/// </summary>
	public T BinaryDeserialize<T>()
	{
		if(!File.Exists(FilePath()))
			return default(T);
		
		using(FileStream stream = new FileStream(FilePath(), FileMode.Open))
		using(XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
		{
			return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
		}
	}
}
