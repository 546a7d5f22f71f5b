/*
 * Counts a UI Text from one number to another in jittered steps, writing prefix, formatted number
 * and suffix on every change. Each DoDeltaChange overload works out a step count and step size and
 * starts PlayDelat. PlayDelat steps the value, lands exactly on the end value and calls the finish
 * action. Setting isStop ends the count early, still at the end value.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AnmTextUI : MonoBehaviour
{
    private Text myText;
    private float myValue = 0;
    public StringType myStrType = StringType.n2;
    public string startStr = string.Empty;
    public string endStr = string.Empty;

    private float playTimes = 25f;
    private string strType = string.Empty;
    public bool isStop = false;

    public float MyValue
    {
        get { return myValue; }
        set
        {
            myValue = value;
            // strType is the enum name used as a .NET numeric format, so "n2" shows 1234.5 as
            // 1,234.50 in an English culture.
            myText.text = startStr + myValue.ToString(strType) + endStr;
        }
    }

    // Use this for initialization
    void Awake ()
    {
        myText = GetComponent<Text>();
        // The format is read only once here, so changing myStrType later has no effect.
        strType = myStrType.ToString();
    }
    void OnEnable()
    {
    }

    // Use this for delat animation
    public void DoDeltaChange(float endValue, float playTime = 1)
    {
        isStop = false;
        // This gives 20 steps per second of playTime, but each step waits 0.04s, so playTime 1
        // gives 20 steps over about 0.8s. Below 0.05 there are 0 steps, and the text jumps
        // straight to the end value.
        int pTimes = (int)(playTime * 20f);
        float deltaValue = (endValue - MyValue) / pTimes;
        StartCoroutine(PlayDelat(MyValue, endValue, pTimes, deltaValue, OnPlayEnd));
    }

    public void DoDeltaChange(float endValue, float startValue, float playTime = 1)
    {
        isStop = false;
        MyValue = startValue;
        int pTimes = (int)(playTime * 20f);
        float deltaValue = (endValue - MyValue) / pTimes;
        StartCoroutine(PlayDelat(MyValue, endValue, pTimes, deltaValue, OnPlayEnd));
    }

    public void DoDeltaChange(float endValue, float startValue, UnityAction act, float playTime = 1)
    {
        isStop = false;
        MyValue = startValue;
        int pTimes = (int)(playTime * 20f);
        float deltaValue = (endValue - MyValue) / pTimes;
        StartCoroutine(PlayDelat(MyValue, endValue, pTimes, deltaValue, act));
    }

    private IEnumerator PlayDelat(float startValue, float endValue, int playTimes,float deltaValue, UnityAction act)
    {
        MyValue = startValue;
        for (int i = 0; i < playTimes; i++)
        {
            if (isStop)
            {
                break;
            }
            yield return new WaitForSeconds(0.04f);
            // Each step lands in its own slice. For 0 to 100 with 20 steps, step i shows 5i plus
            // up to 5 more.
            MyValue = startValue + i * deltaValue + UnityEngine.Random.Range(0f, deltaValue);
        }
        MyValue = endValue;
        act();
    }

    private void OnPlayEnd()
    {
    }

    public enum StringType
    {
        n0,
        n1,
        n2,
        n3
    }
}
