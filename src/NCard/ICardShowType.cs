/*
 * Declares one parameterless hook for applying a card's display type.
 */
using UnityEngine;

namespace NCard
{
    //卡牌显示类型
    public interface  ICardShowType  {
        void CardShowType();
    }
}
