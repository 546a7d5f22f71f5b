/*
 * Animates one spectrum bar with DOTween, tweening its Y scale, its local Y position or its sprite
 * color using easeType.
 */
using UnityEngine;
using DG.Tweening;

public class AAudioShape:MonoBehaviour
{
    public SpriteRenderer spi;
    public float alpha = 1f;
    public Ease easeType = Ease.Linear;

    void Start()
    {

    }
    void Update()
    {
  
    }

    public void PlayScale(float value, float size, float time = 0.1f)
    {
        // Caps the height at 100 times size, so a value of 150 with size 0.2 gives 20.
        value = Mathf.Min(100f * size, value * size);
        transform.DOScaleY(value, time).SetEase(easeType);
    }

    public void PlayPosition(float value,float time=0.1f)
    {
        transform.DOLocalMoveY(value, time).SetEase(easeType);
    }

    public void DoColor(float value)
    {
        // A value of 50 becomes 0.5, which gives the color (0.5, 0.5, 0.9).
        value *= 0.02f;
        spi.DOColor(GetColor(value), 0.1f);
    }

    Color GetColor(float cv)
    {
        return new Color(cv, 1-cv, 1-cv*0.2f,alpha);
    }

}
