using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class MyExten
{
    /// <summary>
    /// Sets only the alpha, keeping the colour.
    /// </summary>
    public static void SetAlpha(this Image img, float alpha)
    {
        img.DOFade(alpha, 0);
    }

    public static void SetAlpha(this Text text, float alpha)
    {
        text.DOFade(alpha, 0);
    }

    public static void SetAlpha(this SpriteRenderer spi, float alpha)
    {
        spi.DOFade(alpha, 0);
    }

    /// <summary>
    /// 以probty的概率返回True, as Tools.Probty.
    /// </summary>
    public static bool Probty(this float probty)
    {
        return Tools.Probty(probty);
    }
}
