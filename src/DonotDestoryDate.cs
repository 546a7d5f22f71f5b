/*
 * Keeps the GameObject it is attached to alive across scene loads.
 */
using UnityEngine;

public class DonotDestoryDate : MonoBehaviour {

    private void Awake() {
        DontDestroyOnLoad(this.gameObject);
    }
}
