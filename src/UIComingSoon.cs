/*
 * Coming-soon panel with a static instance. It hides itself in Start; ShowComingSoon then turns on
 * the top mask at 0.6 alpha together with the panel, and closing hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class UIComingSoon : MonoBehaviour {

    public static UIComingSoon instance;
    public GameObject topestMask;
    public Button closeButton;
    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start () {
        closeButton.onClick.AddListener(CloseComingSoon);
        // The object has to start active so that Awake can register the instance before the object
        // is hidden.
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowComingSoon()
    {
        topestMask.SetActive(true);
        topestMask.GetComponent<Image>().SetAlpha(0.6f);
        gameObject.SetActive(true);

    }

    public void CloseComingSoon()
    {
        topestMask.gameObject.SetActive(false);
        Sound.instances.PlayEffect("audio_ui_back");
        gameObject.SetActive(false);
    }
}
