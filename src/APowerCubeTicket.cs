/*
 * Holds one six-ball ticket and scores it against the day's winning ticket from PowerCubeData.
 * CheckWin collects the matching positions with GetWinIds and turns them into a win level with
 * CheckWinLv. That level is then used as an index into the credit table.
 */
using System.Collections.Generic;


public class APowerCubeTicket
{

    public int ticketUid;
    public int ticketBuyTime;
    public int[] balls = new int[6] { 0, 0, 0, 0, 0, 0 };

    public int winLevel = 0;
    public float winCredits = 0;

    /// <summary>
    /// Indexed by the int value of a WinModeLv. 777777777/10 is integer division, giving 77777777
    /// before it is stored as a float.
    /// </summary>
    private float[] winCreditPool = new float[10] { 3777, 7777777777, 777777777, 777777777/10, 7777777, 3777777, 777777, 777777, 277777, 177777};

    /// <summary>
    /// False as soon as any of the six balls is still 0.
    /// </summary>
    public bool IsRight
    {
        get
        {
            bool result = true;
            for (int i = 0; i < 6; i++ )
            {
                if (balls[i] == 0)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
    }

    public bool isWin
    {
        get
        {
            return winCredits > 0;
        }
    }
    public List<int> winIds = new List<int>();

    /// <summary>
    /// Overwrites winIds on every call, and the credit is returned rather than stored.
    /// </summary>
    public float CheckWin()
    {
        float credit = 0;
        winIds = GetWinIds(PowerCubeData.Instance.GetTodayWinningTicket());
        credit = winCreditPool[CheckWinLv(winIds)];
        return credit;
    }

    /// <summary>
    /// Ball 0 is compared only with winning ball 0, while balls 1 to 5 match any of winning balls 1
    /// to 5 in any order, and the break adds each position once. Ticket 4,1,2,3,9,10 against
    /// 4,3,2,1,7,8 gives 0,1,2,3.
    /// </summary>
    public List<int> GetWinIds(APowerCubeTicket winTicket)
    {
        List<int> result = new List<int>();
        if (balls[0] == winTicket.balls[0])
        {
            result.Add(0);
        }

        for(int i = 1; i <= 5; i++)
        {
            for (int j = 1; j <= 5; j++ )
            {
                if (balls[i] == winTicket.balls[j])
                {
                    result.Add(i);
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// With ball 0 matched, one to six matches each map to a level; without it, only three to five
    /// matches score, and anything else is Lv_Null. Ids 0,1,2,3 give Lv_5.
    /// </summary>
    private int CheckWinLv( List<int> winIds)
    {
        if (winIds.Contains(0))
        {
            if (winIds.Count == 1)
            {
                return (int)PowerCubeData.WinModeLv.Lv_9;
            }
            else if (winIds.Count == 2)
            {
                return (int)PowerCubeData.WinModeLv.Lv_8;
            }
            else if(winIds.Count == 3)
            {
                return (int)PowerCubeData.WinModeLv.Lv_7;
            } 
            else if (winIds.Count == 4)
            {
                return (int)PowerCubeData.WinModeLv.Lv_5;
            } 
            else if (winIds.Count == 5)
            {
                return (int)PowerCubeData.WinModeLv.Lv_3;
            }
            else if (winIds.Count == 6)
            {
                 return (int)PowerCubeData.WinModeLv.Lv_1;
            }
        }
        else
        {
            if (winIds.Count == 3)
            {
                return (int)PowerCubeData.WinModeLv.Lv_6;
            }
            else if (winIds.Count == 4)
            {
                return (int)PowerCubeData.WinModeLv.Lv_4;
            }
            else if (winIds.Count == 5)
            {
                return (int)PowerCubeData.WinModeLv.Lv_2;
            }
        }
        return (int)PowerCubeData.WinModeLv.Lv_Null;
    }

    /// <summary>
    /// Copies buy time and balls only, and the target's balls array must be at least as long as
    /// this one.
    /// </summary>
    public void CopyTo( APowerCubeTicket ticket )
    {
        ticket.ticketBuyTime = this.ticketBuyTime;
        for( int i = 0; i < balls.Length; i++ )
        {
            ticket.balls[i]=this.balls[i];
        }
    }
}
