/*
 * Reads values from Unity RemoteSettings. For each key it falls back first to the last value saved
 * in PlayerPrefs under "RemoteSetting" plus the key, and then to the caller's default. Every
 * getter writes its result back, so a value fetched once survives later starts without a
 * connection. Init registers one handler on RemoteSettings.Updated that sets isOnline and then
 * calls the given action. Calls to Init after the first are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityRomoteConfig
{
	private static UnityRomoteConfig _instance;
	private bool isInit;
	public bool isOnline;

	public Dictionary<string, string> stringConfigs = new Dictionary<string, string>();
	public Dictionary<string, float> floatConfigs = new Dictionary<string, float>();
	public Dictionary<string, int> intConfigs = new Dictionary<string, int>();
	public Dictionary<string, bool> boolConfigs = new Dictionary<string, bool>();

	public UnityRomoteConfig ()
	{
	}

	public static UnityRomoteConfig Instance {
		get {
			if (_instance == null) {
				_instance = new UnityRomoteConfig ();
			}
			return _instance;
		}
	}

	public void Init (Action onInited)
	{
		// Only the first call subscribes, so a callback passed to any later Init call never runs.
		if (isInit)
			return;
		
		isInit = true;
		
		// The handler stays subscribed, so onInited runs again on every later remote update.
		RemoteSettings.Updated += delegate {
			HandleRemoteUpdate ();
			onInited ();
		};
	}

	void HandleRemoteUpdate ()
	{
		isOnline = true;
	}

	public void UpdateConfig ()
	{
	}

	public float GetFloat (string key, float defValue = 0)
	{
		// The remote value wins over the cached one, which wins over the default. With cache 2 and
		// no remote key, the result is 2.
		defValue = PlayerPrefs.GetFloat ("RemoteSetting" + key, defValue);
		defValue = RemoteSettings.GetFloat (key, defValue);
		PlayerPrefs.SetFloat ("RemoteSetting" + key, defValue);
		return defValue;
	}

	public string GetString (string key, string defValue = "")
	{
		defValue = PlayerPrefs.GetString ("RemoteSetting" + key, defValue);
		defValue = RemoteSettings.GetString (key, defValue);
		PlayerPrefs.SetString ("RemoteSetting" + key, defValue);
		return defValue;
	}

	public List<float> GetFloatList (string key, string defValue)
	{
		List<float> ret = new List<float> ();
		defValue = PlayerPrefs.GetString ("RemoteSetting" + key, defValue);
		defValue = RemoteSettings.GetString (key, defValue);
		PlayerPrefs.SetString ("RemoteSetting" + key, defValue);

		// The value must be comma-separated numbers with a dot for decimals, whatever the device
		// locale: "1,2.5" gives [1, 2.5]; any other entry makes float.Parse throw.
		string[] txts = defValue.Split (',');
		for (int i = 0; i < txts.Length; i++) {
			ret.Add (float.Parse (txts [i], System.Globalization.CultureInfo.InvariantCulture));
		}
		return ret;
	}

	public bool GetBool (string key, bool defValue)
	{
		// PlayerPrefs has no bool type, so the cache stores 1 or 0, as SBool does.
		var defV = defValue ? 1 : 0;
		defV = PlayerPrefs.GetInt ("RemoteSetting" + key, defV);
		defValue = defV == 1;
		defValue = RemoteSettings.GetBool (key, defValue);
		defV = defValue ? 1 : 0;
		PlayerPrefs.SetInt ("RemoteSetting" + key, defV);
		return defValue;
	}

	public int GetInt (string key, int defValue = 0)
	{
		
		defValue = PlayerPrefs.GetInt ("RemoteSetting" + key, defValue);
		defValue = RemoteSettings.GetInt (key, defValue);
		PlayerPrefs.SetInt ("RemoteSetting" + key, defValue);
		return defValue;
	}
}
