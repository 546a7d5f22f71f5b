/*
 * Lobby settings popup. ShowForm dims the screen and loads the prefab under the shared forms root,
 * and Start then wires the buttons and sets both toggles from saved preferences. Toggle changes go
 * to the Sound singleton as inverted off-flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuInLobby : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently created popup.
    /// </summary>
    public static MainMenuInLobby instance;
    private void Awake()
    {
        instance = this;
    }
    public Toggle musicToggle;
    public Toggle soundToggle;
    public Button closeButton;
    public Button buyCreditsButton;
    void Start ()
    {
        Init();
	}
	void Update () {
	}

    private void Init()
    {

        // Buying credits destroys this popup, then shows the shop form.
        buyCreditsButton.onClick.AddListener(delegate { Destroy(gameObject); UIShop.ShowForm(); });
        musicToggle.onValueChanged.AddListener(MusicCTL);
        soundToggle.onValueChanged.AddListener(SoundCTL);
        closeButton.onClick.AddListener(CloseForm);
        // A stored 0, which is also the default when the key is absent, means on. The listeners
        // are registered before isOn is assigned, so a change of state here also reaches MusicCTL
        // and SoundCTL.
        if (PlayerPrefs.GetInt("IsMusicOff", 0) == 0)
        {
            musicToggle.isOn = true;
        }
        else
        {
            musicToggle.isOn = false;
        }
        if (PlayerPrefs.GetInt("IsSoundOff", 0) == 0)
        {
            soundToggle.isOn = true;
        }
        else
        {
            soundToggle.isOn = false;
        }
    }

    /// <summary>
    /// 显示窗体
    /// </summary>
    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_02");
        LoadPrefab.LoadUI("LobbyMainMenu", UIComForms.instance.transform);
    }
    /// <summary>
    /// 关闭窗体
    /// </summary>
    public void CloseForm()
    {
        UIComForms.instance.CloseMask();
        Sound.instances.PlayEffect("audio_ui_back");
        Destroy(gameObject);
    }

    /// <summary>
    /// 音效开关控制
    /// </summary>
    public void SoundCTL(bool isOn)
    {
        // A toggle that is on means sound is enabled, so the off-flag is its inverse. MusicCTL
        // below does the same for music.
        Sound.instances.IsSoundOff = !isOn;
    }
    public void MusicCTL(bool isOn)
    {
        Sound.instances.IsMusicOff = !isOn;
    }

}
