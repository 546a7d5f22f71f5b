using System.Collections;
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
        if (delay > 0 && gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayPlay(endValue, time, delay));
            return;
        }
        Image img = GetComponent<Image>();
        img.DOKill();
        img.DOFillAmount(endValue, time);
    }

    IEnumerator DelayPlay(float endValue, float time, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayAnm(endValue, time);
    }
}
