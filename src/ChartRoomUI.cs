/*
 * Runs a message panel for one room. On Start it wires the send and close buttons, subscribes to
 * Messenger's user-message broadcast, fills the text from the room's stored messages and then
 * hides itself. Each broadcast whose room id matches is appended as a line with name, level and
 * local time. Every re-enable rebuilds the text from ChartMessageData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ChartRoomUI : MonoBehaviour
{
    public ChartRoomIds roomId;

    public int maxShowMessage = 0;

    public Button sendButton;

    public Button closeButton;

    public InputField inputField;

    public Text contentText;

    public Transform startPosition;

    private void Awake()
    {
    }

    private void Start()
    {
        Init();
        // Init runs before hiding, so the listener is already registered while the panel is
        // inactive.
        base.gameObject.SetActive(false);
    }

    private void Init()
    {
        this.contentText.text = string.Empty;
        this.sendButton.onClick.AddListener(this.SendMessage);
        this.closeButton.onClick.AddListener(this.Close);
        Messenger.AddListener<string, AChartMessage>(ChartMessageType.users.ToString(), this.OnGetUserChartMessage);
        this.RefreshMessage();
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    public void Close()
    {
        base.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        this.RefreshMessage();
    }

    private void OnGetUserChartMessage(string roomId, AChartMessage message)
    {
        // Every room's messages reach every panel, so only a panel whose roomId enum name matches
        // appends.
        if (roomId != this.roomId.ToString())
        {
            return;
        }
        string str = "\n";
        // message.time is read as a Windows file time in UTC and shown as the local short time.
        string shortTimeString = System.DateTime.FromFileTimeUtc(message.time).ToLocalTime().ToShortTimeString();
        str += message.userName;
        str = str + "(LV" + message.userLv + ")";
        str = str + "(" + shortTimeString + ")";
        str += message.content;
        this.contentText.text += str;
        this.contentText.transform.position = this.startPosition.position;
    }

    public void RefreshMessage()
    {
        this.contentText.text = string.Empty;
        List<AChartMessage> roomAllMessageList = ChartMessageData.Instance.GetRoomAllMessageList(this.roomId.ToString());
        if (roomAllMessageList == null)
        {
            return;
        }
        // Only the last 100 stored messages are shown. With 250 stored, i runs from 150 to 249;
        // with 40, it starts at 0.
        int max = UnityEngine.Mathf.Max(0, roomAllMessageList.Count - 100);
        for (int i = max; i < roomAllMessageList.Count; i++)
        {
            this.OnGetUserChartMessage(this.roomId.ToString(), roomAllMessageList[i]);
        }
    }

    private void SendMessage()
    {
        if (string.IsNullOrEmpty(this.inputField.text))
        {
            return;
        }
        // The input is cleared only on success; on failure the text stays in the field.
        ChartMessageData.Instance.SendAMessage(this.roomId.ToString(), this.inputField.text, delegate {
            this.inputField.text = string.Empty;
        }, delegate (string reason) {
        });
    }
}
