using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

/// <summary>
/// Adds press feedback and optional events to a Button. Pointer down shrinks it to 0.95, entering
/// grows it to 1.02, and click, up and exit reset it to full size. isDown marks a press that is
/// still live. Click, exit and the long-press timer each fire their event only while it is set, and
/// each one clears it, so one press yields at most one of those events. Each event is gated by its
/// own flag; isOnLongDownEvent only controls whether the timer is scheduled.
/// </summary>
public class UIMyButtonScale : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler, IPointerEnterHandler
{
    private Button button;

    /// <summary>
    /// 长按事件
    /// </summary>
    public event Action OnLongDown;
    public event Action OnClick;
    public event Action OnClickExit;
    public event Action OnPressDown;
    public bool isOnPointerClickEvent = true;
    public bool isOnPointerDownEvent = false;
    public bool isOnPointerExitEvent = false;
    public bool isOnPointerUpEvent = false;
    public bool isOnPointerEnterEvent = false;
    public bool isOnLongDownEvent = false;
    bool isDown = false;

    // Use this for initialization
    void Start()
    {
        // A Button is required on this same GameObject, because every pointer handler scales it.
        button = this.gameObject.GetComponent<Button>();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDown)
        {
            if (isOnPointerClickEvent && OnClick != null)
                OnClick();
        }
        isDown = false;

        button.transform.localScale = Vector3.one;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        button.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
        if (isDown)
        {
            if (isOnPointerDownEvent && OnPressDown != null)
                OnPressDown();
        }

        if (isOnLongDownEvent)
        {
            // Invoked by method name, so renaming LongDownEvent breaks the long press. An earlier
            // press's call is dropped, so each press times its own second.
            CancelInvoke("LongDownEvent");
            Invoke("LongDownEvent", 1f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isDown)
        {
            if (isOnPointerExitEvent && OnClickExit != null)
                OnClickExit();
        }
        isDown = false;
        button.transform.localScale = Vector3.one;

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        button.transform.localScale = Vector3.one;

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Entering clears any pending press, so a pointer that comes back over the button
        // mid-press gets no click.
        isDown = false;
        button.transform.localScale = new Vector3(1.02f, 1.02f, 1f);

    }

    private void LongDownEvent()
    {

        // If the press was released or cancelled within the second, nothing fires. Clearing isDown
        // here stops the following click from also firing OnClick.
        if (isDown)
        {
            if (OnLongDown != null)
                OnLongDown();
            isDown = false;
        }

    }
}
