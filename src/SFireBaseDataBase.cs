/*
 * Wraps the Firebase Realtime Database behind a lazily created singleton whose reads, writes and
 * listeners are all rooted under the originPath child of the database root. Init loads the
 * Firebase settings asset from Resources and applies editor settings before taking the root
 * reference. Write methods start an async task and report through optional callbacks: success when
 * the task neither faulted nor was canceled, failed otherwise. The user-specific methods add the
 * users segment, so users/<uid> here matches the path SFireBaseAuth reads.
 */
using System;
using UnityEngine;
using Firebase.Unity.Editor;
using Firebase;
using Firebase.Database;
using UnityEngine.Events;

public class SFireBaseDataBase
{
    private static SFireBaseDataBase _instance;
    private DatabaseReference reference;

    /// <summary>
    /// Every path used by the methods here starts from this child, so they never touch data outside
    /// it.
    /// </summary>
    public const string originPath = "gKkiPGzFW9XnPufu9VNPpkheg0P2";
    public const string userPath = "users";
    public const string champPath = "ChampRoom";
    public const string userEmailPath = "UserEmail";
    public const string systemEmailPath = "SystemEmail";
    public const string dayWinLeaders = "DayWinLeader";
    public const string totalCreditdsLeader = "TotalCreditsLeader";

    public static SFireBaseDataBase Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SFireBaseDataBase();
                _instance.Init();
            }
            return _instance;
        }
    }

    public DatabaseReference GetReference
    {
        get
        {
            return reference;
        }
    }

    void Init()
    {
        // Resources.Load returns null when the asset is missing, and the next line would then
        // throw NullReferenceException.
        var config = Resources.Load<SFireBaseConfig>("Service/FireBase/FireBaseConfig");
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, config.databaseURL);
        FirebaseEditorExtensions.SetEditorP12FileName(FirebaseApp.DefaultInstance, config.appP12);
        FirebaseEditorExtensions.SetEditorServiceAccountEmail(FirebaseApp.DefaultInstance, config.serviewAccoutID);
        FirebaseEditorExtensions.SetEditorP12Password(FirebaseApp.DefaultInstance, "notasecret");
        reference = FirebaseDatabase.DefaultInstance.RootReference;
    }

    /// <summary>
    /// 上传某个Key
    /// </summary>
    /// <param name="path"></param>
    /// <param name="json"></param>
    public void PostData(string path, string json, UnityAction success = null, UnityAction failed = null)
    {
        // SetRawJsonValueAsync replaces the whole node at originPath/path with the parsed JSON, so
        // children not present in the JSON are removed.
        reference.Child(originPath).Child(path).SetRawJsonValueAsync(json).ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        });
    }

    /// <summary>
    /// 上传用户本人数据
    /// </summary>
    /// <param name="path"></param>
    /// <param name="json"></param>
    public void PostUserData(string path, string json, UnityAction success = null, UnityAction failed = null)
    {
        // path is a user id, and the node written is originPath/users/<path>, replaced as a whole.
        reference.Child(originPath).Child(userPath).Child(path).SetRawJsonValueAsync(json).ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        });
    }

    /// <summary>
    /// 上传用户本人内部的某个字段
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void PostUserDataValue(string key, object value, UnityAction success = null, UnityAction failed = null)
    {
        // Requires a signed-in user: if CurUser is null, reading UserId throws before any request
        // starts.
        var path = userPath + "/" + SFireBaseAuth.Instance.CurUser.UserId;
        // SetValueAsync writes only this one child and leaves the rest of the profile as it is.
        reference.Child(originPath).Child(path).Child(key).SetValueAsync(value).ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        });
    }

    /// <summary>
    /// 需修改userData的某个字段，暂用
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void UpdateData(string path, string key, string value, UnityAction success = null, UnityAction failed = null)
    {
        // value is always a string, so numbers written here are stored as strings. For example,
        // UpdateData("users/abc", "curLevel", "5") stores "5", not 5.
        reference.Child(originPath).Child(path).Child(key).SetValueAsync(value).ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failed != null)
                {
                    failed();
                }
            }
        });
    }

    /// <summary>
    /// 读取数据，通过回调获取
    /// </summary>
    /// <param name="path"></param>
    /// <param name="success"></param>
    public void GetData(string path, UnityAction<DataSnapshot> success, UnityAction failedAction)
    {
        // Reads the node once. A faulted task calls failedAction; otherwise success receives the
        // snapshot, and a missing node still arrives as an empty snapshot. Neither callback is
        // null-checked, so callers must pass both.
        reference.Child(originPath).Child(path).GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                failedAction();
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                success(snapshot);
            }
        });
    }

    public void DeleteData(string path, UnityAction success, UnityAction failedAction)
    {
        // RemoveValueAsync deletes the node and everything beneath it.
        reference.Child(originPath).Child(path).RemoveValueAsync().ContinueWith(task =>
        {
            if (!task.IsFaulted && !task.IsCanceled)
            {
                if (success != null)
                {
                    success();
                }
            }
            else
            {
                if (failedAction != null)
                {
                    failedAction();
                }
            }
        });
    }

    public void ListenDataChanged(string path, EventHandler<ValueChangedEventArgs> onValueChanged)
    {
        // The handler stays attached until it is removed with -=. Firebase raises it once with the
        // current value on attach, then on every change.
        reference.Child(originPath).Child(path).ValueChanged += onValueChanged;
    }

    public void ListenUserDataChanged(string path, EventHandler<ValueChangedEventArgs> onValueChanged)
    {
        // Same as ListenDataChanged, but under originPath/users, so path is a user id.
        reference.Child(originPath).Child(userPath).Child(path).ValueChanged += onValueChanged;
    }
    public void ListenChildAdded(string path, EventHandler<ChildChangedEventArgs> onValueChanged)
    {
        // Firebase raises ChildAdded once for each existing child when the handler attaches, then
        // once for each new child.
        reference.Child(originPath).Child(path).ChildAdded += onValueChanged;
    }

    public void ListenChildChanged(string path, EventHandler<ChildChangedEventArgs> onValueChanged)
    {
        reference.Child(originPath).Child(path).ChildChanged += onValueChanged;
    }

    public void ListenChildRemoved(string path, EventHandler<ChildChangedEventArgs> onValueChanged)
    {
        reference.Child(originPath).Child(path).ChildRemoved += onValueChanged;
    }

    public void ListenChildMoved(string path, EventHandler<ChildChangedEventArgs> onValueChanged)
    {
        reference.Child(originPath).Child(path).ChildMoved += onValueChanged;
    }

}
