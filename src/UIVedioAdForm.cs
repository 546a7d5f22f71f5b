/*
 * Popup that offers a rewarded ad. On start it reads reward settings from UnityRomoteConfig,
 * scales them by the current level and shows them. WatchAd checks whether an ad is available and
 * requests it. Its completion callback grants credits and lucky points, opens the bonus form and
 * plays a coin animation. The form closes itself right after the request, whether or not an ad was
 * available.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIVedioAdForm : MonoBehaviour {

    public static UIVedioAdForm instance;
    public Button closeButton;
    public Button watchButton;
    public Text rewardText;
    public Text rewardLuckyPointsText;
    float rewardCredits;
    float rewardLuckyPoints;
    private void Awake()
    {
        instance = this;
  
    }
    // Use this for initialization
    void Start()
    {
        InitForm();
    }

    private void InitForm()
    {
        GetConfig();
        closeButton.onClick.AddListener(CloseForm );
        watchButton.onClick.AddListener(WatchAd);

        // n2 adds group separators and two decimals, so 1500 shows as "1,500.00 Credits" in an
        // English culture.
        rewardText.text = rewardCredits.ToString("n2") + " Credits";
        rewardLuckyPointsText.text = "+"+ rewardLuckyPoints.ToString("n2") + " Lucky Points";

    }

    private void GetConfig()
    {
        float baseCredits = UnityRomoteConfig.Instance.GetFloat("watchAdBaseCredits", 1000);
        float addCredits = UnityRomoteConfig.Instance.GetFloat("watchAdLevelAddCredits", 0);
        float baseLuckyPoint = UnityRomoteConfig.Instance.GetFloat("watchAdBaseLuckyPoints", 50);
        float addLuckyPoints = UnityRomoteConfig.Instance.GetFloat("watchAdLevelAddLuckyPoints", 0);

        // The reward grows linearly with level: with a base of 1000 and 100 per level, level 5
        // gives 1000 + 5 × 100 = 1500.
        rewardCredits = baseCredits + GameData.gameData.CurLevel * addCredits;
        rewardLuckyPoints = baseLuckyPoint + GameData.gameData.CurLevel *addLuckyPoints;
    }


    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_02");
       LoadPrefab.LoadUI("VedioAdForm",UIComForms.instance.transform);    
    }

    public void CloseForm()
    {
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        transform.DOScaleY(0, 0.2f).OnComplete(delegate () {
            Destroy(gameObject);
        });
        
    }

    public void WatchAd()
    {
        Sound.instances.PlayEffect("audio_ui_confirm");

        if (AdsManager.CheckRewardAds(true))
        {
            AdsManager.PlayRewardAds(() => {
                LobbyUIRoot.instance.CheckAd();//刷新广告
                GameData.GetCredits(rewardCredits);          //获得是金币
                LuckyStarData.Instance.LuckyPoint += rewardLuckyPoints;
                // The bonus form grants its own random bonus on top of rewardCredits and shows
                // rewardCredits as the base figure.
                UIAdBonusForm.ShowForm(rewardCredits);
                if (LobbyUIButton.instance.gameObject != null)
                {
                    AnmCoin.instance.ShowCoinAnm(LobbyUIButton.instance.adButton.transform, LobbyUIButton.instance.totalCreditsText.transform, 30, 3, true);
                }
            }, true);
            
        }
        // Runs straight after the ad request, not from the callback.
        UIComForms.instance.CloseMask();
        Destroy(gameObject);
    }
}
