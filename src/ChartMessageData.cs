/*
 * Keeps the client-side store of chat. A lazily created singleton listens for system notices and
 * for new messages in each room under ChartRooms, stores them, and rebroadcasts them through
 * Messenger. Each room keeps a dictionary keyed by the message's file-time stamp, plus a list in
 * arrival order that the Get methods read. SendAMessage checks the length and a cooldown, then
 * posts the player's message to the room node.
 */
using System;
using System.Collections.Generic;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Events;

public class ChartMessageData {
    //单例
    private static ChartMessageData _instance;
    public static ChartMessageData Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new ChartMessageData();
                // Init runs inside the getter, so the first access to Instance registers the
                // listeners and creates the common and champion rooms.
                _instance.Init();
            }
            return _instance;
        }
    }

    public const string systemNoticePath = "SystemNotice";
    public const string chartPath = "ChartRooms";
    Dictionary<string, Dictionary<Int64, AChartMessage>> allUserMessage = new Dictionary<string, Dictionary<Int64, AChartMessage>>();
    Dictionary<Int64, AChartMessage> systemNotices = new Dictionary<Int64, AChartMessage>();
    Dictionary<string, List<AChartMessage>> allUserMessageList = new Dictionary<string, List<AChartMessage>>();
    List<AChartMessage> allSystemNoticeList = new List<AChartMessage>();

    private long lastSendTime = 0;
    /// <summary>
    /// Seconds required between sends, compared against the time since lastSendTime in
    /// SendAMessage.
    /// </summary>
    public const ulong minSendInterval = 10;
    public const int maxMessageLength = 200;

    void Init()
    {
        AddSystemNotice();
        CreateARoom(ChartRoomIds.CommonChartMessage.ToString());
        CreateARoom(ChartRoomIds.ChampionRoomChartMessage.ToString());
        GetAllMessage();
    }

    void GetAllMessage()
    {
    }

    void AddSystemNotice()
    {
        if(systemNotices == null)
        {
            systemNotices = new Dictionary<Int64, AChartMessage>();
        }
        string nodePath = ChartMessageData.systemNoticePath;
        // Each added child's snapshot is parsed from raw JSON into an AChartMessage before it is
        // stored.
        SFireBaseDataBase.Instance.ListenChildAdded(nodePath, delegate (object obj, ChildChangedEventArgs arge)
        {
            string json = arge.Snapshot.GetRawJsonValue();
            AChartMessage notice = JsonUtility.FromJson<AChartMessage>(json);
            OnSystemNotice(notice);
        });//监听所有的用户添加的聊天
    }

    //添加一个频道用来创建存储其他玩家的消息
    public void CreateARoom(string roomId)
    {
        // Stores that already exist for the room are kept, and only missing ones are created.
        if (!allUserMessage.ContainsKey( roomId))
        {
            allUserMessage.Add(roomId,new Dictionary<Int64, AChartMessage>());
        }
        if (!allUserMessageList.ContainsKey( roomId))
        {
            allUserMessageList.Add(roomId, new List<AChartMessage>());
        }
        AddListeners(roomId);
    }

    void AddListeners(string roomId)
    {
        if (!allUserMessage.ContainsKey(roomId)) { allUserMessage.Add(roomId, new Dictionary<Int64, AChartMessage>()); }
        // This is the same node as chartPath plus the room id. SendAMessage posts under this same
        // path.
        string nodePath = "ChartRooms/" + roomId;
        SFireBaseDataBase.Instance.ListenChildAdded(nodePath, delegate (object obj, ChildChangedEventArgs arge)
        {
            string json = arge.Snapshot.GetRawJsonValue();
            AChartMessage message = JsonUtility.FromJson<AChartMessage>(json);
            OnChartRoomMessage(roomId, message);
        });//监听所有的用户添加的聊天
    }

    //当有新的系统公告时,记录
    void OnSystemNotice(AChartMessage message)
    {
        //根据时间判断是否记录
        Int64 messageTime = message.time;
        // A notice whose time stamp is already stored is dropped without a broadcast.
        if (systemNotices.ContainsKey(messageTime))
        {
            return;
        }
        else
        {
            systemNotices.Add(messageTime, message);
            allSystemNoticeList.Add(message);
        }
        // Subscribers listen under the name of ChartMessageType.system and receive the notice.
        Messenger.Broadcast(ChartMessageType.system.ToString(), message);
    }

    //当其他玩家的聊天产生时
    void OnChartRoomMessage(string roomId, AChartMessage message)
    {
        Int64 messageTime = message.time;
        allUserMessage[roomId].Add(messageTime, message);
        allUserMessageList[roomId].Add(message);
        // Room messages go out under ChartMessageType.users with the room id first, so one handler
        // can serve several rooms.
        Messenger.Broadcast(ChartMessageType.users.ToString(), roomId, message);
    }

    //获取某个房间的所有消息
    public Dictionary<Int64, AChartMessage> GetRoomAllMessageDic(string roomId)
    {
        // Returns the live dictionary, not a copy. An unknown room gives null here, while
        // GetRoomAllMessageList creates an empty list instead.
        if (allUserMessage.ContainsKey(roomId))
        {
            return allUserMessage[roomId];
        }
        else return null;
    }

    public List<AChartMessage> GetRoomAllMessageList(string roomId)
    {
        if(!allUserMessageList.ContainsKey(roomId))
        {
            allUserMessageList.Add(roomId,new List<AChartMessage>());
        }
        return allUserMessageList[roomId];
    }

    public AChartMessage GetLastSystemMessage()
    {
        if (allSystemNoticeList == null)
        {
            return null;
        }
        if(allSystemNoticeList.Count == 0)
        {
            return null;
        }
        else
        {
            // The list is in arrival order, so the last element is the newest notice received, not
            // necessarily the newest by time stamp.
            return allSystemNoticeList[allSystemNoticeList.Count - 1];
        }
    }

    public AChartMessage GetLastChartRoomMessage(string roomId)
    {

        if (allUserMessageList.ContainsKey(roomId) && allUserMessageList[roomId].Count >= 1)
        {
            return allUserMessageList[roomId][allUserMessageList[roomId].Count - 1];
        }
        else
            return null;
    }


    //发送一条公会聊天消息
    public void SendAMessage(string roomId , string content, UnityAction onSuccess, UnityAction<string> onFailed)
    {
        if (content.Length > maxMessageLength)
        {
            string msg = "too long";
            if (onFailed != null)
            {
                onFailed(msg);
            }
            return;
        }

        // lastSendTime starts at 0, which decodes to 1601, so the first send always passes the
        // cooldown.
        System.DateTime lastTime = DateTime.FromFileTimeUtc(lastSendTime);
        if ((DateTime.UtcNow - lastTime).TotalSeconds < minSendInterval)
        {
            string msg = "waitting";
            if (onFailed != null)
            {
                onFailed(msg);
            }
            return;
        }


        string nodePath = "ChartRooms/" + roomId;
        AChartMessage mes = AChartMessage.CreateMyPlayerChart(content);
        string json = JsonUtility.ToJson(mes);
        // The cooldown starts before the post completes, so even a failed post blocks sending for
        // 10 seconds.
        lastSendTime = DateTime.UtcNow.ToFileTimeUtc();
        // The key under the room is the message's file-time stamp.
        SFireBaseDataBase.Instance.PostData(nodePath + "/" + mes.time, json,
            delegate
            {
                if (onSuccess != null)
                {
                    onSuccess();
                }
            },
            delegate
            {
                if (onFailed != null)
                {
                    onFailed("send failed");
                }
            });
    }

}
