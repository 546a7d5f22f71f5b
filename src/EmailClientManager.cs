/*
 * Loads mail from a Firebase realtime database into two dictionaries keyed by each mail's
 * senderTime as text: shared system mail and the current user's personal mail. CheckEmail loads
 * system mail first, then user mail, and then CombinEmail copies per-user states onto the system
 * mails from the user's record keyed 10000. System-mail state changes are stored only in that
 * record, as a "time_state|" list that OpreateSystemEmail rewrites. Personal mail is removed
 * outright by DeleteUserEmail. Changes are announced with the OPERATE_MESSAGE broadcast.
 */
using Firebase.Database;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class EmailClientManager
{
    private static EmailClientManager _instance;
    public const string operateAEmail = "OPERATE_MESSAGE";

    public Dictionary<string, AEmail> allSystemEmailDic = new Dictionary<string, AEmail>();
    public Dictionary<string, AEmail> allUserEmailDic = new Dictionary<string, AEmail>();
    /// <summary>
    ///单例
    /// </summary>
    public static EmailClientManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EmailClientManager();
                _instance.Init();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 初始化服务器数据
    /// </summary>
    private void Init()
    {
    }

    /// <summary>
    /// 检查邮箱文件夹
    /// </summary>
    public static void CheckHasEmailFolder()
    {
        // The flag is posted as 1 from the create callback, so it is written only after the folder
        // post reports back.
        if (SFireBaseAuth.Instance.FsRemoteUserData.isCreateEmailData == 0)
        {
            CreatEmailFolder(() =>
            {
                SFireBaseDataBase.Instance.PostUserDataValue("isCreateEmailData", 1);
            });
        }
    }

    /// <summary>
    /// 创建邮箱文件夹
    /// </summary>
    public static void CreatEmailFolder(UnityAction act = null)
    {
        string path = "UserEmail/" + SFireBaseAuth.Instance.CurUser.UserId + "/SystemEmail";
       
        // senderTime 10000 makes this the reserved record that CombinEmail looks up by key. Its
        // empty content means no system mail has a stored state yet.
        string json = JsonUtility.ToJson(new AEmail { content = string.Empty,title="SystemEmail",senderTime= 10000});
        SFireBaseDataBase.Instance.PostData(path, json, act);
    }

    /// <summary>
    /// 检查公共邮箱的状态
    /// </summary>
    /// <param name="success"></param>
    /// <param name="failed"></param>
    public void CheckEmail(UnityAction success = null, UnityAction failed = null)
    {
        // Fresh dictionaries replace the old ones, so callers holding earlier references must read
        // the fields again after loading.
        allSystemEmailDic = new Dictionary<string, AEmail>();
        allUserEmailDic = new Dictionary<string, AEmail>();
        // User mail is loaded only after system mail succeeds, because CombinEmail writes states
        // into the system dictionary.
        CheckSystemEmail(() =>
        {
            CheckUserEmail(success, failed);
        }, () =>
        {
            if (failed != null)
            {
                failed();
            }
        });
    }

    /// <summary>
    /// 检查系统邮箱
    /// </summary>
    /// <param name="success"></param>
    /// <param name="failed"></param>
    private void CheckSystemEmail(UnityAction success, UnityAction failed)
    {
        SFireBaseDataBase.Instance.GetData("SystemEmail", (snap) =>
        {
            string json = snap.GetRawJsonValue();
            JsonData jsonData = LitJson.JsonMapper.ToObject(json);

            // Each child node of SystemEmail becomes one AEmail. When two share a senderTime, the
            // first one read is kept.
            for (int i = 0; i < jsonData.Count; i++)
            {
                string emailJson = jsonData[i].ToJson();
                AEmail aEmail = JsonUtility.FromJson<AEmail>(emailJson);
                if (!allSystemEmailDic.ContainsKey(aEmail.senderTime.ToString()))
                {
                    allSystemEmailDic.Add(aEmail.senderTime.ToString(), aEmail);
                }
            }
            success();
        }, () =>
        {
            failed();
        });
    }

    /// <summary>
    /// 删除个人邮箱的邮件
    /// </summary>
    /// <param name="email"></param>
    /// <param name="success"></param>
    /// <param name="failed"></param>
    public void DeleteUserEmail(AEmail email,UnityAction success,UnityAction failed)
    {
        // If the mail's key is not in allUserEmailDic, nothing is deleted and neither callback
        // runs.
        long key = email.senderTime;
        if (allUserEmailDic.ContainsKey(key.ToString()))
        {
            string path = "UserEmail/" + SFireBaseAuth.Instance.CurUser.UserId + "/" + email.senderTime;
            SFireBaseDataBase.Instance.DeleteData(path, () =>
            {
                // The local entry is removed only after the server delete reports success, which
                // keeps both in step.
                allUserEmailDic.Remove(key.ToString());
                if (success != null)
                {
                    success();
                }
                Messenger.Broadcast(operateAEmail);
            }, () =>
            {
                if (failed != null)
                {
                    failed();
                }
            });
        }
    }


    /// <summary>
    /// 检查个人邮箱
    /// </summary>
    /// <param name="success"></param>
    /// <param name="failed"></param>
    private void CheckUserEmail(UnityAction success, UnityAction failed)
    {
        string path = "UserEmail/" + SFireBaseAuth.Instance.CurUser.UserId;
        SFireBaseDataBase.Instance.GetData(path, (snap) =>
        {
            string json = snap.GetRawJsonValue();
            JsonData jsonData = LitJson.JsonMapper.ToObject(json);
            for (int i = 0; i < jsonData.Count; i++)
            {
                string emailJson = jsonData[i].ToJson();
                AEmail aEmail = JsonUtility.FromJson<AEmail>(emailJson);
                if (!allUserEmailDic.ContainsKey(aEmail.senderTime.ToString()))
                {
                    allUserEmailDic.Add(aEmail.senderTime.ToString(), aEmail);
                }
            }
            // The user folder includes the 10000 state record, so CombinEmail can read it from
            // allUserEmailDic.
            CombinEmail();
            if (success != null)
            {
                success();
            }
        }, () =>
        {
            if (failed != null)
            {
                failed();
            }
        });
    }

    /// <summary>
    /// 合并彼此的邮箱,看整体邮箱控制状态
    /// </summary>
    private void CombinEmail()
    {
        //取出个人邮箱的状态
        AEmail systemEmail = new AEmail();
        if (allUserEmailDic.ContainsKey(10000.ToString()))
        {
            systemEmail = allUserEmailDic[10000.ToString()];
        };
        string contents = systemEmail.content;
        // Example: content "123_0|456_-1|" splits into "123_0", "456_-1" and an empty tail. The
        // empty part is skipped, mail 123 gets state "0" and mail 456 gets "-1". Each non-empty
        // part must contain '_', or the read at index 1 throws.
        string[] all = contents.Split('|');
        for (int i = 0; i < all.Length; i++)
        {
            if (!string.IsNullOrEmpty(all[i]))
            {
                string time = all[i].Split('_')[0];
                string state = all[i].Split('_')[1];
                if (allSystemEmailDic.ContainsKey(time))
                {
                    allSystemEmailDic[time].state = state;
                }
            }
        }
    }

    /// <summary>
    /// 操作完毕,数据有更新
    /// </summary>
    public void OpreateSystemEmail(AEmail email, string operateCode, UnityAction successAction, UnityAction failedAction)
    {
        string oldState = email.state;
        if (allSystemEmailDic.ContainsKey(email.senderTime.ToString()))
        {
            // The state is changed before the post and restored to oldState if the post fails.
            email.state = operateCode;
            string path = "UserEmail/" + SFireBaseAuth.Instance.CurUser.UserId + "/SystemEmail";
            string contents = string.Empty;
            // The whole state list is rebuilt from every system mail, so one post stores all
            // states. With mail 111 at "0" and mail 222 set to "-1", the content is
            // "111_0|222_-1|".
            foreach (var item in allSystemEmailDic)
            {
                contents += item.Key + '_' + item.Value.state + '|';
            }
            string json = JsonUtility.ToJson(new AEmail { content = contents, title = "SystemEmailState",senderTime= 10000, state = "-1" });
            SFireBaseDataBase.Instance.PostData(path, json, () =>
            {
                if (successAction != null)
                {
                    successAction();
                }
            }, () =>
            {
                email.state = oldState;
                if (failedAction != null)
                {
                    failedAction();
                }
            });
        }
        // The broadcast fires at once, before the post finishes, and also when the mail was not
        // found.
        Messenger.Broadcast(operateAEmail);

    }
}
