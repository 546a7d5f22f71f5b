/*
 * Signs the player in to Firebase Authentication and keeps the matching profile in step with the
 * database. LoginWithDevice and LoginWithEmail try sign-in first, and any sign-in fault falls
 * through to CreateUser, so a first login creates the account. A completed sign-in loads the
 * stored profile from users/<uid> into fsRemoteUserData, while a completed creation fills that
 * object from GameData and posts it there. isLogin, _curUser and both FSUserData objects are state
 * shared on the single lazily created instance, and they are written from inside task
 * continuations.
 */
using Firebase.Auth;
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class SFireBaseAuth
{
    private static SFireBaseAuth _instance;
    public const string userPath = "users";
    /// <summary>
    /// PlayerPrefs key for the login count. The LoginTimes getter reads the stored value directly,
    /// so the loginTimes field only mirrors the last value that was set.
    /// </summary>
    public const string loginTimesStr = "FireBase_LoginTimes";
    int loginTimes;

    private FirebaseAuth _auth;
    private FirebaseUser _curUser;

    const string remoteUserDataStr = "FireBase_RemoteUserData";
    FSUserData fsRemoteUserData;

    const string localUserDataStr = "FireBase_LocalUserData";
    const string devicePasswordStr = "FireBase_DevicePassword";
    FSUserData fsLocalUserData;

    bool isLogin;
    public SString userName;

    static UnityAction mq;

    public static SFireBaseAuth Instance
    {
        get
        {
            // Created on first access, and Init reads FirebaseAuth.DefaultInstance at that moment.
            if (_instance == null)
            {
                _instance = new SFireBaseAuth();
                _instance.Init();
            }
            return _instance;
        }
    }

    public int LoginTimes
    {
        get
        {
            return PlayerPrefs.GetInt(loginTimesStr, 0);
        }
        set
        {
            loginTimes = value;
            PlayerPrefs.SetInt(loginTimesStr, loginTimes);
        }
    }

    public FirebaseAuth auth
    {
        get
        {
            return _auth;
        }
    }

    public FirebaseUser CurUser
    {
        get
        {
            return _curUser;
        }
    }

    public FSUserData FsRemoteUserData
    {
        get
        {
            return fsRemoteUserData;
        }
    }

    public FSUserData FsLocalUserData
    {
        get
        {
            return fsLocalUserData;
        }
    }

    public bool IsLogin
    {
        get
        {
            return isLogin;
        }
    }

    void Init()
    {
        // Random.Range with int bounds excludes the upper bound, so the suffix is a seven-digit
        // number from 1000000 to 9999999.
        var initName = "Player" + UnityEngine.Random.Range(1000000, 10000000);
        userName = new SString("PlayerUserName", initName);
        userName.data = userName.data;//刷新下名字
        _auth = FirebaseAuth.DefaultInstance;
        fsRemoteUserData = new FSUserData();
        fsLocalUserData = new FSUserData();
    }

    /// <summary>
    /// Reports through callbacks rather than a return value. Cancellation calls failedAction, any
    /// fault tries to create an account with the same credentials, and success records the user and
    /// updates the profile before successAction runs.
    /// </summary>
    public void LoginWithEmail(string email, string password, UnityAction<Task<FirebaseUser>> successAction, UnityAction<Task> failedAction)
    {
        // ContinueWith is given no scheduler, so this call does not marshal the callbacks to
        // Unity's main thread.
        auth.SignInWithEmailAndPasswordAsync(email, password).ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                failedAction(task);
                Debug.LogError("SignInWithEmailAndPasswordAsync was canceled.");
                return;
            }
            // A wrong password also lands here; the create attempt then fails because the email is
            // already in use, and that failure reaches failedAction.
            if (task.IsFaulted)
            {
                Debug.LogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                CreateUser(email, password, successAction, failedAction);
                return;
            }
           
            // Set before successAction runs, so CurUser already holds the signed-in user when
            // callers read it.
            _curUser = task.Result;
            OnLoginSuccess();
            successAction(task);
            Debug.LogFormat("User signed in successfully: {0} ({1})",
                _curUser.DisplayName, _curUser.UserId);
        });
    }

    public void LoginWithDevice(UnityAction<Task<FirebaseUser>> successAction, UnityAction<Task> failedAction)
    {
        // Each device maps to one fixed account email built from its unique identifier.
        var deviceEmail = SystemInfo.deviceUniqueIdentifier + "@gmail.com";
        // The password is a random secret made on first login and kept on this device, not the
        // device identifier, which others can know.
        var devicePassward = PlayerPrefs.GetString(devicePasswordStr);
        if (string.IsNullOrEmpty(devicePassward))
        {
            // Thirty-two random bytes encode to a 44-character Base64 string. If the stored
            // password is lost, a new one is made, sign-in fails for the existing account, the
            // create fallback fails too, and failedAction runs.
            var secret = new byte[32];
            System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(secret);
            devicePassward = Convert.ToBase64String(secret);
            PlayerPrefs.SetString(devicePasswordStr, devicePassward);
        }
        LoginWithEmail(deviceEmail, devicePassward, successAction, failedAction);
    }

    /// <summary>
    /// Unlike sign-in, a fault here is final and goes straight to failedAction.
    /// </summary>
    void CreateUser(string email, string password, UnityAction<Task<FirebaseUser>> successAction, UnityAction<Task> failedAction)
    {
        auth.CreateUserWithEmailAndPasswordAsync(email, password).ContinueWith(task => {
            if (task.IsCanceled)
            {
                failedAction(task);
                Debug.LogError("CreateUserWithEmailAndPasswordAsync was canceled.");
                return;
            }
            if (task.IsFaulted)
            {
                failedAction(task);
                Debug.LogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                return;
            }
            _curUser = task.Result;
            OnCreateSuccess();
            successAction(task);
            Debug.LogFormat("Firebase user created successfully: {0} ({1})",
                _curUser.DisplayName, _curUser.UserId);
        });
    }

    public void SignOut()
    {
        auth.SignOut();
    }

    /// <summary>
    /// Stamps the login time and then fetches the stored profile. GetData adds the same root
    /// segment that PostUserData writes under, so this reads the node OnCreateSuccess posted.
    /// </summary>
    void OnLoginSuccess()
    {
        
        fsRemoteUserData.lastLoginLocalTime = DateTime.UtcNow.ToFileTimeUtc();//登陆时间
        var userid = auth.CurrentUser.UserId;
        //获取远程数据
        SFireBaseDataBase.Instance.GetData(userPath + "/" + userid, (data) =>
        {
            Debug.Log("登录成功");
            string jsonValue = data.GetRawJsonValue();
            // FromJsonOverwrite replaces only the fields present in the JSON, so fields absent
            // from the stored profile keep their current values.
            JsonUtility.FromJsonOverwrite(jsonValue, fsRemoteUserData);
            EmailClientManager.CheckHasEmailFolder();
        }, () =>
        {
            // Without the remote data the player is not counted as logged in, so the next check
            // logs in again.
            isLogin = false;
        });
        // Runs before the fetch above has finished, so IsLogin turns true as soon as sign-in
        // succeeds.
        isLogin = true;
    }

    /// <summary>
    /// Seeds a new profile from the current local game progress and writes the whole object as JSON
    /// to users/&lt;uid&gt;, replacing anything already at that node. No callbacks are passed to
    /// PostUserData, so the outcome of the write is not observed here.
    /// </summary>
    void OnCreateSuccess()
    {
        isLogin = true;
        Debug.Log("登录成功");
        var userid = auth.CurrentUser.UserId;
        fsRemoteUserData.registerLocalTime = DateTime.UtcNow.ToFileTimeUtc();//注册时间
        fsRemoteUserData.lastLoginLocalTime = DateTime.UtcNow.ToFileTimeUtc();//登陆时间
        fsRemoteUserData.userName = userName.data;
        fsRemoteUserData.curLevel = GameData.gameData.CurLevel;
        fsRemoteUserData.curCoins = GameData.gameData.TotalCredits;
        fsRemoteUserData.totalCostCoins = GameData.gameData.TotalCostCredits;
        var json = JsonUtility.ToJson(fsRemoteUserData);
        SFireBaseDataBase.Instance.PostUserData(userid, json);
        EmailClientManager.CreatEmailFolder(null);
    }



    public void CreateUserData()
    {
    }

    public void PostUserData()
    {
    }
    void OnLoginFailed()
    {
    }

    /// <summary>
    /// Keeps fsLocalUserData as JSON in PlayerPrefs under localUserDataStr; LoadLocalData reads the
    /// same key back.
    /// </summary>
    void SaveLocalData()
    {
        var jDataLocal = JsonUtility.ToJson(fsLocalUserData);
        PlayerPrefs.SetString(localUserDataStr, jDataLocal);
    }

    void LoadLocalData()
    {
        var jStrLocal = PlayerPrefs.GetString(localUserDataStr);
        // When nothing is stored yet, fsLocalUserData keeps its defaults.
        if (!string.IsNullOrEmpty(jStrLocal))
        {
            JsonUtility.FromJsonOverwrite(jStrLocal, fsLocalUserData);
        }
    }
}
