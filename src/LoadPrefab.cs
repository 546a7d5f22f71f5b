/*
 * Instantiates prefabs from Resources using paths built from a folder prefix and a name; UI and
 * effect prefabs sit in a subfolder named after themselves. Each instance is renamed to the given
 * name and optionally parented. Effects without a parent go under the LevelUIAnms canvas, which is
 * created from uiAnmRootPath when missing.
 */
using UnityEngine;

public class LoadPrefab {

    public const string uiAnmRootPath = "02Anms/UIWinAnm";

    public static void LoadLevel(SceneEnum.SceneIndex sceneIndex) {
        // For Level03 the path is 00Level/Level03/prefabs/Level03.
        string path = "00Level/" + sceneIndex.ToString() + "/prefabs/" + sceneIndex.ToString();
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject.Instantiate(prefab);
    }

    /// <summary>
    /// 加载UIGameObject
    /// </summary>
    public static GameObject LoadUI(string gname, Transform parent) {
        string path = "01UI/UI/" + gname + "/" + gname;
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject go = GameObject.Instantiate(prefab);
        // Setting the name drops the (Clone) suffix that Instantiate adds, so the object can be
        // found by its plain name.
        go.name = gname;
        if (parent) {
            go.transform.SetParent(parent);
        }
        return go;
    }

    /// <summary>
    /// 加载UI,并取得UI上Component
    /// </summary>
    public static T LoadUI<T>(string gname, Transform parent) {
        string path = "01UI/UI/" + gname + "/" + gname;
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject go = GameObject.Instantiate(prefab);
        go.name = gname;
        if (parent) {
            go.transform.SetParent(parent);
        }
        return go.GetComponent<T>();
    }

    /// <summary>
    /// 加载特效 ,如果有parent放入parent,,如果没有放在单独画布
    /// </summary>
    public static void LoadAnm(string gname, Transform parent) {
        string path = "02Anms/" + gname + "/" + gname;
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject go = GameObject.Instantiate(prefab);
        go.name = gname;
        if (parent) {
            go.transform.SetParent(parent);
        } else {
            if (LevelUIAnms.instance == null) {
                // The next line relies on this instantiation setting LevelUIAnms.instance.
                GameObject.Instantiate(Resources.Load(uiAnmRootPath) as GameObject);
            }
            go.transform.SetParent(LevelUIAnms.instance.transform);
        }
    }

    public static void LoadAnmRoot() {
        GameObject.Instantiate(Resources.Load(uiAnmRootPath) as GameObject);
    }


    public static void LoadMiniGame(string name) {
    }
}
