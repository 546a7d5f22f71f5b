/*
 * Keeps a bool in PlayerPrefs under a key as 1 or 0. The constructor loads it, and each set writes
 * it back at once.
 */
using UnityEngine;

public class SBool
{
	int _data;
	public bool defData;
	
	string key = string.Empty;
	
	public  SBool (string key, bool defValue)
	{
		this.key = key;
		defData = defValue;
		Init ();
	}

	public bool data {
		get{ return _data == 1; }
		set { 
			_data = value ? 1 : 0;
			PlayerPrefs.SetInt (key, _data);
		}
	}



	public void Init ()
	{
		_data = PlayerPrefs.GetInt (key, defData ? 1 : 0);
	}

	public string GetKey ()
	{
		return key;
	}
}
