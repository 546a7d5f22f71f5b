using UnityEngine;

namespace NCard
{
    //卡牌移动动画处理
    public interface  ICardMoveAnm  {
        //卡牌开始移动
        void CardStartMove();
        //卡牌停止移动
        void CardStopMove();
        //移动动画结束
        void OnMoveAnmEnd();
    }
}
