/*
 * Sets up the lobby root screen. It starts the background music and shows the player's logo,
 * keeping it current. It also runs repeating checks that keep the device logged in, show the chart
 * button only while logged in, and toggle the ad button by reward-ad availability.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyUIRoot : MonoBehaviour
{
    public static LobbyUIRoot instance;

    public Button secondRewardBotton;
    public Button chartButton;
    
    public Image playerLogo;
    public AudioClip bgm;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        Sound.instances.PlayBg(bgm);
        InitUI();
        chartButton.onClick.AddListener(OpenChartForm);
        // Both checks start after 1 second; CheckOnLine then repeats every 3 seconds and Login
        // every second.
        InvokeRepeating("CheckOnLine", 1, 3);
        InvokeRepeating("Login", 1f, 1f);

        // The special offer is shown only when the remote config flag enableOnsale is true, and it
        // defaults to false.
        if (UnityRomoteConfig.Instance.GetBool("enableOnsale", false))
        {
            ShowOnSlae();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void InitUI()
    {
        playerLogo.sprite = PlayerData.Instance.PlayerLogoSpi;
        // Refreshes the logo whenever a playerLogoIndexStr message arrives. The sprite is re-read
        // from PlayerData rather than taken from the index.
        Messenger.AddListener<int>("playerLogoIndexStr", (int index) =>
        {
            playerLogo.sprite = PlayerData.Instance.PlayerLogoSpi;
        });
        // Ad availability is first checked after 3 seconds and then every 10 seconds.
        InvokeRepeating("CheckAd", 3, 10);
    }


    /// <summary>
    /// 检查登录状态。
    /// </summary>
    void CheckOnLine()
    {
        if (SFireBaseAuth.Instance.IsLogin)
        {
            chartButton.gameObject.SetActive(true);
            playerLogo.SetAlpha(1);
        }
        else
        {
            Login();
            chartButton.gameObject.SetActive(false);
        }
    }

    public void CheckAd()
    {
        if (AdsManager.CheckRewardAds(true))
        {
            LobbyUIButton.instance.adButton.SetActive(true);
        }
        else
        {
            LobbyUIButton.instance.adButton.SetActive(false);
        }
    }

    public void OpenChartForm()
    {
        if (SFireBaseAuth.Instance.IsLogin)
        {
            // The chart form opens only while logged in, matching CheckOnLine, which hides the
            // button otherwise.
            chartForm.SetActive(true);
        }
    }

    public GameObject chartForm;

    public void ShowOnSlae()
    {
        // The special offer form opens one second after this call.
        Invoke("ShowOnSaleDelay", 1);
    }

    void ShowOnSaleDelay()
    {
        SpecailOffer.ShowForm();
    }

    public void Login()
    {
        if (!SFireBaseAuth.Instance.IsLogin)
        {
            SFireBaseAuth.Instance.LoginWithDevice(null, null);
        }
    }


}
