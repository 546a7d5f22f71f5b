/*
 * Popup that opens a level in exchange for a rewarded ad. ShowView instantiates it from Resources
 * under the form root, adds a mask and stores the level. Watch closes the view and plays an ad
 * whose callback loads that level, and Cancel only closes the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchAdOpenLevel : MonoBehaviour {
    public static WatchAdOpenLevel instance;
    public const string viewPath = "Modules/WatchAdOpenLevelView/WatchAdOpenLevelView";
    public Button watchButton;
    public Button cancelButton;
    SceneEnum.SceneIndex curLevel;
    public void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        watchButton.onClick.AddListener(Watch);
        cancelButton.onClick.AddListener(Cancel);

    }

    public static void ShowView(SceneEnum.SceneIndex index)
    {
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_01");
        var original = Resources.Load<WatchAdOpenLevel>(viewPath);
        instance = Instantiate(original);
        instance.transform.SetParent(UIComForms.instance.transform);
        UIComForms.instance.ShowUIMask(0.6f);
        // Assigned after Instantiate, so Awake has already run by the time it is set. Only code
        // that runs later, such as EnterLevel, can read it.
        instance.curLevel = index;
    }

    void CloseView()
    {
        UIComForms.instance.CloseMask();
        Destroy(this.gameObject);
        SoundList.PlayClose();
    }

    void Watch()
    {
        // The view and mask are removed before the ad starts. Loading the level is left to the ad
        // callback.
        CloseView();
        AdsManager.PlayRewardAds(EnterLevel,true);
    }

    void Cancel()
    {
        CloseView();
    }
    void EnterLevel()
    {
        GameManager.instance.LoadLevel(curLevel);
    }
}
