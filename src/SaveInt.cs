/*
 * Int counterpart of SaveFloat: it loads from PlayerPrefs by key and broadcasts (old, new) on the
 * key's Messenger event at each assignment. oldData is public and keeps the previous value after a
 * change.
 */
using UnityEngine;

public class SaveInt {

    string key;
    int pdata;
    public int oldData;

    public SaveInt(string pkey, int defValue) {
        key = pkey;
        pdata = PlayerPrefs.GetInt(key, defValue);
        Messenger.AddListener<int, int>(key, Nothing);
        Debug.Log(key + "--->" + pdata);
    }

    public string Key {
        get {
            return key;
        }
    }

    public int data {
        get {
            return pdata;
        }
        set {
            oldData = pdata;
            pdata = value;
            // Listeners run before PlayerPrefs.SetInt, so one that reads PlayerPrefs during the
            // broadcast still sees the previous value.
            Messenger.Broadcast<int, int>(key, oldData, pdata);
            PlayerPrefs.SetInt(key, pdata);
        }
    }

    void Nothing(int oldValue, int value) {
        Debug.Log(key + oldValue + "--->变化为:" + value);
    }

    public void OnValueChange(Callback<int, int> callback) {
        Messenger.AddListener<int, int>(key, callback);
    }
}
