/*
 * Holds three lists of card prototype names and round-trips them as XML through the file
 * DebugSave.sav in the working directory. Serialize writes the whole object; Deserialize reads
 * that file back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class DebugSave
{
	public void Serialize()
	{
		var ser = new XmlSerializer(typeof(DebugSave));

		using (var writer = new StringWriter())
		{
			ser.Serialize(writer, this);
			File.WriteAllText("DebugSave.sav", writer.ToString());
		}
	}
	
	public void Deserialize()
	{
		string text = File.ReadAllText("DebugSave.sav");

		var ser = new XmlSerializer(typeof(DebugSave));
		using(var reader = new StringReader(text))
		{
			var PrevSave = (DebugSave)ser.Deserialize(reader);
			// Copies each list into a fresh List, replacing whatever this instance held before.
			m_CardList = new List<string>(PrevSave.m_CardList);
			m_UnlockedList = new List<string>(PrevSave.m_UnlockedList);
			m_UpgradesList = new List<string>(PrevSave.m_UpgradesList);
		}
	}

	/// <summary>
	/// Public fields are what XmlSerializer writes, so these are the saved contents.
	/// </summary>
	public List<string>		m_CardList = new List<string>();
	public List<string>		m_UnlockedList = new List<string>();
	public List<string>		m_UpgradesList = new List<string>();
	
}
