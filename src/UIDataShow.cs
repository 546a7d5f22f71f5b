using UnityEngine;

public class UIDataShow : MonoBehaviour {

    /// <summary>
    /// Lists the kinds of values this component could show. Nothing uses it yet.
    /// </summary>
    public enum UIType
    {
        TotalCredits,
        CurLevel,
        CurExp
    }
	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {

    }
}
