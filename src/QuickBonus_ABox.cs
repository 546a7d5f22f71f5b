/*
 * One treasure box. InitGame assigns its prize and closed look, and a click opens the box and
 * hands it to QuickBonus_BaoXiang.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickBonus_ABox : MonoBehaviour {
    
    [HideInInspector]
    public float credits;
    Sprite openSpi;
    Sprite closeSpi;
	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(OpenTheBox);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void InitGame()
    {
        // The integer Random.Range excludes 21, so a bet of 100 gives 800 to 2000 credits.
        credits = GameData.gameData.CurBet * Random.Range(8, 21);
        GetComponent<Image>().sprite = QuickBonus_BaoXiang.instance.closeSpi;
        GetComponent<Button>().enabled = true;
    }

    public void OpenTheBox()
    {
        GetComponent<Image>().sprite = QuickBonus_BaoXiang.instance.openSpi;
        QuickBonus_BaoXiang.instance.ShowWinAnm(this);
    }
}
