/*
 * Forwards clicks on the Button on the same object to btnAction, passing arge1Float and
 * arge2Float. Awake caches the button so that Start can subscribe to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AComButton : MonoBehaviour
{
    Button btn;
    public UnityAction<float,float> btnAction;
    public float defArge1Float;
    public float defArge2Float;
    [HideInInspector]
    public float arge1Float;
    [HideInInspector]
    public float arge2Float;
    void Awake()
    {
        btn = GetComponent<Button>();
    }

    void Start()
    {
        btn.onClick.AddListener(DoButtonAct);
    }

    void Update()
    {

    }

    void DoButtonAct()
    {
        if (btnAction == null)
        {
            return;
        }

        btnAction(arge1Float,arge2Float);
    }

}
