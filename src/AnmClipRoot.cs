/*
 * Gives static entry points that reach the single AnmClipRoot registered in Awake and use it to
 * play the win-credits text count.
 */
using UnityEngine;

public class AnmClipRoot : MonoBehaviour
{
    public static AnmClipRoot instance;
    public GameObject winCreditsTextAnm;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void PlayAnmClip(string clipName)
    {
    }

    public static void PlayWinCreditsTextAnm(float startValue, float endValue, float playTime = 1)
    {
        // The object is activated first so AnmTextUI has run Awake and cached its Text, and so the
        // coroutine can start. The text then counts from startValue to endValue.
        AnmClipRoot.instance.winCreditsTextAnm.gameObject.SetActive(true);
        AnmClipRoot.instance.winCreditsTextAnm.GetComponent<AnmTextUI>().DoDeltaChange(endValue, startValue, playTime);
    }
}
