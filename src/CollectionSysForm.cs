/*
 * Runs the collection screen. It gathers its child themes, refreshes their buttons on start, and
 * routes theme rewards to its embedded LootRewardForm.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionSysForm : MonoBehaviour
{
    public static CollectionSysForm instance;
    public GameObject allThemsGo;
    public List<ACollectTheme> allThems = new List<ACollectTheme>();

    public Button closeButton;
    public Button lootShopButton;

    public LootRewardForm lootRewardForm;

    void Awake()
    {
        instance = this;
        allThems.Clear();
        allThems.AddRange(GetComponentsInChildren<ACollectTheme>());
    }

    void Start()
    {
        closeButton.onClick.AddListener(CloseForm);
        lootShopButton.onClick.AddListener(ShowLootShopForm);
        gameObject.SetActive(true);

        foreach (var item in allThems)
        {
            item.ShowData();
        }
    }

    void Update()
    {

    }

    public void CloseForm()
    {
        UIComForms.instance.CloseMask();
        // The whole form is destroyed, so each ShowForm loads a fresh copy from its prefab.
        Destroy(this.gameObject);
    }


    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        LoadPrefab.LoadUI("CollectSysForm", UIComForms.instance.transform);
        // This reads instance, which the loaded form's Awake assigns, so the prefab must have
        // woken by this point.
        CollectionSysForm.instance.gameObject.transform.localScale = Vector3.one;
    }

    public void ShowLootRewardForm(float credits ,float diamonds)
    {
        this.lootRewardForm.gameObject.SetActive(true);
        // The reward panel is activated first, then filled with the amounts.
        this.lootRewardForm.ShowForm(credits, diamonds);
    }

    public void ShowLootShopForm()
    {
        UIComingSoon.instance.ShowComingSoon();
    }
}
