using System;
using Jalvirix;
using Xunit;

namespace RendaVia.Tests
{
    /// <summary>A whole game: new game from the menu, scenario, my turn's rules and the end of a game.</summary>
    [Collection("game")]
    public class PlayTests
    {
        static void InGame(Action check)
        {
            Game.Run(frame =>
            {
                if (frame == 2) check();
                return frame < 2;
            });
        }

        [Fact]
        public void ANewGameFromTheMenuResetsThePreviousOneAndGivesEachCardItsTypeAndSlot()
        {
            Game.Run(frame =>
            {
                if (frame == 2) { GAMEDATA.Turn = 9; GAMEDATA.P_Data[0].Syozoku = 5; GAMEDATA.S_Data[1].C_Data[3].Time = 100; }
                if (frame == 200) Game.Click(930, 44); // ロード
                if (frame == 240) Game.Click(850, 44); // Dt1: No Data
                if (frame == 280) Game.Click(930, 44); // 易しい
                return frame < 320;
            });
            Assert.Equal(MAINMODE.OP_ED_EVENT, CL8MC.GetCurMMode());
            Assert.Equal(0, GAMEDATA.Turn);
            Assert.Equal(0, CL8G.GameLevel);
            Assert.Equal(MD.GetInt(DDT.POINT, 0, 6), GAMEDATA.P_Data[0].Hatten);
            Assert.Equal(MD.GetInt(DDT.POINT, 0, 9), GAMEDATA.P_Data[0].Diffence);
            for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    Assert.Equal(i, GAMEDATA.S_Data[s].C_Data[i].Type);
                    Assert.Equal(i, GAMEDATA.S_Data[s].C_Data[i].BaseCardListNum);
                    Assert.Equal(0, GAMEDATA.S_Data[s].C_Data[i].Time);
                }
        }

        [Fact]
        public void AScenarioGivesTheOwnersOfItsFileAndTheTechOfGijyutu()
        {
            InGame(() =>
            {
                CL8Func.ChangeScenario(1);
                for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
                {
                    for (int b = 0; b < 16; b++)
                    {
                        int p = int.Parse((string)GAMEDATA.DATA[1][s, b]);
                        if (p != -1) Assert.Equal(s, GAMEDATA.P_Data[p].Syozoku);
                    }
                    Assert.Equal(int.Parse((string)GAMEDATA.DATA[5][s, 1]), (int)GAMEDATA.S_Data[s].Gijyutu);
                }
            });
        }

        [Fact]
        public void AfterTurnEndEveryOtherFactionPlacesItsReadyCardsAndTheTurnComesBack()
        {
            bool back = false;
            Game.Run(frame =>
            {
                if (frame == 200)
                {
                    CL8G.ResetForDataLoad();
                    SaveLoad.CurSelectedDataNum = 0;
                    SaveLoad.LoadData(0);
                    CL8G.ScenarioNum = 0;
                    CL8Func.ChangeScenario(0);
                    CL8G.PlayerSyozoku = 0;
                    CL8G.E_Data.CurSeiryoku = 0;
                    foreach (var s in GAMEDATA.S_Data)
                        foreach (var c in s.C_Data) if (c.UnitLevel_CardList != 0) c.Time = 100;
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, 0);
                }
                if (frame == 260) Game.Click(930, 640); // ターンエンド
                if (frame > 260 && frame % 40 == 0 && CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11) Game.Click(500, 300);
                back = frame > 300 && CL8MC.GetCurMMode() == MAINMODE.MAIN_MY;
                return !back && frame < 3000;
            });
            Assert.True(back);
            Assert.Equal(1, GAMEDATA.Turn);
            for (int s = 1; s < ConstParam.SEIRYOKUNUM - 2; s++)
            {
                if (GAMEDATA.S_Data[s].PointNum.Count == 0) continue;
                int units = 0;
                foreach (int p in GAMEDATA.S_Data[s].PointNum)
                    foreach (var c in GAMEDATA.P_Data[p].Card) if (c.Type != ConstParam.UNIT_NO) units++;
                Assert.True(units > 0, "faction " + s + " placed nothing");
            }
        }

        [Fact]
        public void TheGameIsLostOnTurnThirtyOrWithNoPointAndWonWithTwentyFive()
        {
            InGame(() =>
            {
                CL8Func.ChangeScenario(0);
                CL8G.PlayerSyozoku = 0;
                GAMEDATA.Turn = 3;
                Assert.Equal(-1, CL8Func.CalcGameClear());
                GAMEDATA.Turn = ConstParam.TURN_RIMIT;
                Assert.Equal(-2, CL8Func.CalcGameClear());
                GAMEDATA.Turn = 3;
                GAMEDATA.S_Data[0].PointNum.Clear();
                Assert.Equal(-3, CL8Func.CalcGameClear());
                for (int p = 0; p < 25; p++) GAMEDATA.S_Data[0].PointNum.Add(p);
                Assert.Equal(0, CL8Func.CalcGameClear());
            });
        }
    }
}
