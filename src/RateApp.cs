/*
 * Two-step rating flow. StartRate reloads the saved reward flags and opens the local star form,
 * where picking a star enables Submit. Submitting grants the local credit reward once; then 4 or 5
 * stars lead to the store form, and lower ratings close the popup. The store button grants its own
 * one-time reward, opens the store page and closes. Reward amounts come from remote config in
 * Awake, with defaults. Every close path shrinks the popup and destroys it when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// rateapp界面
/// </summary>
public class RateApp : MonoBehaviour
{

    public static RateApp instance;

    /// <summary>
    /// Returns the cached flag; setting it also saves it to PlayerPrefs. It is set to 1 once the
    /// local reward has been paid.
    /// </summary>
    public int IsLocalReward
    {
        get
        {
            return isLoacalReward;
        }
        set
        {
            isLoacalReward = value;
            PlayerPrefs.SetInt("RateApp_isLoacalReward", isLoacalReward);
        }
    }
    public int IsGooglePlayReward
    {
        get
        {
            return isGooglePlayReward;
        }
        set
        {
            isGooglePlayReward = value;
            PlayerPrefs.SetInt("RateApp_isGooglePlayReward", isLoacalReward);
        }
    }


    private int rateStarNum;//rate的星级

    public float localReward;//rate本地界面的奖励
    public float googlePlayReward;//rate谷歌界面的奖励

    public GameObject localRateForm;//本地rate界面
    public Button submitButton;//本地rate界面的提交按钮
    public Button noThanks;//本地ratge界面的取消按钮
    public GameObject rateStars;//本地rateApp界面的星星对象
    public Text localRateRewardText;//本地rateApp界面的奖励积分文本

    public GameObject subForm;//谷歌rateApp界面
    public Text googlePlayRateRewardText;//谷歌rateApp界面的奖励积分文本
    public Button declineButton;//谷歌rateApp界面的拒绝按钮
    public Button rateInGooglePlayButton;//谷歌rateApp界面的评价按钮

    private int isLoacalReward;//是否奖励了评分积分
    private int isGooglePlayReward;//是否奖励了google评分积分

    void Awake()
    {
        instance = this;
        GetConfig();
    }

    void Start()
    {
        ToStart();
    }

    /// <summary>
    /// 获取服务器配置
    /// </summary>
    private void GetConfig()
    {
        localReward= UnityRomoteConfig.Instance.GetFloat("rateUsLocalBonusCredits", 2000);
        googlePlayReward = UnityRomoteConfig.Instance.GetFloat("rateUsOnlineBonusCredits", 10000);
    }


    /// <summary>
    /// 开始
    /// </summary>
    private void ToStart()
    {
        submitButton.onClick.AddListener(delegate { ConfirmLocalRate(); });
        noThanks.onClick.AddListener(delegate { Close(); });
        declineButton.onClick.AddListener(delegate { Close(); });
        rateInGooglePlayButton.onClick.AddListener(delegate { RateAppInGooglePlay(); });
    }
    /// <summary>
    /// 开始rateApp（从本地开始）
    /// </summary>
    public void StartRate()
    {
        // The flags are reloaded here rather than in Awake, so each rating session starts from the
        // persisted values.
        isLoacalReward = PlayerPrefs.GetInt("RateApp_isLoacalReward",0);
        isGooglePlayReward = PlayerPrefs.GetInt("RateApp_isGooglePlayReward", 0);
        OpenLocalRateForm();
    }
    /// <summary>
    /// 打开本地评分界面初始化
    /// </summary>
    public void OpenLocalRateForm()
    {
        gameObject.SetActive(true);
        localRateForm.SetActive(true);
        submitButton.GetComponent<Image>().color = Color.white;
        submitButton.enabled = false;
        localRateRewardText.text = localReward.ToString("n0") + " Credits";
        foreach(var item in rateStars.GetComponentsInChildren<Image>())
        {
            item.color = Color.grey;
        }
        // Each star button gets a 1-based rating through a local copy of i, so the third button
        // calls RateStarsNum(3). Old listeners are removed first, so reopening the form does not
        // stack handlers.
        for (int i = 0; i < rateStars.GetComponentsInChildren<Button>().Length; i++)
        {
            int num = i;
            rateStars.GetComponentsInChildren<Button>()[i].onClick.RemoveAllListeners();
            rateStars.GetComponentsInChildren<Button>()[i].onClick.AddListener(delegate { RateStarsNum(num+1); });
        }
        // Submit stays greyed and disabled until a star is chosen.
        submitButton.GetComponent<Image>().color = Color.gray;
        submitButton.enabled = false;
    }
    /// <summary>
    /// 评分
    /// </summary>
    /// <param name="num">评分星级</param>
    private void RateStarsNum(int num)
    {
        rateStarNum = num;
        submitButton.GetComponent<Image>().color = Color.white;
        submitButton.enabled = true;
        // Lights the first num star images and greys the rest. With num = 3, images 0–2 turn white
        // and 3–4 grey. There must be at least five Image children under rateStars, or the
        // indexing throws.
        for (int i = 0; i < 5; i++)
        {
            if (i < num)
            {
                rateStars.GetComponentsInChildren<Image>()[i].color = Color.white;
            }
            else
            {
                rateStars.GetComponentsInChildren<Image>()[i].color = Color.grey;
            }
        }
    }
    /// <summary>
    /// 确定评分
    /// </summary>
    private void ConfirmLocalRate()
    {
        CloseLocalRateForm();
        // The local reward is paid only the first time, but later submissions still go on to the
        // star check below.
        if (IsLocalReward == 0)
        {
            IsLocalReward = 1;
            GameData.GetCredits(localReward);
            AnmCoin.instance.ShowCoinAnm(LobbyUILevelIcons.instance.rateUsButton.transform, LobbyUIButton.instance.totalCreditsText.transform, 30, 3, false);
        }
        

        // Only 4 or 5 stars reach the store form. rateStarNum holds the last star clicked.
        if (rateStarNum >= 4)
        {
            OpenGooglePlayRateForm();
            //Evaluate googlePlay
        }
        else
        {
            Close();
        }

    }

    /// <summary>
    /// 关闭本地评价界面
    /// </summary>
    private void CloseLocalRateForm()
    {
        localRateForm.SetActive(false);
    }
    /// <summary>
    /// 选择从谷歌应用进行评价
    /// </summary>
    private void OpenGooglePlayRateForm()
    {
        subForm.SetActive(true);
        googlePlayRateRewardText.text = googlePlayReward.ToString("n0") + " Credits";
    }
    /// <summary>
    /// 在谷歌应用中进行评价
    /// </summary>
    private void RateAppInGooglePlay()
    {
        // Credits are paid only while the flag is 0. The store page opens whether or not credits
        // are granted.
        if (IsGooglePlayReward == 0)
        {

            GameData.GetCredits(googlePlayReward);
            AnmCoin.instance.ShowCoinAnm(LobbyUILevelIcons.instance.rateUsButton.transform, LobbyUIButton.instance.totalCreditsText.transform, 30, 3, false);
            IsGooglePlayReward = 1;
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.pelvoviagames.onfireslots");

        Close();
    }
    /// <summary>
    /// 关闭该界面
    /// </summary>
    private void Close()
    {
        Sound.instances.PlayEffect("audio_ui_back");
        UIComForms.instance.CloseMask(0.3f);
        // CloseMask and the scale tween both take 0.3 s, and the object is destroyed only when the
        // tween completes.
        transform.DOScaleY(0, 0.3f).OnComplete(delegate { Destroy(gameObject); });
    }
}
