/*
 * Runs the big-win popup. Play stores the win and the end callback and starts the counting text.
 * Start mutes the background music and schedules the announcer at 2.2 seconds and the lucky stars
 * at 4 seconds, and both read the stored win, so Play has to run before they fire. The collect
 * button works in two steps: SkipAnm stops the count and rebinds the button, then CollectCredits
 * closes the popup, runs the end callback, fades the music back in and destroys the object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BigWinAnm : MonoBehaviour
{
    public AnmTextUI winCreditsText;

    public Button collectButton;

    public Text collectButtonText;

    public GameObject coinsAnm;

    private float _winCredits;
    UnityEngine.Events.UnityAction onEndAct;

    public GameObject aLuckyStar;
    public Transform luckyStarsParent;
    public Text luckyPointsText;
    void Awake()
    {

    }

    float bgmVa;
    void Start()
    {
        collectButton.onClick.AddListener(SkipAnm);
        UIComForms.instance.ShowUIMask(0.9f); ;
        bgmVa = Sound.instances.m_bgSound.volume;
        Sound.instances.m_bgSound.volume = 0;
        Invoke("PlaySound", 2.2f);
        if (Tools.Probty(0.6f))
        {
            Sound.instances.PlayEffect("bigwinCanon");
        }
        else
        {
            Sound.instances.PlayEffect("bigwin");
        }
        Invoke("LuckyPointAnm",4f);
    }

    void CoinsAnm()
    {

    }
    void PlaySound()
    {
        // The win rate is win divided by bet. For example, 1000 credits on a 50 bet gives 20,
        // which is above 19.95 and plays the awesome line; a rate of 12 plays the great line.
        float winRate = _winCredits / GameData.gameData.CurBet;
        if (winRate > 19.95f)
        {
            Sound.instances.PlayEffect("announcer_awesome");
        }
        else if (winRate > 9.95f)
        {
            Sound.instances.PlayEffect("announcer_great");
        }
        else
        {
            Sound.instances.PlayEffect("announcer_nice");
        }
        // In test mode the popup skips and collects by itself, with no button presses.
        if(GameManager.instance.testMode )
        {
            SkipAnm();
            CollectCredits();
        }
    }

    void LuckyPointAnm()
    {
        float winRate = _winCredits / GameData.gameData.CurBet;
        if (winRate > 7.99f)
        {

            // The star count is a quarter of the rate, kept between 3 and 20. A rate of 8 gives 2,
            // raised to 3; a rate of 100 gives 25, capped at 20.
            float num = Mathf.Clamp(winRate / 4, 3, 20);
            
            StartCoroutine(SetLuckyStars(num));

        }

    }

    IEnumerator SetLuckyStars(float num)
    {

        for (int i = 0; i < num; i++)
        {
            yield return new WaitForSeconds(0.2f);
            // Unity's object check turns false once the popup is destroyed, which ends the spawn
            // loop.
            if (gameObject)
            {
                Instantiate(aLuckyStar).transform.SetParent(luckyStarsParent);
            }
            else
            {
                break;
            }
        }
    }


    public void Play(float winCredits,UnityEngine.Events.UnityAction endAct)
    {
        onEndAct = endAct;

        _winCredits = winCredits;
        float winRate = winCredits / GameData.gameData.CurBet;
        winCreditsText.DoDeltaChange(winCredits, 0, Mathf.Min(20, winRate));


        if (winRate > 7.99f)
        {

            float num = Mathf.Clamp(winRate / 4, 3, 20);
            // Here the same star count is truncated to an int and credited to LuckyStarData right
            // away, while the stars are only spawned on screen later.
            LuckyStarData.WinLuckyStar((int)num);
        }
    }

    public void SkipAnm()
    {
        collectButtonText.text = "COLLECT";
        collectButton.onClick.RemoveAllListeners();
        collectButton.onClick.AddListener(CollectCredits);
        Sound.instances.PlayEffect("audio_ui_menu_switch");
        winCreditsText.isStop = true;
    }

    bool isCollected;
    void CollectCredits()
    {
        // Collects once, also when tapped again or auto-collected in test mode while closing.
        if (isCollected)
        {
            return;
        }
        isCollected = true;


        transform.Find("BetAnm").gameObject.SetActive(false);

        UIComForms.instance.CloseMask(0.3f);
        SoundList.PlayClose();
        transform.DOScaleY(0, 0.3f).OnComplete(delegate ()
            {
                onEndAct();
                Sound.instances.m_bgSound.DOFade(LevelCTL.instance.bgVolum,2.0f);
                Sound.instances.m_effectSound.Stop();
                Destroy(gameObject);
            });
    }
}
