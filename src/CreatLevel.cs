/*
 * On Awake, registers itself as the shared instance and builds the scene: the level GameManager
 * asks for, then the in-game UI root and animation root.
 */
using UnityEngine;

public class CreatLevel : MonoBehaviour {
	public static CreatLevel instance;
	public SceneEnum.SceneIndex curScene = SceneEnum.SceneIndex.Level01;
	void Awake () {
		instance = this;
		CreatALevel();
	}

	void Start () {
		
	}
	void Update () {
	}

	void CreatALevel() {
		curScene = GameManager.instance.needLoadLevel;

		LoadPrefab.LoadLevel(curScene);
		LoadPrefab.LoadUI("InGameUIRoot",null);
		LoadPrefab.LoadAnmRoot();
	}
}
