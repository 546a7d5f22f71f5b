/*
 * Fills one chat row's text fields from an AChartMessage, and wires its button to ClickMessage
 * once in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AChartMessageItemUI : MonoBehaviour
{

    public AChartMessage message;

    public Button clickButton;
    public Text playerName;
    public Text playerLevel;
    public Text playerVipLevel;
    public Image playerLogo;
    public Text sendTime;
    public Text content;

    // Use this for initialization
    void Start()
    {
        clickButton.onClick.AddListener(ClickMessage);
    }

    public void Init(AChartMessage message)
    {
        this.message = message;
        playerName.text = message.userName;
        playerLevel.text = message.userLv.ToString();
        playerVipLevel.text = message.userVipLv.ToString();

        // The stored time is file-time UTC, so it is decoded as UTC and shifted to the device's
        // time zone before hours and minutes are shown.
        DateTime fromtime = DateTime.FromFileTimeUtc(message.time).ToLocalTime();
        sendTime.text = fromtime.ToShortTimeString();
        content.text = message.content;
    }

    public void ClickMessage()
    {
    }
}
