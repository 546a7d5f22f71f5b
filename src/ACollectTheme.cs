/*
 * Groups the chips of one scene's collection into a set that can be redeemed once every chip has
 * at least one piece. Awake gathers the child chips and the button parts. Start gives each chip
 * its sprite and scene, refreshes it, and ShowData enables or fades the button. Clicking redeems
 * the set: chip values are summed, every chip is reset to zero in CollectionSys, the display is
 * refreshed and the sum becomes a randomized coin and diamond reward.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ACollectTheme : MonoBehaviour
{
    public SceneEnum.SceneIndex sceneIndex = SceneEnum.SceneIndex.Level01;

    public List<Sprite> chipSpis = new List<Sprite>();
    public List<ACollectChip> allChips = new List<ACollectChip>();
    public Button collectRewardButton;
    private Image collectRewardButtonImg;
    private Text collectRewardText;

    void Awake()
    {
        allChips.Clear();
        allChips.AddRange(GetComponentsInChildren<ACollectChip>());
        collectRewardButtonImg = collectRewardButton.GetComponent<Image>();
        collectRewardText = collectRewardButton.GetComponentInChildren<Text>();

    }
    void Start()
    {
        Init();
    }

    private void Init()
    {
        collectRewardButton.onClick.AddListener(ClickCollectButton);
        foreach (var item in allChips)
        {
            // chipSpis is indexed by the chip's loot index, so it needs an entry at every index a
            // child chip uses.
            item.logo.sprite = this.chipSpis[item.lootIndexInt];
            item.sceneIndex = this.sceneIndex;
            item.InitChip();
        }
        ShowData();
    }

    public void ShowData()
    {
        if (CanCollectReward())
        {
            collectRewardButton.enabled = true;
            collectRewardText.SetAlpha(1f);
            collectRewardButtonImg.SetAlpha(1f);
        }
        else
        {
            collectRewardText.SetAlpha(0.5f);
            collectRewardButtonImg.SetAlpha(0.5f);
            collectRewardButton.enabled = false;
        }
    }


    public bool CanCollectReward()
    {
        // With no child chips the loop never runs and the set counts as complete.
        foreach (var item in allChips)
        {
            if (item.GetChipNum() <= 0)
            {
                return false;
            }
        }
        return true;
    }

    public float GetMinChipValue()
    {
        // An empty chip list returns positive infinity here, while GetMaxChipValue returns 0.
        float minValue = float.PositiveInfinity;
        foreach (var item in allChips)
        {
            minValue = Mathf.Min(minValue, item.GetChipValue());
        }
        return minValue;
    }


    public float GetMaxChipValue()
    {
        float maxValue = 0f;
        foreach (var item in allChips)
        {
            maxValue = Mathf.Max(maxValue, item.GetChipValue());
        }
        return maxValue;
    }


    public void ClickCollectButton()
    {
        if (CanCollectReward())
        {
            float totalValue = 0f;

            foreach (var item in allChips)
            {
                totalValue += item.GetChipValue();
                // Both value and count are cleared, so the set must be collected again before the
                // next reward.
                CollectionSys.instance.SetALootValue(sceneIndex, item.lootIndex, 0f,0);
                item.InitChip();
            }
            ShowData();

            GetTheReward(totalValue);
        }
    }

    public void GetTheReward(float value)
    {
        // Coins scale by a random factor from 2 to 5, and diamonds by 0 to 0.1 with the result
        // truncated. A total of 100 with factors 3.2 and 0.047 gives 320 coins and 4 diamonds.
        float addCoins = (value * UnityEngine.Random.Range(2f, 5f));
        int addDiamonds = (int)(value * UnityEngine.Random.Range(0f, 0.1f));
        
        GameData.WinCredits(addCoins, false);
        GameData.gameData.TotalDiamonds += addDiamonds;
        if (LevelUIButtons.instance != null)
        {
            LevelUIButtons.instance.PlayTotalCreditsAnm(1f);
        }

        if(LobbyUIButton.instance != null)
        {
            LobbyUIButton.instance.totalCreditsText.GetComponent<AnmTextUI>().DoDeltaChange(
            GameData.gameData.TotalCredits,
            0f,
            2.5f);
        }


        CollectionSysForm.instance.ShowLootRewardForm(addCoins, addDiamonds);
    }

}
