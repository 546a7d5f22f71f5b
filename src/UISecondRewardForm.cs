/*
 * Idle reward window: while the component updates, each full minute adds 60 to both the
 * collectable reward and the lifetime total, and both are saved to PlayerPrefs on every change.
 * ShowForm displays the current values. Collecting pays the collectable amount as credits and
 * zeroes it, while the lifetime total keeps growing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISecondRewardForm : MonoBehaviour
{
    public static UISecondRewardForm instance;

    public GameObject form;

    float curReward;
    public float CurReward
    {
        get
        {
            return curReward;
        }

        set
        {
            curReward = value;
            PlayerPrefs.SetFloat("UISecondRewardForm_CurReward", curReward);
        }
    }

    float totalReward;
    public float TotalReward
    {
        get
        {
            return totalReward;
        }

        set
        {
            totalReward = value;
            PlayerPrefs.SetFloat("UISecondRewardForm_TotalReard", totalReward);
        }
    }

    public Text curRewardText;
    public Text totalRewardText;
    public Button collectButton;
    public Button closeButton;

    /// <summary>
    /// The timer is not saved, so seconds counted toward the next minute are lost when the object
    /// is destroyed.
    /// </summary>
    float timer;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        timer += Time.deltaTime;
        // The timer is reset to 0 rather than reduced by 60, so any time past the minute from a
        // long frame is dropped.
        if(timer >= 1 * 60)
        {
            timer = 0;
            CurReward += 60;
            TotalReward += 60;
        }
    }

    void Init()
    {
        // Missing keys read as 0; the fields are set directly, so loading does not write back.
        curReward = PlayerPrefs.GetFloat("UISecondRewardForm_CurReward");
        totalReward = PlayerPrefs.GetFloat("UISecondRewardForm_TotalReard");

        collectButton.onClick.AddListener(CollectReward);
        closeButton.onClick.AddListener(CloseForm);
    }

    public void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        form.SetActive(true);
        // The texts are a snapshot; minutes added later do not update them while the form is open.
        curRewardText.text = curReward.ToString("n0");
        totalRewardText.text = totalReward.ToString("n0");
        // Disabling the Button component makes it ignore clicks when there is nothing to collect.
        collectButton.enabled = curReward > 0;
    }

    public void CloseForm()
    {
        form.SetActive(false);
        UIComForms.instance.CloseMask();
    }

    void CollectReward ()
    {
        GameData.GetCredits(curReward);
        // Only the collectable reward is cleared; TotalReward is kept.
        CurReward = 0;
        curRewardText.text = "0";
        collectButton.enabled = curReward > 0;
    }
}
