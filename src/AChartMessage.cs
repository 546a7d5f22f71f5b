/*
 * A chat message record with public fields, so Unity's JsonUtility can turn it to and from JSON.
 * Both factories fill the fields from the signed-in user, the current game level and the VIP
 * level, and stamp the send time.
 */
using System;
using UnityEngine;

public class AChartMessage  {
    public string userId;
    public int logoId;
    public string userName;
    public long time;
    public string content;
    public int userLv;
    public int userVipLv;


    public static AChartMessage CreateMyPlayerChart(string content)
    {
        AChartMessage message = new AChartMessage();
        message.userId = SFireBaseAuth.Instance.CurUser.UserId;
        message.userName = SFireBaseAuth.Instance.userName.data;
        message.content = content;
        // Stored as Windows file time (100-nanosecond ticks since 1601 UTC). Readers turn it back
        // with DateTime.FromFileTimeUtc, and the chat code also uses it as the message key.
        message.time = DateTime.UtcNow.ToFileTimeUtc();
        message.userLv = GameData.gameData.CurLevel;
        message.userVipLv = VipData.Instance.vipLevel.data;

        return message;
    }

    public static string CreateMyPlayerChartJson(string content)
    {
        AChartMessage message = new AChartMessage();
        message.userId = SFireBaseAuth.Instance.CurUser.UserId;
        message.userName = SFireBaseAuth.Instance.userName.data;
        message.content = content;
        message.time = DateTime.UtcNow.ToFileTimeUtc();
        message.userLv = GameData.gameData.CurLevel;
        message.userVipLv = VipData.Instance.vipLevel.data;
        string json = JsonUtility.ToJson(message);
        return json;
    }
}
