/*
 * Controls the pick-a-box bonus. Each box gets a prize on reset, and the first box opened pays its
 * credits with floating text, coins, sound and an effect. The bonus then ends itself four seconds
 * later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class QuickBonus_BaoXiang : MonoBehaviour {

    public static QuickBonus_BaoXiang instance;
    public Sprite openSpi;
    public Sprite closeSpi;
    public GameObject winAnm;
    public Text winText;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {

	}

    public void ShowWinAnm(QuickBonus_ABox box)
    {
        // Disabling every button here stops further boxes from being opened, so only one prize is
        // paid.
        foreach (Button btn in GetComponentsInChildren<Button>())
        {
            btn.enabled = false;
        }
        GameData.WinCredits(box.credits, false);
        LevelCTL.instance.ASpinWinCredits = box.credits;

        winText.text = box.credits.ToString("n0");
        winText.transform.position = box.transform.position;
        winText.color = Color.white;
        // The text rises 100 units in one second while fading out over three.
        winText.transform.DOMoveY(winText.transform.position.y +100,1f);
        winText.DOFade(0, 3f);

        AnmCoin.instance.ShowCoinAnm(box.transform, LevelUIButtons.instance.totalCreditsText.transform,30,3f);
        Sound.instances.PlayEffect("EF_KaiBaoXiang",1f);
        PlayWinAnm(box.transform);
        Invoke("GameOver",4f);
    }

    void PlayWinAnm(Transform trans)
    {
        winAnm.transform.position = trans.position;
        // Toggling the effect off and then on re-runs its OnEnable even if it was already active.
        winAnm.SetActive(false);
        winAnm.SetActive(true);
    }

    public void InitGame()
    {
        foreach(QuickBonus_ABox box in GetComponentsInChildren<QuickBonus_ABox>())
        {
            box.InitGame();
        }
        // In test mode, the first child box opens by itself right after the reset.
        if(GameManager.instance.testMode)
        {
            GetComponentInChildren<QuickBonus_ABox>().OpenTheBox();
        }
    }

    public void ResetGame()
    {
        foreach(QuickBonus_ABox box in GetComponentsInChildren<QuickBonus_ABox>())
        {
            box.InitGame();
        }
        if (GameManager.instance.testMode)
        {
            GetComponentInChildren<QuickBonus_ABox>().OpenTheBox();
        }
    }

    public void StartPlay()
    {
        gameObject.SetActive(true);
        ResetGame();
    }

    public void GameOver()
    {
        winAnm.SetActive(false);
        LevelCTL.instance.BonusGameEnd();
        // The whole bonus object is destroyed, so a new one must be created for the next bonus.
        Destroy(gameObject);
    }
}
