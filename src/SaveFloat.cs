/*
 * Wraps one float stored in PlayerPrefs under a fixed key. The constructor loads it with a
 * default, and each assignment to data saves it, then broadcasts the old and new values on a
 * Messenger event named after the same key. AddListen subscribes others to that event.
 */
using UnityEngine;

public class SaveFloat {

    string key;
    float pdata;
    float oldData;
    public SaveFloat(string pkey, float defValue) {
        key = pkey;
        pdata = PlayerPrefs.GetFloat(key, defValue);
        Messenger.AddListener<float, float>(key, Nothing);
        Debug.Log(key + "--->" + pdata);
    }

    public string Key {
        get {
            return key;
        }
    }

    public float data {
        get {
            return pdata;
        }
        set {
            oldData = pdata;
            pdata = value;
            PlayerPrefs.SetFloat(key, pdata);
            Messenger.Broadcast<float, float>(key, oldData, pdata);
        }
    }

    void Nothing(float old, float value) {
        Debug.Log(key + "--->变化为:" + value);
    }

    public void AddListen(Callback<float, float> callback) {
        Messenger.AddListener<float, float>(key, callback);
    }
}
