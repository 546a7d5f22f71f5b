using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ComingSoonButton : MonoBehaviour {
    static UnityEngine.Events.UnityAction lb;
	// Use this for initialization
	void Start () {
        // Needs the UIComingSoon instance to exist already, or the click throws.
        GetComponent<Button>().onClick.AddListener(delegate() {
            UIComingSoon.instance.ShowComingSoon();
        });
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    

}
