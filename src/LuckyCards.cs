/*
 * Runs a double-or-nothing card guessing game. StartGame takes the stake from the player's
 * credits, rolls every card and enables the guess buttons. A color or suit guess multiplies the
 * pending win by what the current card's flip returns. When the flip animation ends, CountWin
 * banks the result and either re-enables the buttons or, at zero, ends the game. GameOver pays out
 * the banked amount and shrinks the panel away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LuckyCards : MonoBehaviour {

    public static LuckyCards instance;

    public Sprite pokerFrontSpi;
    public Sprite spadeSpi;
    public Sprite heartSpi;
    public Sprite clubSpi;
    public Sprite diamondSpi;

    public Button blackButton,redButton;
    public Button spadeButton,heartButton,clubButton,diamondButton;
    public Button takeWinButton;
    public Text winCredtisText;
    float tempWin = 0;
    float totalWinCredits = 0;
    public float TotalWinCredits
    {
        get
        {
            return totalWinCredits;
        }
        set
        {
            totalWinCredits = value;
            // Setting the banked total also resets the pending win, so each guess multiplies from
            // the amount banked so far.
            tempWin = value;
        }
    }
    public Transform hideTrans;
    public APoker curShowPoker;
    public APoker nextShowPoker;
    public List<APoker> allPokers = new List<APoker>();

    void Awake()
    {
        //得到所有的卡牌（必须先从左到右的放
        instance = this;
        allPokers.AddRange(GetComponentsInChildren<APoker>());
    }
    // Use this for initialization
    void Start () {
        TotalWinCredits = 0;
        IntiGame();
        // Listeners are added once here, then the panel hides itself until StartGame activates it.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }

    public void StartGame(float credits)
    {
        MiniGameManeger.instance.miniGameMask.SetActive(true);
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
        GameData.gameData.TotalCredits -= credits;
        LevelUIButtons.instance.PlayTotalCreditsAnm();
        TotalWinCredits = credits;
        // The "n0" format prints the number with group separators and no decimals.
        winCredtisText.text = "TAKE WINNINGS:" + totalWinCredits.ToString("n0");
        foreach (APoker poker in allPokers)
        {
            poker.SetKind();
        }

        SetButton(true);
    }

    void IntiGame()
    {
        spadeButton.onClick.AddListener(delegate
        {
            ShowPoker(APoker.PokerKind.Spade);
        });
        heartButton.onClick.AddListener(delegate
        {
            ShowPoker(APoker.PokerKind.Heart);
        });
        clubButton.onClick.AddListener(delegate
        {
            ShowPoker(APoker.PokerKind.Club);
        });
        diamondButton.onClick.AddListener(delegate
        {
            ShowPoker(APoker.PokerKind.Diamond);
        });

        blackButton.onClick.AddListener(delegate
        {
            ShowPoker(APoker.PokerColor.Black);
        });
        redButton.onClick.AddListener(delegate
        {
            ShowPoker(APoker.PokerColor.Red);
        });

        takeWinButton.onClick.AddListener(GameOver);
    }

    public void ShowPoker(APoker.PokerKind kind)
    {
        // Guesses are ignored once the total is zero. The buttons are disabled so that no second
        // guess runs while the card flips.
        if(totalWinCredits != 0)
        {
            //点击无效
            SetButton(false);
            // Example: 1000 pending and a correct suit guess gives 4000, while any miss gives 0.
            tempWin *= curShowPoker.ShowPoker(kind);
        }
    }

    public void ShowPoker(APoker.PokerColor color)
    {
        if(totalWinCredits != 0)
        {
            //点击无效
            SetButton(false);
            tempWin *= curShowPoker.ShowPoker(color);
        }
    }

    public void SetButton(bool able)
    {
        // Covers every Button component under this object, the take-win button included.
        Button[] allBtn = GetComponentsInChildren<Button>();
        foreach(Button btn in allBtn)
        {
            btn.enabled = able;
        }
    }

    public void CountWin()
    {
        // The next card becomes the current card before every card moves along.
        curShowPoker = nextShowPoker;
        winCredtisText.GetComponent<AnmTextUI>().DoDeltaChange(tempWin, TotalWinCredits, 1f);
        TotalWinCredits = tempWin;
        if (TotalWinCredits == 0)
        {
            // At zero the game closes itself after two seconds, paying out nothing.
            Invoke("GameOver",2f);
        }
        else
        {
            SetButton(true);
        }
        foreach(APoker poker in allPokers)
        {
            poker.MoveNext();
        }
    }

    public void NextPoker()
    {
    }

    public void GameOver()
    {
        // The buttons stay off while the form closes, so the winnings are taken once.
        SetButton(false);
        MiniGameManeger.instance.miniGameMask.SetActive(false);
        // Pays the banked total, which is zero after a miss, or the last banked win when the
        // player takes it.
        GameData.gameData.TotalCredits += totalWinCredits;
        LevelCTL.instance.ARoundWinCredits = totalWinCredits;
        Sound.instances.PlayEffect("audio_ui_back",1f);
        transform.DOScale(new Vector3(1,0,0),.2f).OnComplete (delegate {
            gameObject.SetActive(false);
        });
    }
}
