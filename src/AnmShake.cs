using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shakes this object in place, such as the level camera on a big win.
/// </summary>
public class AnmShake : MonoBehaviour
{
    public float shakeTime = 0.5f;
    public float shakeStrength = 1f;

    public void PlayShake()
    {
        transform.DOKill(true);
        transform.DOShakePosition(shakeTime, shakeStrength);
    }
}
