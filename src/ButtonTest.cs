using UnityEngine;
using UnityEngine.UI;

public class ButtonTest:MonoBehaviour {

    public Button btn10;
    public Button btn1;
    public Button reset;
    public Text speed;

	// Use this for initialization
	void Start () {
        // Raises the global time scale by ten, which also speeds up scaled-time tweens and
        // InvokeRepeating timers.
        btn10.onClick.AddListener(() =>
        {
            Time.timeScale += 10;
            // Shows two decimals, e.g. 3 appears as "3.00".
            speed.text = Time.timeScale.ToString("n2");
        });

        reset.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            speed.text = Time.timeScale.ToString("n2");
        });

        btn1.onClick.AddListener(() =>
        {
            Time.timeScale += 1;
            speed.text = Time.timeScale.ToString("n2");
        });
	}

	// Update is called once per frame
	void Update () {
	
	}

    private void ButtonClick()
    {

    }
}
