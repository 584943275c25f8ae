using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

// The old app's Android SharedPreferences file (<map><string name="choose13">1</string>...</map>),
// read from the data folder when it is there.
[Serializable]
public class VSharedPreferences {
	public string fileName;
	private Dictionary<string, string> values = new Dictionary<string, string>();

	public void init()
	{
		string path = Path.Combine(Application.persistentDataPath, fileName);
		if (!File.Exists(path))
			return;
		foreach (XElement entry in XDocument.Load(path).Root.Elements())
			values[(string)entry.Attribute("name")] = (string)entry.Attribute("value") ?? entry.Value;
	}

	public string getPreferences(string key)
	{
		return values.GetValueOrDefault(key, "");
	}
}
