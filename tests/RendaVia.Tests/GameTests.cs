using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jalvirix;
using Jalvirix.Master;
using Xunit;

namespace RendaVia.Tests
{
    /// <summary>
    /// A whole game as a player plays it: the menu's new game, the opening, scenario and faction, my turn, the
    /// enemy turn, defeat and victory; then the rules these rest on. Each test starts the game, waits for the
    /// title menu and runs a script of steps, each step waiting the frames it yields. Frames of the map turns
    /// are slow under the stand-ins, so a click takes the fewest frames the game's input reads it in.
    /// </summary>
    [Collection("game")]
    public class GameTests
    {
        // ---------------- driving ----------------

        static void Play(Func<IEnumerable<int>> script)
        {
            IEnumerator<int> steps = null;
            int next = 0;
            bool done = false;
            Game.Run(frame =>
            {
                if (steps == null)
                {
                    if (CL8MC.GetCurMMode() != MAINMODE.SELECT || Game.Find<CL7SaveAndLoad>().FuncNumber != 1) return frame < 3000;
                    // The script's code up to its first yield runs inside this frame, on the game
                    // thread.
                    steps = script().GetEnumerator();
                }
                if (frame < next) return true;
                if (!steps.MoveNext())
                {
                    done = true;
                    return false;
                }
                // A yielded n means the next step runs n frames later; yielding 1 runs it on the
                // very next frame.
                next = frame + steps.Current;
                return true;
            });
            // done is set only when the script runs out, so a menu that never shows within 3000
            // frames, or a game that ends by itself first, fails here.
            Assert.True(done, "the title menu did not show");
        }

        static IEnumerable<int> Until(Func<bool> reached, int frames = 400)
        {
            // This polls at most frames times, one frame apart; reached is asked once more after
            // the loop, so a state reached on the last frame still passes.
            for (int i = 0; i < frames && !reached(); i++) yield return 1;
            Assert.True(reached(), "timed out in " + Mode());
        }

        static string Mode() => CL8MC.GetCurMMode() + "," + CL8MC.GetCurSMode();

        /// <summary>
        /// A click as the game's input reads it: over the point on one poll, pressed on the next, released on the
        /// one after; the game acts on it within the two frames after that.
        /// </summary>
        static IEnumerable<int> Click(Point p, bool right = false)
        {
            Game.MoveTo(p.X, p.Y);
            yield return 1;
            Game.Button("OnMouseDown", p.X, p.Y, right);
            yield return 1;
            Game.Button("OnMouseUp", p.X, p.Y, right);
            yield return 3;
        }

        static IEnumerable<int> Click(int x, int y, bool right = false) => Click(new Point(x, y), right);

        /// <summary>Pressed over one point, held over another on the next poll, released there on the one after.</summary>
        static IEnumerable<int> Drag(Point from, Point to)
        {
            Game.MoveTo(from.X, from.Y);
            // Unlike Click, the press comes with the move in one frame; the game sees the hold
            // over to on the next poll.
            Game.Button("OnMouseDown", from.X, from.Y, false);
            yield return 1;
            Game.MoveTo(to.X, to.Y);
            yield return 1;
            Game.Button("OnMouseUp", to.X, to.Y, false);
            yield return 3;
        }

        // ---------------- places on the screen ----------------

        static readonly Point Load = new Point(930, 44), Slot1 = new Point(850, 44);
        /// <summary>
        /// Easy sits where Load does, each being the first item of its menu, and Normal is the item
        /// 20 pixels below.
        /// </summary>
        static readonly Point Easy = new Point(930, 44), Normal = new Point(930, 64);
        static readonly Point Start = new Point(135, 322), Again = new Point(280, 322);
        static readonly Point Option = new Point(950, 606), Custom = new Point(935, 574), TurnEnd = new Point(930, 640);
        static readonly Point Anywhere = new Point(500, 300);

        /// <summary>
        /// Rows are 26 pixels apart and aimed at their middle: scenario 1 is at y 43.
        /// </summary>
        static Point Scenario(int s) => new Point(890, 5 + 26 * s + 12);
        /// <summary>
        /// There are twelve cards to a column: k 0..11 at x 912, y 22, 69, …; from 12 on, the
        /// second column is at x 960, and subtracting 47 * 12 = 564 restarts y, so card 12 is at y
        /// 22.
        /// </summary>
        static Point Card(int k) => k < 12 ? new Point(890 + 22, 47 * k + 22) : new Point(938 + 22, 47 * k - 564 + 22);
        /// <summary>
        /// Twelve rows of 34 pixels make a column 250 wide: row 13 is at (510, 166).
        /// </summary>
        static Point CustomRow(int k) => new Point(160 + 250 * (k / 12) + 100, 116 + 34 * (k % 12) + 16);
        /// <summary>
        /// This reads the map scroll at the time of the call, so Show must come before it. Slots of
        /// a point lie 32 pixels apart, and +14 aims inside one.
        /// </summary>
        static Point Slot(int p, int b) => new Point(GAMEDATA.P_Data[p].X + GV.GD.MoveData.X - ConstParam.POINT_HOSEI + 32 * b + 14,
            GAMEDATA.P_Data[p].Y + GV.GD.MoveData.Y - ConstParam.POINT_HOSEI + 14);

