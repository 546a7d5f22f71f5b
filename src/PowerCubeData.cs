using System;

/// <summary>
/// The power cube draw: one winning ticket for the whole day.
/// </summary>
public class PowerCubeData
{
    /// <summary>
    /// Win levels as APowerCubeTicket indexes its prize pool; Lv_1 is the top prize.
    /// </summary>
    public enum WinModeLv
    {
        Lv_Null = 0,
        Lv_1 = 1,
        Lv_2 = 2,
        Lv_3 = 3,
        Lv_4 = 4,
        Lv_5 = 5,
        Lv_6 = 6,
        Lv_7 = 7,
        Lv_8 = 8,
        Lv_9 = 9,
    }

    public const int maxCubeBall = 20;//立方球号码 1..20
    public const int maxBall = 50;//普通球号码 1..50

    private static PowerCubeData _instance;
    public static PowerCubeData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PowerCubeData();
            }
            return _instance;
        }
    }

    private DateTime ticketDay;
    private APowerCubeTicket todayTicket;

    /// <summary>
    /// Drawn from the date, so every call on the same day gives the same balls: ball 0 is the cube
    /// ball, balls 1-5 are five different numbers.
    /// </summary>
    public APowerCubeTicket GetTodayWinningTicket()
    {
        DateTime today = DateTime.Today;
        if (todayTicket == null || ticketDay != today)
        {
            ticketDay = today;
            Random random = new Random(today.Year * 10000 + today.Month * 100 + today.Day);
            todayTicket = new APowerCubeTicket();
            todayTicket.balls[0] = random.Next(1, maxCubeBall + 1);
            for (int i = 1; i <= 5; i++)
            {
                int ball;
                do
                {
                    ball = random.Next(1, maxBall + 1);
                } while (Array.IndexOf(todayTicket.balls, ball, 1, i - 1) >= 0);
                todayTicket.balls[i] = ball;
            }
        }
        return todayTicket;
    }
}
