/*
 * Player profile popup. ShowForm dims the screen and loads the prefab, and Start fills in the ID,
 * name and logo from PlayerData. The form subscribes to the logo-index message in Awake and
 * unsubscribes in OnDestroy, so a logo picked in its embedded choose-logo panel updates the image
 * while the form exists.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInfoForm : MonoBehaviour {
    public static UIPlayerInfoForm instance;
    public Button closeButton;
    public Text playerID;
    public Text playerName;
    public Image playerLogo;
    public Button chooseLogo;
    public Text userTitle;
    public GameObject chooseLogoForm;
    private void Awake()
    {
        instance = this;
        Messenger.AddListener<int>(PlayerData.playerLogoIndexStr, OnLogoChanged);

    }

    private void OnDestroy()
    {
        Messenger.RemoveListener<int>(PlayerData.playerLogoIndexStr, OnLogoChanged);
    }
    // Use this for initialization
    void Start() {
        InitForm();
    }

    private void OnLogoChanged(int index)
    {
        // Ignores the index argument and reads the sprite that PlayerData cached in its setter
        // before broadcasting.
        playerLogo.sprite = PlayerData.Instance.PlayerLogoSpi;
    }

    private void InitForm()
    {
        closeButton.onClick.AddListener(CloseForm);
        playerID.text=PlayerData.Instance.PlayerID.ToString();
        playerName.text = PlayerData.Instance.PlayerName.ToString();
        playerLogo.sprite = PlayerData.Instance.PlayerLogoSpi;
        chooseLogo.onClick.AddListener(ShowChooseLogoForm);
    }



    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_chapter_select");
        LoadPrefab.LoadUI("UIUserInfoForm", UIComForms.instance.transform);
    }

    public void CloseForm()
    {
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        // The form shrinks vertically over 0.2 seconds and is destroyed only when the tween
        // completes. Its message subscription stays active until then.
        transform.DOScaleY(0, 0.2f).OnComplete(delegate ()
        {
            Destroy(gameObject);
        });

    }

    public void ShowChooseLogoForm()
    {
        Sound.instances.PlayEffect("audio_ui_menu_switch");
        chooseLogoForm.SetActive(true);
    }

    public void CloseChooseLogoForm()
    {
        chooseLogoForm.SetActive(false);
    }
}