        /// <summary>Scrolls the map so that point p is in view, as a right-drag does.</summary>
        static void Show(int p)
        {
            // The scroll is never positive: a point at X 1000 gives -600 and shows at x 400, while
            // one left of 400 leaves the map unscrolled.
            GV.GD.MoveData.X = Math.Min(0, 400 - GAMEDATA.P_Data[p].X);
            GV.GD.MoveData.Y = Math.Min(0, 350 - GAMEDATA.P_Data[p].Y);
        }

        // ---------------- game states ----------------

        const int Me = 0;               // ブラメン騎士団: points 0, 1, 6 in scenario 1
        static SeiryokuData Mine => GAMEDATA.S_Data[Me];
        static bool Empty(int p, int b) => GAMEDATA.P_Data[p].Card[b].Type == ConstParam.UNIT_NO;

        /// <summary>ロード, the first slot (Dt1: No Data), 易しい.</summary>
        static IEnumerable<int> NewGame()
        {
            foreach (var w in Click(Load)) yield return w;
            foreach (var w in Click(Slot1)) yield return w;
            foreach (var w in Click(Easy)) yield return w;
        }

        /// <summary>A new game from the menu, and the last step of its opening (Opening_FadeOut_3): the scenario screen.</summary>
        static IEnumerable<int> ToScenarioScreen()
        {
            foreach (var w in NewGame()) yield return w;
            Assert.Equal(MAINMODE.OP_ED_EVENT, CL8MC.GetCurMMode());
            // Sets the opening to what its last fade leaves and asks for GAMESTART, instead of the
            // twenty or so clicks the opening takes.
            var opening = Game.Find<OpeningEndingController>();
            opening.FadeOutAlpha = 255;
            opening.FuncNumber = 0;
            CL8MC.SetNextMode(MAINMODE.GAMESTART, 0);
            foreach (var w in Until(() => CL8G.ScenarioNum == 0)) yield return w;
        }

        /// <summary>On the scenario screen, a click on a point of faction f picks it.</summary>
        static IEnumerable<int> Pick(int f)
        {
            int p = GAMEDATA.S_Data[f].PointNum[0];
            Show(p);
            foreach (var w in Click(Slot(p, 0))) yield return w;
            // Picking leads to sub mode 1, where the pick waits for ゲーム開始 or 勢力を選び直す.
            Assert.Equal("GAMESTART,1", Mode());
            Assert.Equal(f, CL8G.PlayerSyozoku);
        }

        /// <summary>A new game of scenario 1 as ブラメン騎士団: ゲーム開始, the start message, the first turn.</summary>
        static IEnumerable<int> MyTurn()
        {
            foreach (var w in ToScenarioScreen()) yield return w;
            foreach (var w in Pick(Me)) yield return w;
            foreach (var w in Click(Start)) yield return w;
            foreach (var w in Until(() => Mode() == "MAIN_MY,0")) yield return w;
        }

        /// <summary>A unit of card k on point p as a deployment of an earlier turn leaves it at the start of this one.</summary>
        static CardInfo Unit(int f, int k, int p, int b)
        {
            // The card is levelled and counted as placed with Time 0, as after a deployment; the
            // unit gets full morale and may still act this turn. The point's owner is left as it
            // is.
            CardInfo card = GAMEDATA.S_Data[f].C_Data[k];
            card.LevelSet(1, true, true, f == CL8G.PlayerSyozoku);
            CardInfo unit = GAMEDATA.P_Data[p].Card[b];
            unit.SetData(card, true, f);
            unit.Seni = unit.Seni_Max;
            unit.IsTurnEnd = false;
            card.CurNumUnitSetted++;
            card.Time = 0;
            return unit;
        }

        /// <summary>Point p changes hands as a capture does it.</summary>
        static void Take(int f, int p)
        {
            // The old owner is found through Syozoku, so it is read before being overwritten; a
            // point taken by its own owner only moves to the end of its list.
            GAMEDATA.S_Data[GAMEDATA.P_Data[p].Syozoku].PointNum.Remove(p);
            GAMEDATA.S_Data[f].PointNum.Add(p);
            GAMEDATA.P_Data[p].Syozoku = f;
        }

