/*
 * Declares hooks to initialize, reset, start and end a mini game.
 */
using UnityEngine;

namespace NMiniGame{
    //特殊小游戏初始化
    public interface  IMiniGame  {
	    void InitGame();
	    void ResetGame();
	    void StartPlayGame();
	    void GameOver();
    }
}
