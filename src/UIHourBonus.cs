/*
 * Hour-bonus panel holding button, lamp and sprite references and a persisted last-collect time.
 * Its IsCanCollect setter swaps the button sprite between the collectable and waiting images,
 * enables or disables clicks, and shows or hides the coin and button decorations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHourBonus : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake to the latest instance so other code can reach the panel.
    /// </summary>
    public static UIHourBonus instance;

    /// <summary>
    /// Each write is saved to PlayerPrefs under this class's own key, separate from
    /// UICollectBonus's key.
    /// </summary>
    public int LastCollectTime
    {
        get
        {
            return lastCollectTime;
        }
        set
        {
            lastCollectTime = value;
            PlayerPrefs.SetInt("UIHourBonus_LastCollectTime", value);
        }
    }

    private int lastCollectTime;

    public Button collectButton;
    public Text collectButtonText;
    public GameObject aBonusCoin;
    public Transform coinEndPos;
    public GameObject coinPart;
    public GameObject buttonPart;
    public GameObject collectLights;
    public Sprite canCollectSpi;
    public Sprite canNotCollectSpi;
    public Sprite lightOnSpi;
    public Sprite lightOffSpi;
    public AudioClip collectAudio;
    public AudioClip coinsAudio;

    private List<Image> collectLightsImg = new List<Image>();

    

    public int maxNormalCollectSpeed;//普通收集的时间
    public int maxBigBonusCollectSpeed;//大奖时间需要的时间
    private int collectSpeed;

    public bool IsCanCollect
    {
        get
        {
            return isCanCollect;
        }
        set
        {
            // The lamps are hidden when the bonus becomes collectable. Turning collection off
            // leaves the lamps and the button text as they were.
            isCanCollect = value;
            if(isCanCollect)
            {
                collectButton.GetComponent<Image>().sprite = canCollectSpi;
                collectButton.enabled = true;
                coinPart.SetActive(true);
                buttonPart.SetActive(true);
                collectButtonText.text = "COLLECT";
                collectLights.SetActive(false);
            }
            else
            {
                collectButton.GetComponent<Image>().sprite = canNotCollectSpi;
                collectButton.enabled = false;
                coinPart.SetActive(false);
                buttonPart.SetActive(false);
            }
        }
    }

    private bool isCanCollect;


    private float tempTime;//调节轮询频率

    private float connectTime;
    private int netTimeWithSystemTime;
    private bool isGetNetTime;
    private void Awake()
    {
        instance = this;
    }
    void Start () {
	}
	void Update () {
	}
}
