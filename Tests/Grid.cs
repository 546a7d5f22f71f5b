// Rule-test helper: a reel grid built in the test process with the engine stand-in's object model:
// Cards with one ACard per group and row (group 0 and row 0 off the board), CardData with one
// ACardProb child per symbol, and DataSaver_WinLinesOrder with the pay lines.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Type = ACardProb.CardType;

namespace Tests
{
    public sealed class Grid : IDisposable
    {
        public const Type A = Type.Type01, B = Type.Type02, C = Type.Type03, W = Type.Wild, F = Type.FreeSpin, X = Type.Bonus, J = Type.Jackpot;
        public static readonly float[] AValues = { 0, 0, 0, 5, 10, 20 };
        public static readonly float[] BValues = { 0, 0, 0, 2, 4, 8 };
        public static readonly float[] FreeSpins = { 0, 0, 0, 8, 10, 15 };
        static bool tablesLoaded;

        readonly GameObject root;

        /// <summary>Five reels of three rows; each line lists the row it reads in groups 1..5.</summary>
        public Grid(params int[][] lines)
        {
            LoadTables();
            root = new GameObject("Grid");
            root.SetActive(false);

            var data = Child("CardData");
            Prob(data, A, AValues, false);
            Prob(data, B, BValues, false);
            Prob(data, C, BValues, false);
            Prob(data, W, new float[6], true);
            Prob(data, F, FreeSpins, true);
            Prob(data, X, new float[6], true);
            Prob(data, J, new float[6], true);
            data.AddComponent<CardData>();

            var cardsGo = Child("Cards");
            var cards = cardsGo.AddComponent<Cards>();
            cards.maxGroup = ACard.CardGroup.Group05;
            cards.maxRow = ACard.CardRow.Row03;
            var mask = new GameObject("Mask");
            mask.transform.SetParent(cardsGo.transform);
            cards.cardsMask = mask.AddComponent<SpriteRenderer>();
            for (int g = 0; g <= 5; g++)
                for (int r = 0; r <= 3; r++)
                {
                    var go = new GameObject("Card" + g + r);
                    go.transform.SetParent(cardsGo.transform);
                    var card = go.AddComponent<ACard>();
                    card.myGroup = (ACard.CardGroup)g;
                    card.myRow = (ACard.CardRow)r;
                    card.isInGame = g > 0 && r > 0;
                    card.cardSpiRender = go.AddComponent<SpriteRenderer>();
                    card.cardType = C;
                }

            var saver = Child("Lines").AddComponent<DataSaver_WinLinesOrder>();
            foreach (var line in lines)
            {
                var order = new OneLineList();
                order.alineList.Add(0);
                order.alineList.AddRange(line);
                while (order.alineList.Count < 8) order.alineList.Add(1);
                saver.lineOrders.Add(order);
            }

            root.SetActive(true);
            Loop.RunFrame();
        }

        GameObject Child(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(root.transform);
            return go;
        }

        static void Prob(GameObject data, Type type, float[] values, bool special)
        {
            var go = new GameObject(type.ToString());
            go.transform.SetParent(data.transform);
            var prob = go.AddComponent<ACardProb>();
            prob.cardType = type;
            prob.cardValues = values;
            prob.isSpecailCard = special;
        }

        /// <summary>The grid's own tables (bet, grade, VIP) read as the game reads them.</summary>
        static void LoadTables()
        {
            if (tablesLoaded) return;
            tablesLoaded = true;
            Application.data = Path.Combine(Device.Root, "Assets");
            Drain(GameData.gameData.LoadBetInfo());
            Drain(GameData.gameData.LoadLevelInfo());
        }

        static void Drain(IEnumerator routine)
        {
            while (routine.MoveNext()) { }
        }

        public Type this[int group, int row]
        {
            get { return Cards.GetCardType(group, row); }
            set { Cards.GetCard(group, row).cardType = value; }
        }

        /// <summary>Sets rows 1..3 of groups 1..5 from three strings of symbol letters (A B C W F X J).</summary>
        public void Rows(string row1, string row2, string row3)
        {
            var rows = new[] { row1, row2, row3 };
            for (int r = 0; r < 3; r++)
                for (int g = 0; g < 5; g++)
                    this[g + 1, r + 1] = Symbol(rows[r][g]);
        }

        static Type Symbol(char c) => c switch { 'A' => A, 'B' => B, 'W' => W, 'F' => F, 'X' => X, 'J' => J, _ => C };

        /// <summary>The game's own reading of the grid: CheckResult, then CountWinCredits.</summary>
        public SpinResult Read()
        {
            var result = new SpinResult();
            result.CheckResult();
            result.CountWinCredits();
            return result;
        }

        public void Dispose() => Loop.DestroyNow(root);
    }
}
