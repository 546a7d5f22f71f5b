/*
 * Opens a shop form as a prefab under the shared form root, behind a dimming mask. It fills the
 * form with one row per product key by cloning a hidden template. On close it squashes the form
 * vertically, then destroys it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The credit shop: one AShopItem row per store product, copied from the row template.
/// </summary>
public class UIShop : MonoBehaviour
{
    public AShopItem itemTemplate;
    public Transform itemParent;
    public Button closeButton;

    void Start()
    {
        closeButton.onClick.AddListener(CloseForm);
    }

    public static void ShowForm()
    {
        ShowForm("Shop", UnityIAPManager.Instance.shopProductKeys);
    }

    protected static void ShowForm(string formName, List<string> productKeys)
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_01", 1);
        UIShop form = LoadPrefab.LoadUI<UIShop>(formName, UIComForms.instance.transform);
        form.ShowItems(productKeys);
    }

    void ShowItems(List<string> productKeys)
    {
        // The template stays in the hierarchy but hidden, so only the clones show. A key missing
        // from allProductDic throws and stops the remaining rows.
        itemTemplate.gameObject.SetActive(false);
        foreach (var key in productKeys)
        {
            AShopItem item = Instantiate(itemTemplate, itemParent, false);
            item.gameObject.SetActive(true);
            item.Init(UnityIAPManager.Instance.allProductDic[key]);
        }
    }

    public void CloseForm()
    {
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        // The form is destroyed only after the 0.2 s squash ends, the same time the mask takes to
        // close.
        transform.DOScaleY(0, 0.2f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
