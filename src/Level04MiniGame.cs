/*
 * Runs a three-stage pick bonus whose prizes scale from a starting value. Init gives each stage's
 * buttons their prizes: stages one and two get random fractions of startPlayValue, and stage three
 * gets a whole-number multiplier. A pick records the button's value, reveals every button in that
 * stage and moves on to the next panel; the third pick opens the game-over form. Collecting
 * credits the total to the player and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level04MiniGame : MonoBehaviour
{
    LevelCTL levelCtl;
    LevelCTL04 levelCtl04;

    public GameObject chooseOneParent;
    public GameObject chooseTwoParent;
    public GameObject chooseThreeParent;


    public Text chooseOneCreditsText;
    public Text chooseTwoCreditsText;
    public Text chooseThreeBetText;


    public Text totalWinCreditsText;

    public GameObject gameOverForm;
    public Button collectWinCreditsButton;
    public Text gameOverFormTotalWinText;

    /// <summary>
    /// The base credits for the first two stages. LevelCTL04 sets it before calling Init.
    /// </summary>
    public float startPlayValue = 1000;

    public List<AComButton> chooseOneBtns = new List<AComButton>();
    public List<AComButton> chooseTwoBtns = new List<AComButton>();
    public List<AComButton> chooseThreeBtns = new List<AComButton>();

    float chooseOneCredits;
    float chooseTwoCredits;
    /// <summary>
    /// Starts at 1 so the running total shows the sum of the picks before a multiplier is chosen.
    /// </summary>
    float chooseThreeBet = 1;
    float totoalWinCredits;
    // Use this for initialization
    void Start()
    {
        levelCtl = LevelCTL.instance;

        levelCtl04 = levelCtl.GetComponent<LevelCTL04>();
        collectWinCreditsButton.onClick.AddListener(GameEnd);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        SetOneValue(startPlayValue);
        SetTwoValue(startPlayValue);
        SetThreeValue(startPlayValue);
        UpdataTotalWin();
    }


    void SetOneValue(float startValue)
    {
        chooseOneBtns.Clear();
        // The list is rebuilt from the panel's child buttons on each call, which drops earlier
        // entries.
        chooseOneBtns.AddRange(chooseOneParent.GetComponentsInChildren<AComButton>());


        chooseOneBtns.ForEach((abtn) =>
       {
           abtn.transform.Find("winPart").gameObject.SetActive(false);

           abtn.transform.Find("winText").gameObject.SetActive(false);

           // Example: a draw of 0.05 with startValue 1000 gives a 50-credit prize.
           abtn.defArge1Float = Random.Range(0.04f, 0.1f);

           abtn.arge1Float = abtn.defArge1Float * startValue;
           // The handler's first argument becomes this stage's prize. The panel closes 3 s later
           // and stage two opens 1 s after that.
           abtn.btnAction = (arge1, arge2) =>
           {

               chooseOneCredits = arge1;
               UpdataTotalWin();
               ShowOneChooseAll(chooseOneBtns);
               StartCoroutine(ShowAChooseForm(chooseTwoParent, chooseOneParent, 3, 1));
           };
       });
    }


    private void ShowOneChooseAll(List<AComButton> list)
    {
        Sound.instances.PlayEffect("audio_ui_confirm", 1);
        list.ForEach((btn) =>
     {
         // Removing the listeners stops further picks in this stage. Every button then shows its
         // own prize, picked or not.
         btn.GetComponent<Button>().onClick.RemoveAllListeners();
         btn.transform.Find("winText").gameObject.SetActive(true);
         btn.GetComponentInChildren<Text>().text = btn.arge1Float.ToString("n0");
         btn.transform.Find("winPart").gameObject.SetActive(true);
     });
    }


    void SetTwoValue(float startValue)
    {

        chooseTwoBtns.Clear();
        chooseTwoBtns.AddRange(chooseTwoParent.GetComponentsInChildren<AComButton>());


        chooseTwoBtns.ForEach((abtn) =>
        {
            abtn.transform.Find("winPart").gameObject.SetActive(false);

            abtn.transform.Find("winText").gameObject.SetActive(false);

            abtn.defArge1Float = Random.Range(0.05f, 0.01f);

            abtn.arge1Float = abtn.defArge1Float * startValue;
            abtn.btnAction = (arge1, arge2) =>
            {

                chooseTwoCredits = arge1;
                UpdataTotalWin();
                ShowOneChooseAll(chooseTwoBtns);

                StartCoroutine(ShowAChooseForm(chooseThreeParent, chooseTwoParent, 3, 1));
            };
        });
    }


    void SetThreeValue(float startValue)
    {
        chooseThreeBtns.Clear();
        chooseThreeBtns.AddRange(chooseThreeParent.GetComponentsInChildren<AComButton>());


        chooseThreeBtns.ForEach((abtn) =>
        {
            abtn.transform.Find("winPart").gameObject.SetActive(false);

            abtn.transform.Find("winText").gameObject.SetActive(false);

            // The int overload excludes its upper bound, so the multiplier is 3, 4 or 5.
            abtn.defArge1Float = Random.Range(3, 6);

            abtn.arge1Float = abtn.defArge1Float;
            abtn.btnAction = (arge1, arge2) =>
            {
                chooseThreeBet = arge1;

                UpdataTotalWin();
                ShowOneChooseAll(chooseThreeBtns);
                Invoke("ShowGameOverForm", 2);
            };
        });
    }


    void UpdataTotalWin()
    {
        // Example: picks of 60 and 30 with multiplier 4 give (60 + 30) × 4 = 360.
        totoalWinCredits = (chooseOneCredits + chooseTwoCredits) * chooseThreeBet;

        chooseOneCreditsText.text = chooseOneCredits.ToString("n0");
        chooseTwoCreditsText.text = chooseTwoCredits.ToString("n0");
        chooseThreeBetText.text = chooseThreeBet.ToString("n0");

        totalWinCreditsText.text = totoalWinCredits.ToString("n0");
    }


    /// <summary>
    /// Waits delayTimeClose and hides the old panel, then waits delayTimeOpen and shows the new
    /// one. Either panel may be null, which skips its step.
    /// </summary>
    IEnumerator ShowAChooseForm(GameObject openForm, GameObject closeForm, float delayTimeClose, float delayTimeOpen)
    {
        yield return new WaitForSeconds(delayTimeClose);
        if (closeForm != null)
        {
            closeForm.SetActive(false);
        }
        yield return new WaitForSeconds(delayTimeOpen);

        if (openForm != null)
        {
            openForm.SetActive(true);
        }
    }

    public void ShowGameOverForm()
    {
        gameOverForm.SetActive(true);
        gameOverFormTotalWinText.text = totoalWinCredits.ToString("n0");
    }


    public void GameEnd()
    {

        /*增加赢取游戏币*/
        GameData.WinCredits(totoalWinCredits, false);
        /*播放增加赢取游戏币动画*/
        levelCtl04.PlaySpinWinAnm2();
        /*清除数据*/
        totoalWinCredits = 0;

        MiniGameManeger.CloseMask();

        /// 播放TotalCredits添加动画
        LevelUIButtons.instance.PlayTotalCreditsAnm(1f);

        // The object destroys itself, so each bonus needs a fresh instance.
        Destroy(gameObject);
    }


}
