using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs this object's Image fill to a value.
/// </summary>
public class AnmImgFillAmount : MonoBehaviour
{
    public void PlayAnm(float endValue, float time = 0.5f, float delay = 0)
    {
        Image img = GetComponent<Image>();
        img.DOKill();
        img.DOFillAmount(endValue, time);
    }
}
