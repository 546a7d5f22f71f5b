/*
 * Keeps a float in PlayerPrefs under a key. The constructor loads it, or defData if the key is
 * absent, and each set writes it back.
 */
using UnityEngine;

public class SFloat
{
	float _data;
	public float defData;

	string key = string.Empty;
	
	public  SFloat (string key, float defValue = 0)
	{
		this.key = key;
		this.defData = defValue;
		Init ();
	}

	public float data {
		get{ return _data; }
		set { 
			_data = value;
			PlayerPrefs.SetFloat (key, _data);
		}
	}



	public void Init ()
	{
		_data = PlayerPrefs.GetFloat (key, defData);
	}

	public string GetKey ()
	{
		return key;
	}
}
