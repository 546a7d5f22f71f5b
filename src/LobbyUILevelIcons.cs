/*
 * Manages the lobby's page indicator dots and the rate-us and champion buttons. On Start it
 * collects the dots and level icons under this object and wires the next and previous buttons.
 * Each press steps curPageIndex, wraps it into 1 to the dot count, dims every dot and shows the
 * current one fully.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LobbyUILevelIcons : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the lobby through this static field. The last
    /// instance to wake wins.
    /// </summary>
    public static LobbyUILevelIcons instance;
    private List<UIALevelIcon> levelIcons = new List<UIALevelIcon>();
    private List<Image> pageIndexDots = new List<Image>();
    public GameObject pageDots;
    public Button nextPageButton;
    public Button beforePageButton;
    public int curPageIndex = 1;
    private int maxPageIndex = 0;

    public Button rateUsButton;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization

    void Start()
    {
        InitIcons();
        rateUsButton.onClick.AddListener(RateUs);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 初始化图标。
    /// </summary>
    void InitIcons()
    {
        levelIcons.Clear();
        pageIndexDots.Clear();
        pageIndexDots.AddRange(pageDots.GetComponentsInChildren<Image>());
        // There is one dot per page, so the dot count is the page count and the upper bound for
        // curPageIndex.
        maxPageIndex = pageIndexDots.Count; //获取最大页数。

        UIALevelIcon[] levels = GetComponentsInChildren<UIALevelIcon>();
        for (int i = 0; i < levels.Length; i++)
        {
            levelIcons.Add(levels[i]);
        }

        nextPageButton.onClick.AddListener(NextPage);
        beforePageButton.onClick.AddListener(BeforePage);
    }

    /// <summary>
    /// 跳转下一页。
    /// </summary>
    public void NextPage()
    {
        curPageIndex += 1;
        SetCurPage(curPageIndex);
    }

    public void BeforePage()
    {
        curPageIndex -= 1;
        SetCurPage(curPageIndex);
    }

    public void SetCurPage(int pageIndex)
    {
        // Pages wrap around. With 3 dots, going back from page 1 gives 0, which becomes 3, and
        // going forward from page 3 gives 4, which becomes 1.
        if (curPageIndex == 0)
        {
            curPageIndex = maxPageIndex;
        }
        if (curPageIndex == maxPageIndex + 1)
        {
            curPageIndex = 1;
        }
        //全部设为半透明:
        for (int i = 0; i < pageIndexDots.Count; i++)
        {
            pageIndexDots[i].SetAlpha(0.4f);
        }
        //设置当前的标志为不透明。
        pageIndexDots[curPageIndex - 1].SetAlpha(1f);

        Sound.instances.PlayEffect("audio_ui_menu_switch", 1f);
    }

    public void RateUs()
    {
        // A stored flag of 1 sends the player straight to the store page. Otherwise the rating
        // form is loaded under the shared form root and a 0.7 mask is shown behind it.
        if (PlayerPrefs.GetInt("RateApp_isGooglePlayReward", 0) == 1)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dalleren.onfireslots");
        }
        else
        {
            RateApp rate = LoadPrefab.LoadUI<RateApp>("RateUsForm", UIComForms.instance.transform);
            rate.StartRate();
            UIComForms.instance.ShowUIMask(0.7f);
        }
        
    }

    /// <summary>
    /// 冠军之路按钮点击事件。
    /// </summary>
    public void ChampionLevel()
    {
        UIComingSoon.instance.ShowComingSoon();
    }
}
