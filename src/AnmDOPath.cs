/*
 * Moves the object along a DOTween path each time it is enabled and puts it back when it is
 * disabled. Awake fixes the reset position and the waypoint array once. OnEnable starts a delayed
 * coroutine that builds the tween, and OnDisable kills it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AnmDOPath : MonoBehaviour
{
    public float delayTime;
    public float playTime;
    public int loopTimes;
    public Ease easeType = Ease.Linear;
    public LoopType loopType = LoopType.Yoyo;
    public PathType pathType;
    public bool setStartPos;
    public Vector3 startPos;
    public Transform startTranform;

    public Transform endTransform;
    public List<Vector3> pathList;

    private Vector3 myStartPosition;
    private Vector3[] path;
    private Tweener tween;

    void Awake()
    {
        // Later checks win here: startTranform overrides startPos, which overrides the current
        // position.
        myStartPosition = transform.position;
        if(setStartPos)
        {
            myStartPosition = startPos;
        }
        if(startTranform!=null)
        {
            myStartPosition = startTranform.position;
        }
        if(endTransform!=null)
        {
            pathList.Add(endTransform.position);
        }
        // The path is copied at this point, so changes to pathList or endTransform after Awake are
        // not seen.
        path = pathList.ToArray();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public bool playOnAwake = true;
    void OnEnable()
    {
        if (playOnAwake)
        {
            StartCoroutine(PlayPathWithdelay());
        }
        else
        {
            // A false flag skips only this one enable and then resets, so the next enable plays
            // normally.
            playOnAwake = true;
        }
    }

    void OnDisable()
    {
        // tween is only set once PlayPathNow runs, so disabling before then, including during
        // delayTime, reaches Kill with no tween.
        tween.Kill();
        transform.position = myStartPosition;
    }

    public IEnumerator PlayPathWithdelay()
    {
        yield return new WaitForSeconds(delayTime);
        PlayPathNow();
    }

    public void PlayPathNow()
    {
        // This guard also covers direct callers: calling while inactive builds no tween.
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            tween = transform.DOPath(path, playTime, pathType).SetLoops(loopTimes, loopType).SetEase(easeType).OnComplete(OnPlayEnd);
        }
    }

    public void OnPlayEnd()
    {
    }
}
