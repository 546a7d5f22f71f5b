/*
 * A standalone chat panel. On its first enable it listens on nodePath and appends each new message
 * as a line of text. The send button posts the input to that same path under the current time
 * stamp, subject to a wait and a length cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Database;

public class ChartMessageUI : MonoBehaviour
{

    public Text messageText;
    public InputField inputField;
    public Button sendButton;
    public Text tipsText;
    public Button closeButton;

    List<AChartMessage> allChartMessage = new List<AChartMessage>();
    Dictionary<Int64, AChartMessage> allChartMessageDic = new Dictionary<long, AChartMessage>();

    [SerializeField]
    float sendDistance = 10f;

    [SerializeField]
    int contentLength = 300;

    DateTime lastSendTime;
    bool isListening;
    /// <summary>
    /// Must be set before the panel is first enabled, since OnEnable starts listening on it.
    /// </summary>
    public string nodePath;
    // Use this for initialization
    void Start()
    {
        // Because the clock starts here, the first send is accepted only after sendDistance
        // seconds have passed since Start.
        lastSendTime = DateTime.UtcNow;
        sendButton.onClick.AddListener(SendMessage);
        closeButton.onClick.AddListener(CloseView);
    }

    public void CloseView()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // The listener is attached on the first enable only, so reopening the panel adds no more.
        if (!isListening)
        {
            isListening = true;
            AddNodeMessageAtPath();
        }
    }

    public void Init()
    {

    }

    public void SendMessage()
    {
        string content = inputField.text;

        // Both checks are strict: with the defaults, a send needs more than 10 seconds since the
        // last success and at most 299 characters.
        if ((DateTime.UtcNow - lastSendTime).TotalSeconds > sendDistance)
        {
            if (content.Length < contentLength)
            {
                AChartMessage message = AChartMessage.CreateMyPlayerChart(content);

                string json = JsonUtility.ToJson(message);

                SFireBaseDataBase.Instance.PostData(nodePath + "/" + message.time, json, delegate
                {
                    // The timer and the input reset only on success. No failure callback is given,
                    // so a failed post leaves the input as typed.
                    lastSendTime = DateTime.UtcNow;
                    inputField.text = string.Empty;
                }, null);
            }
            else
            {
                SendContentTooLong();
            }
        }
        else
        {
            SendTooFast();
        }
    }

    void SendTooFast()
    {
        tipsText.gameObject.SetActive(true);
        tipsText.text = "Waitting...";
    }

    void SendContentTooLong()
    {
        tipsText.gameObject.SetActive(true);
        tipsText.text = "Message content length should less then " + contentLength;
    }

    public void AddNodeMessageAtPath()
    {
        SFireBaseDataBase.Instance.ListenChildAdded(nodePath, delegate (object obj, ChildChangedEventArgs arge)
        {
            string json = arge.Snapshot.GetRawJsonValue();
            AChartMessage message = JsonUtility.FromJson<AChartMessage>(json);
            // Messages are deduplicated by timestamp.
            if (!allChartMessageDic.ContainsKey(message.time))
            {
                allChartMessageDic.Add(message.time, message);
                allChartMessage.Add(message);
                OnMessageAdded(message);
            }
        });//监听所有的用户添加的聊天
    }

    void OnMessageAdded(AChartMessage mess)
    {
        // Also appends a line with the time stamp to tipsText for each message received.
        tipsText.text += "\n添加成功" + mess.time.ToString();
        DateTime fromtime = DateTime.FromFileTimeUtc(mess.time);
        DateTime localTime = fromtime.ToLocalTime();
        string localTimeStr = localTime.ToShortTimeString();
        string userName = mess.userName;
        string content = mess.content;
        // Produces lines such as name(3:05 PM)hello, with no space before the content.
        string localContent = userName + "(" + localTimeStr + ")" + content;
        messageText.text += "\n" + localContent;
    }

}
