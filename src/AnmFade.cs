/*
 * Fades the alpha of an Image, a SpriteRenderer or both on the same object each time it is
 * enabled, after an optional delay. The colour is reset to beginColor before each fade so replays
 * start alike. OnDisable kills running tweens so that enabling the object again does not stack
 * them.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnmFade : MonoBehaviour
{
    public float delayTime;
    public float fadeTime = 1;
    public float endValue= 0;
    public bool loop= false;
    public bool playOnAwake = true;
    public bool isEndActive = true;
    public Color beginColor = Color.white;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    void OnEnable()
    {
        if (playOnAwake)
        {
            StartCoroutine(StartPlayFade());
        }
        else
        {
            // This skips just this enable and re-arms the flag for the next one.
            playOnAwake = true;
        }
    }

    private IEnumerator StartPlayFade()
    {
        yield return new WaitForSeconds(delayTime);
        if (gameObject.activeInHierarchy)
        {
            PlayFade();
        }
    }

    private void PlayFade()
    {
        // Image and SpriteRenderer are handled separately, so an object with both fades both, and
        // loop applies only to the SpriteRenderer.
        if (transform.GetComponent<Image>())
        {
            transform.GetComponent<Image>().color = beginColor;
            transform.GetComponent<Image>().DOFade(endValue, fadeTime).OnComplete(() =>
            {
                // With isEndActive false, the object hides itself when the fade ends, which also
                // runs OnDisable.
                if (isEndActive)
                {
                    //do nothing
                }
                else
                {
                    gameObject.SetActive(false);
                }
            });
        }

        if (transform.GetComponent<SpriteRenderer>())
        {
            transform.GetComponent<SpriteRenderer>().color = beginColor;
            if (loop)
            {
                // A loop count of -1 repeats without end, fading to endValue and back. A tween
                // with infinite loops does not reach OnComplete, so the object stays active while
                // looping.
                transform.GetComponent<SpriteRenderer>().DOFade(endValue, fadeTime).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnComplete(() =>
                {
                    if (isEndActive)
                    {
                        //do nothing
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                transform.GetComponent<SpriteRenderer>().DOFade(endValue, fadeTime).OnComplete(() =>
                {
                    if (isEndActive)
                    {
                        //do nothing
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                });
            }
        }
    }

    private void OnDisable()
    {
        // Killing by target stops the fade started in PlayFade, including an endless loop.
        if (transform.GetComponent<Image>())
        {
            transform.GetComponent<Image>().DOKill();
        }
        if (transform.GetComponent<SpriteRenderer>())
        {
            transform.GetComponent<SpriteRenderer>().DOKill();
        }
    }
}
