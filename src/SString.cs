/*
 * Keeps a string in PlayerPrefs under a fixed key, loaded at construction with a fallback default
 * and written back on each assignment to data.
 */
using UnityEngine;

public class SString {
	string _data = string.Empty;
	string key = string.Empty;
	public string defData;

	public SString(string key, string defValue ="") {
		this.key = key;
		defData = defValue;
		Init();
	}

	public string data {
		get {
			return _data;
		}
		set {
			_data = value;
			// PlayerPrefs keeps the value in memory and writes it to disk on save or quit.
			PlayerPrefs.SetString(key, _data);
		}
	}
	public void Init() {
		_data = PlayerPrefs.GetString(key,defData);
	}
	public string GetKey() {
		return key;
	}
}
