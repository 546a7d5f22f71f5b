/*
 * Hosts mini-game prefabs. Awake stores the singleton that every static method uses, and Start
 * loads the LuckyCards prefab from Resources as a child. It also owns the shared mask that
 * mini-games show and hide.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MiniGameManeger : MonoBehaviour {

    public static MiniGameManeger instance;
    public GameObject miniGameMask;
    UnityAction onMiniGameStart;
    UnityAction onMiniGameEnd;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
        LoadComMiniGame("LuckyCards");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void StartMiniGame(UnityAction startAct)
    {
        startAct();
    }

    public void MiniGameEnd(UnityAction endAct)
    {
        endAct();
    }

    public static T LoadLevelMiniGame<T>(SceneEnum.SceneIndex sceneIndex)
    {
        // For a scene index named X, the path is 00Level/X/prefabs/XMiniGame, with the enum's name
        // used in both places.
        string path = "00Level/"+sceneIndex+"/prefabs/"+sceneIndex+"MiniGame";
        GameObject gameObject = GameObject.Instantiate(Resources.Load<GameObject>(path));
        // Passing false keeps the prefab's local position, rotation and scale under the new
        // parent.
        gameObject.transform.SetParent(instance.transform, false);
        return gameObject.GetComponent<T>();
    }

    public static void LoadComMiniGame(string gameName)
    {
        string path = "10MiniGame/" + gameName + "/" + gameName;
        GameObject gameObject = GameObject.Instantiate(Resources.Load<GameObject>(path));
        gameObject.transform.SetParent(instance.transform, false);
    }

    public static void ShowMask(float alpha = 0.8f)
    {
        instance.miniGameMask.SetActive(true);
        instance.miniGameMask.GetComponent<Image>().SetAlpha(alpha);
    }

    public static void CloseMask()
    {
        instance.miniGameMask.SetActive(false);
    }
    
}
