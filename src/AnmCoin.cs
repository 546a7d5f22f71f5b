/*
 * Plays a coin-fly effect from one transform to another, using a pool of particle-system objects
 * found under the coin prefab. ShowCoinAnm can raise the top mask, then starts a coroutine that
 * launches coins one at a time and schedules the loop sound. The coroutine closes the mask once
 * the last launch and a short tail have passed.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnmCoin : MonoBehaviour
{
    public static AnmCoin instance;
    public GameObject aCoinAnm;//金币动画预设

    private int num = 0;
    public List<Transform> coins = new List<Transform>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ParticleSystem[] allPs = aCoinAnm.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in allPs)
        {
            coins.Add(item.transform);
            item.gameObject.SetActive(false);
        }
        num = coins.Count;
    }

    public void ShowCoinAnm(Transform startTrans, Transform endTrans, int coinNum= 30,float time= 3,bool ShowMask=true)
    {
        // In test mode nothing runs, including the mask, the coins and the sound.
        if (GameManager.instance.testMode)
            return;
        if(ShowMask)
        {
            UIComForms.instance.ShowTopestMask(0f);
        }
        StartCoroutine(PlayAnm(startTrans, endTrans, coinNum, time));
        Invoke("PlaySound",0.8f);
    }
    private void PlaySound()
    {
        Sound.instances.PlayEffect("coinsLoop", 1f);
    }

    private IEnumerator PlayAnm(Transform startTrans, Transform endTrans, int coinNum = 20,float time= 3)
    {
        Vector3 midPos = (endTrans.position + startTrans.position) * 0.5f;
        // Coins are reused round robin. With 10 pooled coins and coinNum 30, index i%10 launches
        // each coin three times, 0.06s apart, so the launches take about 1.8s before the 0.8s
        // tail.
        for (int i = 0; i < coinNum; i++)
        {
            yield return new WaitForSeconds(0.06f);
            PlayAAnm(coins[i%num], midPos, startTrans, endTrans);
        }
        yield return new WaitForSeconds(0.8f);
        UIComForms.instance.CloseTopestMask();
    }

    private void PlayAAnm(Transform trans, Vector3 midPos, Transform startTrans, Transform endTrans)
    {
        // Turning the coin off and back on makes each launch start from an inactive state, even if
        // the coin was still flying.
        trans.gameObject.SetActive(false);
        trans.gameObject.SetActive(true);
        // Random.Range with int arguments excludes the max, so the offset is -10..9 in x and -1 or
        // 0 in y.
        trans.position = startTrans.position + new Vector3(UnityEngine.Random.Range(-10, 10),UnityEngine.Random.Range(-1,1),0);
        // The coin makes two linear 0.4s legs. The first goes to a point scattered up to 100 units
        // around the midpoint, and the second goes to the end, after which the coin hides.
        trans.DOMove(midPos + new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-100, 100), 0), 0.4f).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                trans.DOMove(endTrans.position, 0.4f).SetEase(Ease.Linear).OnComplete(
                    () =>
                    {
                        trans.gameObject.SetActive(false);
                    }
                );
            }
            );
    }
}
