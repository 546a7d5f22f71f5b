using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The root that forms load under, with the dim mask behind forms and the topmost mask used while
/// waiting (for the internet time, for coins to land).
/// </summary>
public class UIComForms : MonoBehaviour
{
    public static UIComForms instance;

    public GameObject uiMask;
    public GameObject topestMask;
    public Transform topRight;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// alpha is the black overlay opacity from 0 to 1.
    /// </summary>
    public void ShowUIMask(float alpha)
    {
        Image img = uiMask.GetComponent<Image>();
        img.DOKill();
        uiMask.SetActive(true);
        img.SetAlpha(alpha);
    }

    /// <summary>
    /// Fades the mask out over time, then hides it.
    /// </summary>
    public void CloseMask(float time = 0)
    {
        Image img = uiMask.GetComponent<Image>();
        img.DOKill();
        img.DOFade(0, time).OnComplete(() =>
        {
            uiMask.SetActive(false);
        });
    }

    public void ShowTopestMask(float alpha = 0.6f)
    {
        topestMask.SetActive(true);
        topestMask.GetComponent<Image>().SetAlpha(alpha);
    }

    public void CloseTopestMask()
    {
        topestMask.SetActive(false);
    }
}
