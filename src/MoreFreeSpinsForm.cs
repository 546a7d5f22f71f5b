/*
 * Announces the extra free games, using CardData's combined count. When closed, it runs the
 * callback given to ShowForm, clears the level mask and destroys itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class MoreFreeSpinsForm : MonoBehaviour {

    public static MoreFreeSpinsForm instance ;

    public Button closeButton;
    public Text tipsText;
    void Awake()
    {
        instance = this;
    }

    System.Action onFormClosed;
	// Use this for initialization
	void Start () 
    {
        closeButton.onClick.AddListener(CloseForm);
        LevelUIRoot.instance.ShowUIMask(0.6f);
        tipsText.text = CardData.instance.combFreeSpinTimes+ " FREE GAMES";
        Sound.instances.PlayEffect("spinandwin_congratulations_panel");
    }
	
    
    public void ShowForm(System.Action onFormEnd)
    {
        onFormClosed = onFormEnd;
        if(GameManager.instance.testMode )
        {
            CloseForm();
        }
    }
    
    public void CloseForm()
    {
        // Relies on the callback stored by ShowForm, which closes the form straight away in test
        // mode.
        onFormClosed();
        LevelUIRoot.instance.CloseUIMask();
        Destroy(gameObject);
    }
}
