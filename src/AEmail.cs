/*
 * A mail record. CreateABonusEmail gives a system-wide bonus mail stamped with the current UTC
 * file time, and leaves every other field at its default, such as state "0" and zero levels and
 * bonuses.
 */
using System;
using UnityEngine;

public class AEmail  {
    public const string userEmailPath = "UserEmail";
    public const string systemEmailPath = "SystemEmail";

    public string senderUid;
    public string reciverUid;

    public long senderTime;
    public long reciveTime;
    public long passTime;

    public string title;
    public string content = string.Empty;
    
    public const char itemsSplitChar = '|';
    public const char infoSplitChar = '=';    
   
    public string state = "0";
    public int isBonused = 0;
    public int emailType = 0;
    public int maxLevel = 0;
    public int minLevel = 0;


    public float lvBnsCds = 0;
    public float lvBnsDmds = 0;
    public float cstBnsCds = 0;
    public float cstBnsDmds = 0;


    public static AEmail CreateABonusEmail()
    {
        AEmail email = new AEmail();
        email.senderUid = "System";
        // The sender and receiver hold the literals "System" and "All" rather than user ids.
        email.reciverUid = "All";
        email.senderTime = DateTime.UtcNow.ToFileTimeUtc();
        email.passTime = 0;
        return email;
    }
}
