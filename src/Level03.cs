/*
 * Runs an egg-collecting free-spin feature, plus a helper that rotates an object without end.
 * After the shared spin check, a spin with at least three free-spin symbols fills the next of five
 * eggs. The fifth egg grants the maximum free spins and schedules trail, start and fire effects
 * before the win animation. OnFreeSpinEnd empties all the eggs again after that round.
 * curFreeSpinProgress is the shared count of filled eggs, and minus one it is the index of the egg
 * last filled.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;


public class AnmRotation : MonoBehaviour
{

    public float speed;

    // Use this for initialization
    void Start()
    {
        // Turns a full circle every speed seconds, loops forever, and adds each turn onto the last
        // so the rotation never snaps back.
        transform.DORotate(new Vector3(0, 0, 360), speed, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }

    // Update is called once per frame
    void Update()
    {

    }

}

public class LevelCTL03 : MonoBehaviour, NLevelCTL.ICheckSpinResult, NLevelCTL.IOnFreeSpinEnd
{


    private LevelCTL levelCtl;



    /// <summary>
    /// Free spins granted once all five eggs are filled.
    /// </summary>
    public int maxFreeSpinTimes = 100;
    public int curFreeSpinProgress = 0;

    /// <summary>
    /// 5个蛋糕
    /// </summary>
    public List<GameObject> eggs = new List<GameObject>();

    public GameObject freeSpinTrailAnm;
    public GameObject spinButtonAnm;

    public GameObject freeSpinFire;
    // Use this for initialization
    void Start()
    {
        levelCtl = LevelCTL.instance;
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void CheckSpinResult()
    {
        levelCtl.UniCheckSpinResult();



        // The bet stays locked from the first egg until the free-spin round that follows the fifth
        // egg ends; during that round no egg is left to fill.
        if (levelCtl.spinResult.FreeSpinCardNum >= 3 && curFreeSpinProgress < 5)
        {
            LevelUIButtons.instance.LockTheBet();
            AddFreeSpinProgress(1);


        }
        else
        {
            levelCtl.PlaySpinWinAnm();
        }
    }

    public void AddFreeSpinProgress(int value)
    {
        curFreeSpinProgress += value;


        // Progress 1 fades egg index 0, so the eggs list must hold at least five entries in fill
        // order. Each egg fades to zero alpha over three seconds.
        eggs[curFreeSpinProgress - 1].GetComponent<SpriteRenderer>().DOColor(new Color(0.5f, 0.5f, 0.5f, 0), 3);


        if (curFreeSpinProgress == 5)
        {
            levelCtl.roundResult.nextFreeSpinTimes = maxFreeSpinTimes;

            levelCtl.roundResult.totalFreeSpins = maxFreeSpinTimes;

            Invoke("PlayFreeSpinTrailAnm", 0.5f);

            // On the fifth egg the win animation waits 3.5 s, after the trail (0.5 s), the start
            // effect (2 s) and its sound (2.8 s). Otherwise it waits 1.5 s.
            levelCtl.Invoke(levelCtl.PlaySpinWinAnm, 3.5f);
            Invoke("PlayFreeSpinStartAnm", 2);

            Invoke("PlayFreeSpinStartAnmSound", 2.8f);
        }
        else
        {
            Invoke("PlayFreeSpinTrailAnm", 0.5f);
            levelCtl.Invoke(levelCtl.PlaySpinWinAnm, 1.5f);
        }
    }

    public void OnFreeSpinEnd()
    {
        levelCtl.UniOnFreeSpinEnd();
        if (curFreeSpinProgress == 5)
        {
            curFreeSpinProgress = 0;
            LevelUIButtons.instance.UnLockTheBet();

            for (int i = 0; i < 5; i++)
            {
                eggs[i].GetComponent<SpriteRenderer>().DOColor(new Color(0.5f, 0.5f, 0.5f, 1), 2);
            }
            freeSpinFire.SetActive(false);
        }
    }





    private void PlayFreeSpinTrailAnm()
    {
        Sound.instances.PlayEffect("UI_jinbifeichu", 1);


        // This runs 0.5 s after the egg is filled and reads curFreeSpinProgress again, so the
        // trail goes to whichever egg that count points at by then.
        levelCtl.spinResult.specailGrids[ACardProb.CardType.FreeSpin].ForEach((card) =>
         {
             card.transform.DOShakePosition(1.2f, 30, 10);
             GameObject go = Instantiate(freeSpinTrailAnm);
             go.transform.position = card.transform.position;
             go.transform.DOMove(eggs[curFreeSpinProgress - 1].transform.position, 0.8f).OnComplete(() =>
             {
                 Destroy(go);
             });
         });
    }

    private void PlayFreeSpinStartAnm()
    {
        Sound.instances.PlayEffect("UI_jinbifeichu", 1);


        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(freeSpinTrailAnm);
            go.transform.position = eggs[i].transform.position;
            go.transform.DOMove(UISpin.instance.transform.position, 1).OnComplete(() =>
            {
                Destroy(go);
            });
        }
    }


    private void PlayFreeSpinStartAnmSound()
    {
        // Switching the effect off and then on restarts it even if it was already active.
        spinButtonAnm.SetActive(false);
        spinButtonAnm.SetActive(true);

        UISpin.instance.freeSpinPart.SetActive(true);
        freeSpinFire.SetActive(true);
    }
}
