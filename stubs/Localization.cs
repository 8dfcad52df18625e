// Stand-in for NGUI's Localization (outside code): answers from the "KEY = value" lines of the text asset Resources "Localization".
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	Dictionary<string, string> values = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	Localization()
	{
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq < 0) continue;
			values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	// The key itself when it has no value.
	public string Get(string key)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : key;
	}
}
