/*
 * Turns string arguments into Messenger broadcasts and can destroy its own object.
 */
using System;
using UnityEngine;

public class AnmEvent : MonoBehaviour
{
    public void _PlaySoundEffect(string soundName)
    {
    }

    public void _PlaySoundBg(string bgmName)
    {
    }

    public void _ShakeCam()
    {
    }

    public void _PlayWinCreditsValue()
    {
    }

    public void _SendMess(string messAnmParama)
    {
        // Text after the first '|' becomes the parameter. "Win|5" broadcasts "Win" with "5", "Win"
        // alone broadcasts with no argument, and any third part is ignored. Split always yields at
        // least one part.
        string[] strs = messAnmParama.Split('|');
        string strType = string.Empty;
        string strParama = string.Empty;
        int length = strs.Length;
        if (length > 0)
        {
            strType = strs[0];
            if (length > 1)
            {
                strParama = strs[1];
                Messenger.Broadcast<string>(strType, strParama);
            }
            else
            {
                Messenger.Broadcast(strType);
            }
        }
    }

    public void _AnmPlayEnd(string anmName)
    {
        if (string.IsNullOrEmpty(anmName))
        {
            // With no name passed, listeners on AnmClipPlayEnd receive the object's name.
            anmName = gameObject.name;
        }
        Messenger.Broadcast<string>("AnmClipPlayEnd", anmName);
    }

    public void _DestroyAnmClip()
    {
        Destroy(gameObject);
    }
}
