using UnityEngine;

public class UIAdButton : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {

    }
    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowAdForm);
    }

    float curTime = 0;
    /// <summary>
    /// This is in seconds, accumulated from Time.deltaTime.
    /// </summary>
    float checkFrequency = 5;

    // Update is called once per frame
    void Update()
    {
        curTime = curTime + Time.deltaTime;
        // curTime keeps growing, so once past 5 seconds this runs on every frame.
        if (curTime > checkFrequency)
        {
            CheckAdd();
        }

    }

    void CheckAdd()
    {
        ShowAdButton();
    }

    /// <summary>
    /// 显示广告按钮。
    /// </summary>
    public void ShowAdButton()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭广告按钮。
    /// </summary>
    public void CloseAdButton()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 按钮点击时，显示广告窗口。
    /// </summary>
    public void ShowAdForm()
    {
        UIVedioAdForm.ShowForm();
    }
}
