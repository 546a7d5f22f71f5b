/*
 * Letter-pick bonus round. Each button press reveals either a flat credit award or a multiplier on
 * the spin's normal win, and the win text is updated. After maxLetter reveals it waits two
 * seconds, destroys itself and hands control back to LevelCTL12.LetterEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class Level12MiniGame : MonoBehaviour
{

    public Text normalWinCreditsText;
    public static Level12MiniGame instance;
    public int maxLetter;
    private int curLetter;

    public List<Button> LetterButtons = new List<Button>();
    private Text curText;

    public AudioClip kissClip;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < this.LetterButtons.Count; i++)
        {
            // Copying i into index gives each listener its own value instead of the loop
            // variable's final value.
            int index = i;
            this.LetterButtons[index].onClick.AddListener(() =>{
                curText = this.LetterButtons[index].GetComponentInChildren<Text>();
                ClickALetter();
                // Disabling the button stops the same letter from being picked twice.
                this.LetterButtons[index].enabled = false;
            });
        }

        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        curLetter = 0;
        for (int i = 0; i < LetterButtons.Count; i++)
        {
            LetterButtons[i].enabled = true;
            LetterButtons[i].GetComponentInChildren<Text>().text = " ";
        }
        RefreshWinCredits();
    }
    public void ClickALetter()
    {
        this.curLetter++;
        // Clicks beyond maxLetter do nothing.
        if (this.curLetter > this.maxLetter)
        {

        }
        else
        {
            //播放kiss 音效
            Sound.instances.PlayEffect(kissClip);

            // One pick in five multiplies the win; the others add credits.
            if (MyExten.Probty(0.2f))
            {
                BetCredits();
            }
            else
            {
                AddCredits();
            }
        }
    }

    private void AddCredits()
    {
        // Integer Random.Range excludes its upper bound, so the award is 1, 2 or 3 times the
        // current bet. At a bet of 5 that is 5, 10 or 15.
        float cash = Random.Range(1, 4) * GameData.gameData.CurBet;
        curText.text = "+" + cash.ToString("n2");
        curText.transform.localScale = Vector3.zero;
        curText.transform.DOScale(1, 0.35f);
        LevelCTL.instance.spinResult.normalWinCredits += cash;
        RefreshWinCredits();

        if (curLetter == maxLetter)
        {
            Invoke("GameEnd", 2);
        }
    }

    private void BetCredits()
    {
        // The multiplier is 2 to 5; a normal win of 0 stays 0.
        int times = Random.Range(2, 6);
        LevelCTL.instance.spinResult.normalWinCredits *= times;
        curText.text = "X" + times.ToString("n0");
        curText.transform.localScale = Vector3.zero;
        curText.transform.DOScale(1, 0.35f);
        RefreshWinCredits();
        if (curLetter == maxLetter)
        {
            this.Invoke("GameEnd", 2);
        }
    }

    private void RefreshWinCredits()
    {
        normalWinCreditsText.text = LevelCTL.instance.spinResult.normalWinCredits.ToString("n0");
    }

    private void GameEnd()
    {
        Destroy(this.gameObject);
        LevelCTL.instance.GetComponent<LevelCTL12>().LetterEnd();
    }
}
