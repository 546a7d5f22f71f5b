/*
 * Keeps an int in PlayerPrefs under a fixed key: construction loads it, falling back to the
 * default, and each assignment to data writes it straight back.
 */
using UnityEngine;

public class SInt {
	int _data = 0;
	string key = string.Empty;
	public int defData = 0;

	public SInt(string key,int defValue = 0) {
		this.key = key;
		defData = defValue;
		Init();
	}
	
	public int data {
		get {
			return _data;
		}
		set {
			_data = value;
			PlayerPrefs.SetInt(key,_data);
		}
	}
	public void Init() {
		// The default applies only while no value is stored under the key; once data is set, later
		// loads return the stored value.
		_data = PlayerPrefs.GetInt(key, defData);
	}
	public string GetKey() {
		return key;
	}
}
