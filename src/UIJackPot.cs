/*
 * Shows the level's three jackpot totals and the jackpot reward popup. It reads the totals from
 * the JackPotDate on LevelCTL's object and hides itself in Start when that object has none.
 * Collecting the reward closes the popup and the mask, then tells LevelCTL the jackpot game is
 * over.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIJackPot : MonoBehaviour
{
    public static UIJackPot instance;
    public Text minorText;
    public Text majorText;
    public Text superText;
    private float minorOldValue;
    private float majorOldValue;
    private float superOldValue;
    private JackPotDate jackpotDate;

    public GameObject jackpotRewardForm;
    public Text jackpotRewardText;
    public Button jackpotCollectButton;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        // The level's JackPotDate.Start already updates this UI, so its data is taken here.
        jackpotDate = LevelCTL.instance.GetComponent<JackPotDate>();
    }

    void Start()
    {
        if (LevelCTL.instance.GetComponent<JackPotDate>())
        {
            this.jackpotDate = LevelCTL.instance.GetComponent<JackPotDate>();
            jackpotCollectButton.onClick.AddListener(CollectReward);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update ()
    {

    }

    public void UpdateJackPot()
    {
        // Each counter animates from the last shown total to the current one, taking longer for
        // bigger pools: 1, 1.5 and 2 seconds.
        minorText.GetComponent<AnmTextUI>().DoDeltaChange(this.jackpotDate.CurTotalMinor, minorOldValue, 1f);
        majorText.GetComponent<AnmTextUI>().DoDeltaChange(this.jackpotDate.CurTotalMajor, majorOldValue, 1.5f);
        superText.GetComponent<AnmTextUI>().DoDeltaChange(this.jackpotDate.CurTotalSuper, superOldValue, 2f);
        // The shown totals are kept as the starting values for the next animation.
        this.minorOldValue = this.jackpotDate.CurTotalMinor;
        this.majorOldValue = this.jackpotDate.CurTotalMajor;
        this.superOldValue = this.jackpotDate.CurTotalSuper;
    }

    public void ShowRewardJackPotForm(float credits)
    {
        UIComForms.instance.ShowUIMask(0.7f);
        this.jackpotRewardForm.SetActive(true);

        this.jackpotRewardText.GetComponent<AnmTextUI>().DoDeltaChange(credits,1f);
    }

    public void CollectReward()
    {
        this.jackpotRewardForm.SetActive(false);
        UIComForms.instance.CloseMask(0.2f);
        // LevelCTL is told the jackpot game ended only after the popup and mask are closed.
        LevelCTL.instance.JackpotGameEnd();
    }
}