        /// <summary>
        /// Columns 2..5 of a POINT row are the neighbours, with -1 where there is none, so a point
        /// has at most four.
        /// </summary>
        static IEnumerable<int> Links(int p) => Enumerable.Range(0, 4).Select(k => MD.GetInt(DDT.POINT, p, 2 + k)).Where(q => q != -1);

        /// <summary>ターンエンド, the enemy turn to its result window, and the click that closes it.</summary>
        static IEnumerable<int> EndTurn()
        {
            foreach (var w in Click(TurnEnd)) yield return w;
            Assert.Equal(MAINMODE.MAIN_ENEMY, CL8MC.GetCurMMode());
            foreach (var w in Until(() => CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11)) yield return w;
            foreach (var w in Click(Anywhere)) yield return w;
        }

        // ---------------- the jobs ----------------

        [Fact]
        public void ANewGameFromTheMenuGivesEachCardItsTypeAndSlotAndClearsThePreviousGame()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                // what an earlier game of this run leaves
                GAMEDATA.Turn = 12;
                GAMEDATA.P_Data[0].Syozoku = 3;
                GAMEDATA.P_Data[0].Card[0].SetData(5);
                GAMEDATA.S_Data[3].PointNum.Add(0);
                GAMEDATA.S_Data[3].C_Data[4].Time = 100;

                foreach (var w in Click(Load)) yield return w;
                Assert.Equal("SELECT," + (int)DSELECT.LOAD, Mode());
                Assert.Equal("Dt1: No Data", SaveLoad.GetSaveDataList()[0]);
                foreach (var w in Click(Slot1)) yield return w;
                Assert.Equal("SELECT," + (int)DSELECT.NANIDO, Mode());
                foreach (var w in Click(Normal)) yield return w;
                Assert.Equal("SELECT," + (int)DSELECT.NANIDO, Mode());        // ふつう is locked in this slot
                foreach (var w in Click(Anywhere, true)) yield return w;
                Assert.Equal("SELECT," + (int)DSELECT.LOAD, Mode());          // a right-click goes back
                foreach (var w in Click(Slot1)) yield return w;
                foreach (var w in Click(Easy)) yield return w;

