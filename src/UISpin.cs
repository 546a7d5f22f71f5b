/*
 * Drives the slot spin button. A click starts a round when the level is idle, and holding the
 * button for one second switches to auto spin with a flip animation. The button listens to
 * LevelCTL state events, and when a round returns to None in auto mode it starts the next round
 * itself, so auto spin chains through ARoundNone. Free-spin events turn the button to its
 * free-spin face and update the remaining count and progress bar from LevelCTL's round result.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISpin : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerExitHandler
{
    public static UISpin instance;
    public enum SpinType
    {
        NormalSpin, AutoSpin
    };
    public SpinType mySpinType;
    Button spinButton;
    Image spinImg;
    public Text spinText;
    public Text autoSpinTips;
    public Image spinMask;
    public GameObject spinPart;
    public GameObject freeSpinPart;
    public GameObject autoSpinPart;
    public GameObject freeSpinTips;
    public Text freeSpinTipTotalTimes;
    public Text freeSpinTipCurTimes;
    public Image freeSpinProgressBar;
    bool isFreeSpinStart;
    /// <summary>
    /// A long press sets this so that the click which may follow it is absorbed by CancelAutoSpin
    /// instead of ending auto spin.
    /// </summary>
    bool isFristAutoSpin;

    void Awake()
    {
        instance = this;
        InitSpinButton();
        AddListen();
    }

    bool isSpining;
    void Start()
    {

    }
    bool isPressing;
    float pressingTime;
    void Update()
    {
        // Press time adds up only while the button is held. Reaching one second fires
        // LongPressButton once, because isPressing is cleared first, and any release resets the
        // timer.
        if (isPressing)
        {
            pressingTime += Time.deltaTime;
            if (pressingTime >= 1f)
            {
                isPressing = false;
                LongPressButton();
            }
        }
        else
        {
            pressingTime = 0;
        }

    }

    void AddListen()
    {
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ARoundStart, ARoundStart);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.FreeSpinComb, FreeSpinComb);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.StartFreeSpin, ShowFreeSpinPart);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.FristFreeSpin,delegate() {
            Invoke("FristFreeSpin",2f);
        });
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.PlayRoundWinAnm, PlayRoundWinAnm);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.None, ARoundNone);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ASpinStart, ASpinStart);
    }

    /// <summary>
    /// Set when a spin actually starts and cleared each time the round returns to None. This lets
    /// ARoundNone tell a round with a spin from one without.
    /// </summary>
    bool isAutoSpinSuccess;
    void ASpinStart()
    {
        isAutoSpinSuccess = true;
    }
    void PlayRoundWinAnm()
    { 

    }
    int autoSpinTimes = 0;
    void ARoundStart()
    {
        if (mySpinType == SpinType.AutoSpin)
        {
            autoSpinTimes++;
        }
    }

    void InitSpinButton()
    {
        spinButton = GetComponent<Button>();
        spinImg = GetComponent<Image>();
        spinButton.onClick.AddListener(ClickSpinButton);
        freeSpinTips.SetActive(false);

    }
    void ClickSpinButton()
    {
        if (LevelCTL.instance.GetCurStateType() == LevelCTL.LevelStateType.None)
        {
            // Turning spinPart off and on again restarts whatever it runs when enabled.
            spinPart.SetActive(false);
            spinPart.SetActive(true);
            LevelCTL.instance.ARoundStart();
            autoSpinTips.text = string.Empty;
            isSpining = true;
        }
        else
        {
            if (isSpining && mySpinType == SpinType.AutoSpin)
            {
                CancelAutoSpin();

            }
        }
    }
    void LongPressButton()
    {
        if (LevelCTL.instance.GetCurStateType() == LevelCTL.LevelStateType.None)
        {
            mySpinType = SpinType.AutoSpin;
            // Flip effect: rotate to 90 degrees, edge-on, in 0.4 seconds; swap the labels while
            // they can't be seen; then jump to 270 and finish the turn to 360 in another 0.4
            // seconds.
            transform.DORotate(new Vector3(90, 0, 0), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    spinText.text ="AUTO SPIN";
                    autoSpinTips.text = "AUTO SPIN: ON";
                    transform.localRotation = Quaternion.Euler(270,0,0);
                    transform.DORotate(new Vector3(360, 0, 0), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                    autoSpinPart.SetActive(true);
                });
            isFristAutoSpin = true;
            // The round starts right away, and the label change arrives when the first half of the
            // flip completes.
            LevelCTL.instance.ARoundStart();
            isSpining = true;
        }
    }
    void CancelAutoSpin()
    {
        autoSpinTimes = 0;
        // If the round is already running when the held button is released, the click that follows
        // arrives here first. It only clears isFristAutoSpin, so auto spin stays on, and the next
        // click returns the button to normal spin.
        if  (isFristAutoSpin)
        {
            isFristAutoSpin = false;
      
        }
        else
        {
            mySpinType = SpinType.NormalSpin;
            spinText.text = "SPIN";
            autoSpinTips.text = string.Empty;
        }

        // While free spins remain, the button keeps its FREE SPIN face.
        if (LevelCTL.instance.roundResult.nextFreeSpinTimes >0)
        {
            spinText.text = "FREE\nSPIN";
            autoSpinTips.text = string.Empty;
        }
        
    }

    public void ShowFreeSpinPart()
    {
        if (LevelCTL.instance.roundResult.nextFreeSpinTimes > 0)
        {
            // Multiplying by 1.0f forces float division, so 5 remaining of 10 gives 0.5 instead of
            // the integer 0.
            freeSpinProgressBar.GetComponent<AnmImgFillAmount>().PlayAnm(1.0f*LevelCTL.instance.roundResult.nextFreeSpinTimes/LevelCTL.instance.roundResult.totalFreeSpins,1f,0);
            freeSpinTipCurTimes.text = LevelCTL.instance.roundResult.nextFreeSpinTimes.ToString("n0");
        }
        else
        {
            // With no free spins left, the free-spin part and tips are hidden and the free-spin
            // flag is cleared.
            freeSpinPart.SetActive(false);
            isFreeSpinStart = false;
            freeSpinTips.SetActive(false);
        }        
    }
    public void CloseFreeSpinPart()
    {

    }
    void FristFreeSpin()
    {
      
        // The scale pulses to 1.3 and back in two 0.6 second loops before the free-spin part
        // appears. The Y-axis flip runs alongside it and swaps in the FREE SPIN label.
        transform.DOScale(1.3f, 0.6f).SetLoops(2,LoopType.Yoyo).OnComplete(delegate ()
            {
                freeSpinPart.SetActive(true);
            });
        transform.DORotate(new Vector3(0, 90, 0), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                spinText.text ="FREE\nSPIN";
                transform.localRotation = Quaternion.Euler(0,270,0);
                transform.DORotate(new Vector3(0, 360, 0), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear);

            });
        freeSpinTipTotalTimes.text = LevelCTL.instance.roundResult.nextFreeSpinTimes.ToString("n0");
        freeSpinTipCurTimes.text = LevelCTL.instance.roundResult.nextFreeSpinTimes.ToString("n0");
    }
    void FreeSpinComb()
    {
        // Turning the tips off and on again restarts their display.
        freeSpinTips.SetActive(false);
        freeSpinTips.SetActive(true);
        freeSpinTipTotalTimes.text = LevelCTL.instance.roundResult.totalFreeSpins.ToString("n0");
        freeSpinTipCurTimes.text = LevelCTL.instance.roundResult.nextFreeSpinTimes.ToString("n0");
        freeSpinProgressBar.GetComponent<AnmImgFillAmount>().PlayAnm(1.0f*LevelCTL.instance.roundResult.nextFreeSpinTimes/LevelCTL.instance.roundResult.totalFreeSpins, 3, 0);

    }
    public void SetNormal()
    {
        mySpinType = SpinType.NormalSpin;
        spinText.text = "SPIN";
        autoSpinTips.text = "HOLD FOR AUTO SPIN";
    }
    void ARoundNone()
    {

        // If a round ended without any spin starting, auto spin stops and the label resets.
        if (!isAutoSpinSuccess)
        {
            isFristAutoSpin =false;
            CancelAutoSpin();
            spinText.text = "SPIN";
            return;
        }
        isAutoSpinSuccess = false;
        isSpining = false;
        if (mySpinType == SpinType.AutoSpin)
        {
            spinText.text = "AUTO SPIN";
            autoSpinTips.text = "AUTO SPIN: ON";
            // In auto mode the next round starts from here, which continues the chain.
            LevelCTL.instance.ARoundStart();
            isSpining = true;
        }
        else
        {
            spinText.text = "SPIN";
            autoSpinTips.text = "HOLD FOR AUTO SPIN";
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A press is timed only while the level is idle, so holding the button during a round
        // never triggers auto spin.
        if (LevelCTL.instance.GetCurStateType() == LevelCTL.LevelStateType.None )
        {
            isPressing = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressing = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void SetFSTipsTimes(int total,int cur)
    {
        freeSpinTipTotalTimes.text = total.ToString("n0");
        freeSpinTipCurTimes.text = cur.ToString("n0");
    }
}
