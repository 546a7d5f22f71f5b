/*
 * Keeps a name-to-float parameter table for an animated object and switches its Animator on when
 * asked. Start caches the Animator and fills the table from the two inspector lists. After that,
 * Get and Set read and write only the table.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AnmClip : MonoBehaviour
{
    private Animator clipAnimator;
    public float playTime = 1;//动画播放时间
    public List<string> paramaNames = new List<string>();
    public List<float> paramaValues = new List<float>();
    private Dictionary<string, float> paramaKeyValue = new Dictionary<string, float>();

    // Use this for initialization
    void Start()
    {
        clipAnimator = GetComponent<Animator>();
        InitClip();
    }

    /// <summary>
    /// Names and values are paired by index, and pairing stops at the shorter list, so 3 names with
    /// 2 values drops the third name. A repeated name keeps the later value.
    /// </summary>
    private void InitClip()
    {
        paramaKeyValue.Clear();
        int length = paramaNames.Count;
        int length2 = paramaValues.Count;
        for (int i = 0; i < length && i < length2; i++)
        {
            paramaKeyValue[paramaNames[i]] = paramaValues[i];
        }
    }
    
    public void PlayAnmClip()
    {
        clipAnimator.enabled = true;
    }

    public bool GetParamaValue(string paramaName, out float value)
    {
        if (paramaKeyValue.ContainsKey(paramaName))
        {
            value = paramaKeyValue[paramaName];
            return true;
        }
        value = 0;
        return false;
    }

    public void SetParamaValue(string paramaName, float paramaValue)
    {
        if (paramaKeyValue.ContainsKey(paramaName))
        {
            paramaKeyValue[paramaName] = paramaValue;
        }
        else
        {
            paramaKeyValue.Add(paramaName, paramaValue);
        }
    }
}
