/*
 * Lets the player step the bet id up, down or to its maximum, and refreshes the shown bet after
 * each change. Confirming closes the mask and shrinks the form over 0.3 seconds. Only then does it
 * lock the bet through LevelUIButtons and destroy the form.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
public class ChooseYourBetForm : MonoBehaviour
{

    public static ChooseYourBetForm instance;

    public Button addBetButton;
    public Button subBetButton;
    public Button maxBetButton;
    public Text betText;
    public Button confirmButton;

    // Use this for initialization
    public void Awake()
    {
        instance = this;
    }
    void Start()
    {
        BetChanged();
        addBetButton.onClick.AddListener(AddBet);
        subBetButton.onClick.AddListener(SubBet);
        maxBetButton.onClick.AddListener(MaxBet);
        confirmButton.onClick.AddListener(ConfirmBet);

        UIComForms.instance.ShowUIMask(0.8f);
    }

    void Update()
    {

    }



    public void BetChanged()
    {
        // Shows the bet amount rather than its id, with group separators, so 25000 reads as
        // 25,000.
        betText.text = GameData.gameData.CurBet.ToString("n0");
    }


    public void AddBet()
    {
        // Ids stay between 1 and MaxBetID. SubBet floors at 1, so id 1 stays 1, and AddBet and
        // MaxBet do nothing once the maximum is reached.
        if (GameData.gameData.CurBetID != GameData.gameData.MaxBetID)
        {
            GameData.gameData.CurBetID = Mathf.Min(GameData.gameData.CurBetID + 1, GameData.gameData.MaxBetID);
            BetChanged();
        }

    }
    public void SubBet()
    {
        GameData.gameData.CurBetID = Mathf.Max(1, GameData.gameData.CurBetID - 1);
        BetChanged();

    }

    public void MaxBet()
    {
        if (GameData.gameData.CurBetID != GameData.gameData.MaxBetID)
        {
            GameData.gameData.CurBetID = GameData.gameData.MaxBetID;
            BetChanged();
        }
    }

    public void ConfirmBet()
    {
        UIComForms.instance.CloseMask(0.3f);
        Sound.instances.PlayEffect("audio_ui_mission_select");
        transform.DOScale(new Vector3(1, 0, 1), 0.3f).OnComplete(delegate ()
        {
            LevelUIButtons.instance.LockTheBet();
            Destroy(gameObject);
        });
    }

}
