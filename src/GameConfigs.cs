/*
 * Lazily created singleton: the first read of Instance constructs it and calls Init exactly once.
 */
using UnityEngine;

/// <summary>
/// 游戏所有的引导配置
/// </summary>
public class GameConfigs {

    static GameConfigs _instance;
    public static GameConfigs Instance {
        get {
            if (_instance == null) {
                _instance = new GameConfigs();
                _instance.Init();
            }
            return _instance;
        }
    }

    private void Init() {

    }
}
