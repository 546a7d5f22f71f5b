using UnityEngine;

namespace NProbty
{
    //玩家必赢几率控制接口
    public interface  IWinProbtyCTL  {
        //加大玩家所赢几率
        void AddWinProbty();
        //减少玩家赢的几率
        void SubWinProbty();
    }

    //设置必赢几率
    public interface  ISetWinProbty  {

        ///<summary>
        ///设置大奖
        ///</summary>
        void SetHighWinProbty();
        /// <summary>
        /// 设置中小奖
        /// </summary>
        void SetLowWinProbty();
    }
}