                Assert.Equal("OP_ED_EVENT,0", Mode());                      // the first play opens with the opening
                Assert.Equal(0, CL8G.GameLevel);
                Assert.Equal(0, GAMEDATA.Turn);
                for (int f = 0; f < ConstParam.SEIRYOKUNUM; f++)
                {
                    Assert.Empty(GAMEDATA.S_Data[f].PointNum);
                    for (int k = 0; k < ConstParam.CARD_MAX; k++)
                    {
                        CardInfo c = GAMEDATA.S_Data[f].C_Data[k];
                        // After a new game, card k of every faction has Type k, BaseCardListNum k
                        // and Time 0.
                        Assert.Equal((k, k, 0), (c.Type, c.BaseCardListNum, c.Time));
                    }
                }
                for (int p = 0; p < ConstParam.POINTNUM; p++)
                {
                    PointData d = GAMEDATA.P_Data[p];
                    Assert.True(d.Card.All(c => c.Type == ConstParam.UNIT_NO));
                    Assert.Equal(MD.GetInt(DDT.POINT, p, 6), d.Hatten);
                    Assert.Equal(MD.GetInt(DDT.POINT, p, 9), d.Diffence);
                }
            }
        }

        [Fact]
        public void TheOpeningIsClickedThroughToTheScenarioScreen()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in NewGame()) yield return w;
                int clicks = 0;
                while (CL8MC.GetCurMMode() == MAINMODE.OP_ED_EVENT && clicks < 100)
                {
                    foreach (var w in Click(Anywhere)) yield return w;
                    clicks++;
                }
                foreach (var w in Until(() => CL8MC.GetCurMMode() != MAINMODE.OP_ED_EVENT)) yield return w;
                Assert.Equal("GAMESTART,0", Mode());
                Assert.InRange(clicks, 18, 60);                              // nine pictures, each with its words
                Assert.True(File.Exists(DIRECTORY_DEF.EVENTTEX_PATH + "setumei18.png"));
            }
        }

        [Fact]
        public void AScenarioGivesItsOwnersAndTechAndAFactionIsPickedAndConfirmed()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                void AssertScenario(int s)
                {
                    for (int f = 0; f < ConstParam.SEIRYOKUNUM; f++)
                    {
                        // Each faction has 16 point columns in scenario table s, stored as
                        // strings, with "-1" where unused.
                        var owned = Enumerable.Range(0, 16).Select(b => int.Parse((string)GAMEDATA.DATA[s][f, b])).Where(p => p != -1);
                        // Assert.Equal compares in order, so PointNum must list the points in the
                        // table's order.
                        Assert.Equal(owned, GAMEDATA.S_Data[f].PointNum);
                        Assert.All(owned, p => Assert.Equal(f, GAMEDATA.P_Data[p].Syozoku));
                        // Table 5 holds each faction's starting 技術, one column per scenario.
                        Assert.Equal(float.Parse((string)GAMEDATA.DATA[5][f, s]), GAMEDATA.S_Data[f].Gijyutu);
                    }
                }
                foreach (var w in ToScenarioScreen()) yield return w;
                AssertScenario(0);
                Assert.Equal(ConstParam.DOKURITU_SEIRYOKU, GAMEDATA.P_Data[2].Syozoku);

                foreach (var w in Click(Scenario(1))) yield return w;       // S2 is locked in this slot
                // Ten idle frames show that the locked click changed nothing.
                yield return 10;
                Assert.Equal((0, -1), (CL8G.ScenarioNum, CL8G.NumScenario_Next));

                // 0 is what a clear leaves in ScenarioOK, as the victory test finds.
                SaveLoad.ScenarioOK[SaveLoad.CurSelectedDataNum] = 0;       // as a clear of this slot leaves it
                foreach (var w in Click(Scenario(1))) yield return w;
                foreach (var w in Until(() => CL8G.ScenarioNum == 1)) yield return w;
                AssertScenario(1);

                foreach (var w in Pick(1)) yield return w;
                foreach (var w in Click(Again)) yield return w;              // 勢力を選び直す
                Assert.Equal("GAMESTART,0", Mode());
                foreach (var w in Pick(Me)) yield return w;
                foreach (var w in Click(Start)) yield return w;              // ゲーム開始
                Assert.Equal("MAIN_MY,1", Mode());                         // それではゲームスタートです！
                foreach (var w in Until(() => Mode() == "MAIN_MY,0")) yield return w;
                Assert.Equal(Me, CL8G.E_Data.CurSeiryoku);
            }
        }

        [Fact]
        public void MyTurnHiresDeploysAttacksMovesAndEnds()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in MyTurn()) yield return w;
                Unit(Me, 1, 1, 0);                                            // an archer placed last turn on point 1

                // カスタム: card 0 (歩兵) is made hireable for its 技術, then strengthened for half as much again
                float tech = Mine.Gijyutu;
                int cost = MD.GetInt(DDT.UNIT, 0, 2);
                foreach (var w in Click(Custom)) yield return w;
                Assert.Equal("MAIN_MY,3", Mode());
                foreach (var w in Click(CustomRow(0))) yield return w;
                // Level 1 and Time 100 mean the card can be placed at once.
                Assert.Equal((1, 100), (Mine.C_Data[0].UnitLevel_CardList, Mine.C_Data[0].Time));
                Assert.Equal(tech - cost, Mine.Gijyutu);
                foreach (var w in Click(CustomRow(0))) yield return w;
                Assert.Equal(2, Mine.C_Data[0].UnitLevel_CardList);
                // With a cost of 7, the hire takes 7 and the strengthening (int)(7 * 1.5) = 10, 17
                // in all.
                Assert.Equal(tech - cost - (int)(cost * 1.5f), Mine.Gijyutu);
                foreach (var w in Click(Anywhere, true)) yield return w;
                Assert.Equal("MAIN_MY,0", Mode());

                // the tooltip of the card under the mouse, then the card dragged onto point 0
                Show(0);
                Game.MoveTo(Card(0).X, Card(0).Y);
                // Two frames let the game read the cursor over the card.
                yield return 2;
                Assert.Equal(0, CL8G.CurSelectResult.CursoledCard);
                foreach (var w in Drag(Card(0), Slot(0, 0))) yield return w;
                CardInfo soldier = GAMEDATA.P_Data[0].Card[0];
                Assert.Equal((0, 0, true), (soldier.Type, soldier.BaseCardListNum, soldier.IsTurnEnd));
                // A base HP of 20 at level 2 gives (int)(20 * 0.5 * 3) = 30.
                Assert.Equal((int)(MD.GetInt(DDT.UNIT, 0, 3) * 0.5f * (2 + 1)), soldier.HP);          // of level 2
                // Placing counts the unit and sets the card's time back to 0.
                Assert.Equal((1, 0), (Mine.C_Data[0].CurNumUnitSetted, Mine.C_Data[0].Time));

                // the archer attacks the empty neighbour 2 and takes it, then moves back to point 1
                foreach (var w in Drag(Slot(1, 0), Slot(2, 0))) yield return w;
                Assert.Equal((int)SUBMODE.UNITA_EFFECT, CL8MC.GetCurSMode());
                foreach (var w in Until(() => Mode() == "MAIN_MY,0")) yield return w;
                Assert.Equal(Me, GAMEDATA.P_Data[2].Syozoku);
                Assert.Contains(2, Mine.PointNum);
                // The archer (card 1, Type 1) has left point 1 for point 2.
                Assert.Equal((ConstParam.UNIT_NO, 1), (GAMEDATA.P_Data[1].Card[0].Type, GAMEDATA.P_Data[2].Card[0].Type));
                foreach (var w in Drag(Slot(2, 0), Slot(1, 0))) yield return w;
                Assert.Equal((1, ConstParam.UNIT_NO), (GAMEDATA.P_Data[1].Card[0].Type, GAMEDATA.P_Data[2].Card[0].Type));

                // the cards of an enemy point under the mouse
                int enemy = GAMEDATA.S_Data[1].PointNum[0];
                Show(enemy);
                Game.MoveTo(Slot(enemy, 0).X, Slot(enemy, 0).Y);
                yield return 2;
                Assert.Equal(1, CL8G.EnemyCardDraw);

                // オプション opens the system menu; a right-click returns
                foreach (var w in Click(Option)) yield return w;
                Assert.Equal("SELECT," + (int)DSELECT.INIT, Mode());
                foreach (var w in Click(Anywhere, true)) yield return w;
                Assert.Equal("MAIN_MY,0", Mode());

                foreach (var w in Click(TurnEnd)) yield return w;
                Assert.Equal(MAINMODE.MAIN_ENEMY, CL8MC.GetCurMMode());
            }
        }

        [Fact]
        public void TheEnemyAiPlacesMovesAndAttacksInItsTurn()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in MyTurn()) yield return w;
                // faction 1 (points 4, 5, 11) also holds 3 and 10, so that 4 lies inside its land; it has one
                // ready card and no 技術 to ready more, a unit on 4 and one on 11, next to the empty 17
                const int f = 1;
                Take(f, 3);
                Take(f, 10);
                // Afterwards only card 0 is ready, and with 技術 0 no other can be readied.
                foreach (var c in GAMEDATA.S_Data[f].C_Data) c.Time = 0;
                GAMEDATA.S_Data[f].C_Data[0].LevelSet(1, true, true, false);
                GAMEDATA.S_Data[f].C_Data[0].Time = 100;
                GAMEDATA.S_Data[f].Gijyutu = 0;
                Unit(f, 1, 4, 0);
                Unit(f, 4, 11, 0);

                var e = CL8G.E_Data;

                // faction 2 (24, 25) with only its diplomat ready borders faction 6 alone, which has more than
                // twice its points: the diplomat goes to a point on that border
                foreach (int p in new[] { 18, 19, 26 }) Take(6, p);
                foreach (var c in GAMEDATA.S_Data[2].C_Data) c.Time = 0;
                GAMEDATA.S_Data[2].C_Data[17].LevelSet(1, true, true, false);
                GAMEDATA.S_Data[2].C_Data[17].Time = 100;
                e.CalcForFirst(2);
                e.Hantei(2);
                e.Think(2);
                Assert.Contains(e.OrderList, o => o.Type == (int)ORDERTYPE.CARDSET_0 && o.TargetCardNum == 17 && (o.ToPoint1 == 24 || o.ToPoint1 == 25));

                e.CalcForFirst(f);
                e.Hantei(f);
                e.Think(f);
                Assert.Contains(e.OrderList, o => o.Type == (int)ORDERTYPE.CARDSET_0 && o.TargetCardNum == 0);
                Assert.Contains(e.OrderList, o => o.Type == (int)ORDERTYPE.ATTACK_2 && o.BasePoint1 == 11 && o.ToPoint1 == 17);
                // Single requires exactly one move order, so this fails if both units move.
                var move = e.OrderList.Single(o => o.Type == (int)ORDERTYPE.UNITMOVE_1);
                Assert.Equal((4, 0), (move.BasePoint1, move.BasePoint2));
                Assert.Contains(move.ToPoint1, Links(4));
                Assert.True(Empty(move.ToPoint1, move.ToPoint2));

                // the turn itself: the player's end, then faction 1 carries its orders out
                foreach (var w in Click(TurnEnd)) yield return w;
                // CurSeiryoku moving on to 2 means faction 1 has finished its orders.
                foreach (var w in Until(() => CL8G.E_Data.CurSeiryoku == f + 1)) yield return w;
                Assert.Equal(1, GAMEDATA.S_Data[f].C_Data[0].CurNumUnitSetted);                  // placed
                Assert.True(Empty(4, 0));                                                        // moved on
                // The card-1 unit (Type 1, BaseCardListNum 1) now stands on a neighbour of 4.
                Assert.Contains(Links(4), q => GAMEDATA.P_Data[q].Card.Any(c => c.Type == 1 && c.BaseCardListNum == 1));
                Assert.Equal(f, GAMEDATA.P_Data[17].Syozoku);                                    // attacked and took
            }
        }

        [Fact]
        public void AfterThirtyTurnsTheGameIsLostAndTheTitleMenuReturns()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in MyTurn()) yield return w;
                // One turn short of the limit, so this turn end reaches it.
                GAMEDATA.Turn = ConstParam.TURN_RIMIT - 1;
                foreach (var w in EndTurn()) yield return w;
                foreach (var w in Until(() => CL8MC.GetCurSMode() == 1)) yield return w;
                Assert.Equal("MAIN_ENEMY,1", Mode());                      // 制限ターン内に…できませんでした
                Assert.Equal(ConstParam.TURN_RIMIT, GAMEDATA.Turn);
                foreach (var w in Until(() => CL8MC.GetCurMMode() == MAINMODE.SELECT)) yield return w;
                Assert.Equal("SELECT," + (int)DSELECT.OPENING, Mode());       // the title's logo, then its menu
                Assert.Equal(-1, CL8G.IsEnding);
                Assert.True(CL8G.E_Data.Timer <= 0.25f, "the your-turn box is left on the title");
            }
        }

        [Fact]
        public void TwentyFivePointsWinTheEndingPlaysAndTheClearIsRecorded()
        {
            string[] files = { "save/0.sav", "save/main.sav" };
            files = files.Select(n => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, n)).ToArray();
            // The files are read before the game writes them and put back in the finally even when
            // the test fails, so they must exist before the test runs.
            string[] kept = files.Select(File.ReadAllText).ToArray();
            try
            {
                Play(Script);
            }
            finally
            {
                for (int i = 0; i < files.Length; i++) File.WriteAllText(files[i], kept[i]);
            }
            IEnumerable<int> Script()
            {
                foreach (var w in MyTurn()) yield return w;
                // Stops at 25, the count CalcGameClear needs, and skips points already held so
                // none is added twice.
                for (int p = 0; p < ConstParam.POINT_INIT_LASTSCENARIO && Mine.PointNum.Count < 25; p++)
                    if (GAMEDATA.P_Data[p].Syozoku != Me) Take(Me, p);
                int play = GAMEDATA.AllGame_NumPlay;

                foreach (var w in EndTurn()) yield return w;
                foreach (var w in Until(() => CL8G.IsEnding == 0 && CL8G.E_Data.Timer >= 1.5f)) yield return w;
                Assert.False(CL8G.E_Data.IsPlayTurnSound, "the message's sound was not played");
                foreach (var w in Click(Anywhere)) yield return w;           // after あなたの勢力は目標数の拠点占拠を達成しました！
                foreach (var w in Until(() => CL8MC.GetCurMMode() == MAINMODE.ENDING)) yield return w;
                var ending = Game.Find<OpeningEndingController>();
                // At most 100 clicks, stopping once the fade starts.
                for (int i = 0; i < 100 && ending.FadeOutAlpha == 255; i++)
                    foreach (var w in Click(Anywhere)) yield return w;       // the ending picture, once shown
                foreach (var w in Until(() => CL8MC.GetCurMMode() == MAINMODE.SELECT)) yield return w;

                Assert.Equal("Dt1: Clear Data", SaveLoad.GetSaveDataList()[0]);
                Assert.Equal(play + 1, GAMEDATA.AllGame_NumPlay);
                // Both reload from the save files, so the checks below see what was written.
                SaveLoad.GetIsHardModeOK();
                SaveLoad.GetScenarioOK();
                Assert.Equal((0, 0), (SaveLoad.IsHardModeOK[0], SaveLoad.ScenarioOK[0]));
                string[] slot = File.ReadAllLines(files[0]);
                Assert.Equal((play + 1).ToString(), slot[4]);                                    // the play counter
                Assert.Equal(Me.ToString(), slot[9 + play]);                                     // the faction of that play
            }
        }

        // ---------------- the rules these rest on ----------------

        [Fact]
        public void GameClearIsVictoryAtTwentyFivePointsEvenAtTheLimitAndDefeatAtTheLimitOrWithNoPoint()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                CL8G.PlayerSyozoku = Me;
                List<int> owned = Mine.PointNum;
                owned.Clear();
                owned.AddRange(Enumerable.Range(0, 24));
                GAMEDATA.Turn = ConstParam.TURN_RIMIT - 1;
                // 24 points one turn before the limit: the game goes on (-1).
                Assert.Equal(-1, CL8Func.CalcGameClear());
                owned.Add(24);
                Assert.Equal(Me, CL8Func.CalcGameClear());
                GAMEDATA.Turn = ConstParam.TURN_RIMIT;
                // 25 points win even at the limit.
                Assert.Equal(Me, CL8Func.CalcGameClear());
                owned.RemoveAt(0);
                // At the limit with 24 points the game is lost (-2).
                Assert.Equal(-2, CL8Func.CalcGameClear());
                GAMEDATA.Turn = 5;
                owned.Clear();
                // Holding no point loses (-3) long before the limit.
                Assert.Equal(-3, CL8Func.CalcGameClear());
                // The yield makes Script an iterator; all the checks run in its first step.
                yield return 1;
            }
        }

        [Fact]
        public void UnitsMoveToFreeNeighboursAttackOthersAndTakeAnEmptiedPoint()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in ToScenarioScreen()) yield return w;
                CL8G.PlayerSyozoku = Me;
                // GetEnableMoveArea lists slot 0 of every point, then slot 1: index p + N * b.
                int N = ConstParam.POINTNUM;

                // from point 1 (neighbours 0, 2, 7): free slots of own neighbours and slots of the others
                CardInfo soldier = Unit(Me, 1, 1, 0);
                Unit(Me, 4, 0, 1);
                List<bool> area = CL8Func.GetEnableMoveArea(MAINMODE.MAIN_MY, 1, 0);
                Assert.Equal((true, false), (area[0], area[0 + N]));            // own 0: slot 1 is taken
                Assert.True(area[2] && area[2 + N] && area[7] && area[7 + N]);    // the independents' 2 and 7
                Assert.False(area[1] || area[6] || area[3]);                      // itself, not adjacent
                // The ally is removed again so the attacks below are not blocked.
                CL8G.E_Data.DoumeiSeiryokuList.Add(ConstParam.DOKURITU_SEIRYOKU);
                Assert.False(CL8Func.GetEnableMoveArea(MAINMODE.MAIN_MY, 1, 0)[2]); // no attack on an ally
                CL8G.E_Data.DoumeiSeiryokuList.Clear();

                // a move costs the unit's morale per action and ends its turn when too little is left
                int cost = MD.GetInt(DDT.UNIT, 1, 13);
                // One action's morale plus one: with a cost of 4, 5 morale leave 1 after the move,
                // too little for another, so the turn ends.
                soldier.Seni = cost + 1;
                CL8Func.MoveSet(1, 0, 0, 0);
                CardInfo moved = GAMEDATA.P_Data[0].Card[0];
                Assert.Equal((1, 1, 1, true), (moved.Type, moved.BaseCardListNum, moved.Seni, moved.IsTurnEnd));
                Assert.True(Empty(1, 0));

                // an empty point costs the attacker HP by its defence (twice for a magic type) and falls
                CardInfo archer = Unit(Me, 1, 1, 0);
                // HP_Max / 10 is divided as integers first: with 55 HP, 55 / 10 = 5, so defence 3
                // takes 15 without magic and 30 with it.
                int hp = archer.HP - archer.HP_Max / 10 * GAMEDATA.P_Data[2].Diffence * (MD.GetInt(DDT.UNIT, 1, 7) > 0 ? 2 : 1);
                var attack = new CL8G.EnemyTurn.Order((int)ORDERTYPE.ATTACK_2, 1, 0, 2, 0, -1);
                CL8Func.BattleCalc(Me, attack, 0);
                // BattleCalc fills CL8G.E_Data.B_Result, which the last check reads;
                // BattleResultSet then carries the result out on the two points.
                CL8Func.BattleResultSet(Me, 0, GAMEDATA.P_Data[1], 0, GAMEDATA.P_Data[2], 0, false, false);
                Assert.Equal(Me, GAMEDATA.P_Data[2].Syozoku);
                Assert.Contains(2, Mine.PointNum);
                Assert.DoesNotContain(2, GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU].PointNum);
                Assert.Equal((1, hp), (GAMEDATA.P_Data[2].Card[0].Type, GAMEDATA.P_Data[2].Card[0].HP));
                Assert.True(Empty(1, 0));

                // a defender that falls frees its card; a point with another unit left does not fall
                CardInfo guard = Unit(1, 1, 4, 0);
                Unit(1, 4, 4, 1);
                // With HP 1, any hit makes the guard fall.
                guard.HP = 1;
                // Point 3 becomes Me's so the attacker stands on its own point.
                Take(Me, 3);
                Unit(Me, 0, 3, 0);
                CL8Func.BattleCalc(Me, new CL8G.EnemyTurn.Order((int)ORDERTYPE.ATTACK_2, 3, 0, 4, 0, -1), 0);
                CL8Func.BattleResultSet(Me, 0, GAMEDATA.P_Data[3], 0, GAMEDATA.P_Data[4], 0, false, false);
                Assert.True(Empty(4, 0));
                Assert.Equal(0, GAMEDATA.S_Data[1].C_Data[1].CurNumUnitSetted);
                // Point 4 stays faction 1's because the unit in slot 1 is left.
                Assert.Equal(1, GAMEDATA.P_Data[4].Syozoku);

                // a defender with less morale than the attack's morale damage is left with none
                Unit(1, 1, 4, 0).Seni = MD.GetInt(DDT.UNIT, 0, 8) - 1;
                CL8Func.BattleCalc(Me, new CL8G.EnemyTurn.Order((int)ORDERTYPE.ATTACK_2, 3, 0, 4, 0, -1), 0);
                Assert.Equal(0, CL8G.E_Data.B_Result.ToArea_CardSeni[0]);
            }
        }

        [Fact]
        public void TheInnerAffairsOfATurnRaiseMoraleCardTimeAndTech()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in ToScenarioScreen()) yield return w;
                CL8G.PlayerSyozoku = Me;
                // point 6, the third of the faction's points, holds a soldier and a leader (指揮官, 内政 1);
                // point 0 a scholar (星読み, 内政 2); card 1 waits to be ready
                CardInfo soldier = Unit(Me, 0, 6, 0);
                Unit(Me, 18, 6, 1);
                Unit(Me, 20, 0, 0);
                soldier.Seni = 2;
                Mine.C_Data[1].Time = 0;
                float tech = Mine.Gijyutu;
                float expected = tech + 1;
                // Each point adds 0.3 * defence + 0.5 on top of 1: defences 2, 1 and 3 give 1 +
                // 1.8 + 1.5 = 4.3.
                foreach (int p in Mine.PointNum) expected += 0.3f * GAMEDATA.P_Data[p].Diffence + 0.5f;

                Game.Find<Main>().NaiseiFunc_6(Me, false);
                Assert.Equal(2 + 2, soldier.Seni);                              // the leader's partner
                Assert.Equal(15, Mine.C_Data[1].Time);                          // a land unit's card
                // Compared to three decimals, since float sums can differ in the last bits.
                Assert.Equal(expected, Mine.Gijyutu, 3);
                Assert.Equal(ENEMY_TURN.SEIRYOKUCHANGE_10, CL8G.E_Data.CurEnemyFuncNum);
            }
        }

        [Fact]
        public void TheAiLibraryPicksOnePointPerCallAndMarksIt()
        {
            Play(Script);
            IEnumerable<int> Script()
            {
                foreach (var w in ToScenarioScreen()) yield return w;
                // Me is not the player's faction here.
                CL8G.PlayerSyozoku = 3;
                foreach (int p in new[] { 2, 7, 12, 13 }) Take(Me, p);     // 0, 1, 2, 6, 7, 12, 13
                var pick = new Func<List<int>, List<CL8G.EnemyTurn.PointForCalc>, int>[]
                {
                    UnitSetThinkFunc.Gijyutu_Tan, UnitSetThinkFunc.Gijyutu_Huku, UnitSetThinkFunc.Gijyutu_Zen,
                    UnitSetThinkFunc.Nouti_Tan, UnitSetThinkFunc.Nouti_Huku, UnitSetThinkFunc.Nouti_Zen,
                    UnitSetThinkFunc.Mati_Tan, UnitSetThinkFunc.Mati_Huku, UnitSetThinkFunc.Mati_Zen,
                };
                foreach (var f in pick)
                {
                    // CalcForFirst runs again before each function to clear the marks the last one
                    // left.
                    CL8G.E_Data.CalcForFirst(Me);
                    var points = CL8G.E_Data.PoList;
                    int first = f(new List<int>(), points);
                    // The second call on the same list must skip the point the first one marked.
                    int second = f(new List<int>(), points);
                    Assert.Contains(first, Mine.PointNum);
                    Assert.NotEqual(first, second);
                    Assert.True(points.Single(p => p.PointNum == first).IsNaiseiUnitSet_Yotei, f.Method.Name);
                }

                // no tech lacking anywhere: a development gap next door gives no point for a tech unit
                foreach (int p in Mine.PointNum) GAMEDATA.P_Data[p].Gijyutu = GAMEDATA.P_Data[p].Gijyutu_Max;
                // Only point 2 lags, in development, while every point's tech is full.
                GAMEDATA.P_Data[2].Hatten = GAMEDATA.P_Data[2].Hatten_Max - 10;
                CL8G.E_Data.CalcForFirst(Me);
                Assert.Equal(-1, UnitSetThinkFunc.Gijyutu_Huku(new List<int>(), CL8G.E_Data.PoList));
                Assert.Equal(-1, UnitSetThinkFunc.Gijyutu_Zen(new List<int>(), CL8G.E_Data.PoList));
                yield return 1;
            }
        }
    }
}
