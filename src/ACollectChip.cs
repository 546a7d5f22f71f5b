/*
 * Shows one collectible chip of a theme. It reads the chip's stored value and count from
 * CollectionSys for its scene and loot index. The owning theme sets sceneIndex and the sprite
 * before calling InitChip.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ACollectChip : MonoBehaviour
{
    public SceneEnum.SceneIndex sceneIndex;
    public CollectionSys.LootIndex lootIndex;
    private float chipValue;
    private int chipNum;
    public Image logo;
    public Text logoName;

    public int lootIndexInt
    {
        get
        {
            return (int)lootIndex;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void InitChip()
    {
        this.chipValue = GetChipValue();
        this.chipNum = GetChipNum();
        this.logoName.text = chipNum.ToString("n0");

        // Chips not yet collected stay visible but faded to a quarter opacity.
        if (chipNum > 0)
        {
            logo.SetAlpha(1f);
        }
        else
        {
            this.logo.SetAlpha(0.25f);
        }
    }


    public float GetChipValue()
    {
        return CollectionSys.instance.GetALootValue(sceneIndex, lootIndex);
    }

    public int GetChipNum()
    {
        return CollectionSys.instance.GetALootNum(sceneIndex, lootIndex);
    }


}
