/*
 * Declares one single-method interface per stage of the game flow: spins, rounds, win animations,
 * free spins, elimination, special, jackpot and bonus games, and fetching the spin result. Each
 * method takes no arguments and returns nothing. A class therefore opts into a stage by
 * implementing just that interface, and keeps any data it needs in its own fields. Most stages
 * come as start and end pairs.
 */
using UnityEngine;

namespace NLevelCTL
{
    //SPIN结束
    public interface IASpinEnd
    {
        void ASpinEnd();//处理某物在SPIN结束后操作
    }
    //SPIN开始
    public interface IASpinStart
    {
        void ASpinStart();//处理某物在SPIN开始后操作
    }  
    //开始绘制SPIN结果信息
    public interface ISetSpinResult
    {
        void SetSpinResult();//开始绘制SPIN开奖后图标信息动画面
    }
    //开始动画自检
    public interface ICheckSpinResult
    {
        void CheckSpinResult();//开始检查SPIN开奖后成像信息
    }
    //轮次开始
    public interface IARoundStart
    {
        void ARoundStart();
    }
    //轮次结束
    public interface IARoundEnd
    {
        void ARoundEnd();
    }
    //SPIN动画播放结束
    public interface IOnSpinAnmPlayEnd
    {
        void OnSpinAnmPlayEnd();//SPIN动画播放结束
    }
    //开始播放SPIN动画
    public interface IStartPlaySpinAnm
    {
        void StartPlaySpinAnm();//开始播放SPIN动画
    } 
    //SPIN中奖动画播放结束
    public interface IOnSpinWinAnmPlayEnd
    {
        void OnSpinWinAnmPlayEnd();//SPIN中奖动画播放结束
    }
    //播放SPIN中奖动画
    public interface IPlaySpinWinAnm
    {
        void PlaySpinWinAnm();//SPIN中奖动画播放
    }  
    //循环中奖动画结束
    public interface IOnRoundWinAnmPlayEnd
    {
        void OnRoundWinAnmPlayEnd();//循环中奖动画播放结束
    }
    //播放循环中奖动画
    public interface IPlayRoundWinAnm
    {
        void PlayRoundWinAnm();//循环中奖动画播放
    }
    //None开始
    public interface INone
    {
        /// <summary>
        /// The name alone marks the stage; no state is passed in.
        /// </summary>
        void None();
    }
    //第一次开始FREE_SPIN 
    public interface IFristFreeSpin
    {
        /// <summary>
        /// This is separate from IStartFreeSpin, so a class can react to the first free spin alone;
        /// implementers must match its spelling exactly.
        /// </summary>
        void FristFreeSpin();
    }
    //第一次开始FREE_SPIN，且包括一个特殊游戏
    public interface IFristFreeSpinSpecail
    {
        void FristFreeSpinSpecail();
    }
    //开始FREE_SPIN
    public interface IStartFreeSpin
    {
        void StartFreeSpin();
    }
    //FREE_SPIN结束
    public interface IOnFreeSpinEnd
    {
        void OnFreeSpinEnd();
    }
    //开始消除GAME
    public interface IStartComb
    {
        void StartComb();
    }
    //结束GAME
    public interface IOnCombEnd
    {
        void OnCombEnd();
    }
    //开始SPECAILL_GAME///////////
    public interface IStartSepcailGame
    {
        void StartSepcailGame();
    }
    //结束SPECAILL_GAME
    public interface IOnSpecaillGameEnd
    {
        void OnSpecaillGameEnd();
    }
    //开始JACKPOT_GAME//////////////
    public interface IStartJackpotGame
    {
        void StartJackpotGame();
    }
    //结束JACKPOT_GAME
    public interface IJackpotGameEnd
    {
        void JackpotGameEnd();
    }
    //开始BONUS_GAME////////////////
    public interface IStartBonusGame
    {
        void StartBonusGame();
    }
    //结束BONUS_GAME
    public interface IBonusGameEnd
    {
        void BonusGameEnd();
    }
    //开始GET_SPIN_RESULT
    public interface IGetSpinResult
    {
        /// <summary>
        /// This returns nothing, so the implementer has to keep whatever result it fetches.
        /// </summary>
        void GetSpinResult();
    }
}
