/*
 * Exercises the game's save slots inside a running game, asserting on its static state and on the
 * slot files in the save directory. The constructor snapshots every file already in that directory
 * and Dispose writes those bytes back. Each test first builds a known game with PlayOnSlot6, saves
 * it, and then checks the slot list, menu clicks, the detail panel or clear carry-over. GamePart
 * cuts a save file down to its text from "AllData" on, so two saves can be compared. The "game"
 * collection keeps these tests from running in parallel with StartTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Jalvirix;
using Xunit;

namespace RendaVia.Tests
{
    /// <summary>The save slots: save, load, delete, the slot detail panel and what a clear carries over.</summary>
    [Collection("game")]
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// Maps each save-file path to the bytes it held before the test ran.
        /// </summary>
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
        static string SaveDir { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "save"); } }

        public SaveTests()
        {
            // The save directory must already exist, or GetFiles throws before any test runs.
            foreach (string f in Directory.GetFiles(SaveDir)) saved[f] = File.ReadAllBytes(f);
        }

        public void Dispose()
        {
            foreach (var f in saved) File.WriteAllBytes(f.Key, f.Value);
        }

        /// <summary>Runs the check once the game has started, as the title menu shows.</summary>
        static void InGame(Action check)
        {
            // The callback gets the frame number and returns whether to keep running.
            Game.Run(frame =>
            {
                if (frame == 2) check();
                // Returning false at frame 2 ends the run right after the check, so it runs
                // exactly once.
                return frame < 2;
            });
        }

        /// <summary>A new game on slot 6 as the menu starts it (ふつう, scenario 1, faction 0), with a unit and some play on it.</summary>
        static void PlayOnSlot6()
        {
            // Clearing state first means slot 6 loads onto a blank game instead of onto the
            // previous test's state.
            CL8G.ResetForDataLoad();
            SaveLoad.CurSelectedDataNum = 6;
            SaveLoad.LoadData(6);
            GAMEDATA.AllGame_GameLevel[GAMEDATA.AllGame_NumPlay] = 1;
            CL8G.GameLevel = 1;
            CL8G.ScenarioNum = 0;
            CL8Func.ChangeScenario(0);
            CL8G.PlayerSyozoku = 0;
            CL8G.E_Data.CurSeiryoku = 0;
            // p is faction 0's first point; card slot 1 there gets a unit, and CurNumUnitSetted =
            // 1 counts it against its type.
            int p = GAMEDATA.S_Data[0].PointNum[0];
            GAMEDATA.P_Data[p].Card[1].SetData(GAMEDATA.S_Data[0].C_Data[1], true, 0);
            GAMEDATA.S_Data[0].C_Data[1].CurNumUnitSetted = 1;
            // HP, status, turn and Gijyutu are set to non-default values so that a reload can show
            // they came from the file.
            GAMEDATA.P_Data[p].Card[1].HP = 3;
            GAMEDATA.P_Data[p].Card[1].Status = CardInfo.UnitStatus.KONRAN;
            GAMEDATA.Turn = 7;
            GAMEDATA.S_Data[2].Gijyutu = 12.5f;
            // Each list is paired with a _PlayNum list holding the play index, 0 here, for the
            // entry at the same position.
            CL8G.SeiryokuGekiha.Add(2);
            CL8G.SeiryokuGekiha_PlayNum.Add(0);
            CL8G.ClearMatiNum.Add(3);
            CL8G.ClearMatiNum_PlayNum.Add(0);
        }

        static string GamePart(int slot)
        {
            string text = File.ReadAllText(Path.Combine(SaveDir, slot + ".sav"));
            // IndexOf returns -1 when "AllData" is missing, and Substring(-1) then throws.
            return text.Substring(text.IndexOf("AllData"));
        }

        [Fact]
        public void ASavedGameLoadsBackExactlyAndGoesOnInMyTurn()
        {
            string first = null;
            int p = -1;
            InGame(() =>
            {
                PlayOnSlot6();
                p = GAMEDATA.S_Data[0].PointNum[0];
                SaveLoad.SaveData(5);
                first = GamePart(5);
                // List index 5 is labelled Dt6, and with Turn = 7 the label reads 8ターン, one more
                // than the stored turn.
                Assert.Equal("Dt6: " + MD.GetString(DDT.SEIRYOKU, 0, 19) + " 8ターン", SaveLoad.GetSaveDataList()[5]);
                // Loading slot 6 over the saved state means anything checked after the menu load
                // must come from slot 5's file.
                CL8G.ResetForDataLoad();
                SaveLoad.LoadData(6); // another game in between
                SaveLoad.CurSelectedDataNum = -1; // as a fresh start leaves it
            });
            Game.Run(frame =>
            {
                if (frame == 200) Game.Click(930, 44); // ロード
                // Menu rows are 20 pixels apart from y = 44, so slot 5 is at y = 144.
                if (frame == 240) Game.Click(850, 44 + 20 * 5); // Dt6
                // Runs for at least 300 frames, then keeps going until the main mode is MAIN_MY.
                return frame < 300 || CL8MC.GetCurMMode() != MAINMODE.MAIN_MY;
            });
            Assert.Equal(0, CL8MC.GetCurSMode());
            Assert.Equal(5, SaveLoad.CurSelectedDataNum); // its clear or save goes to its slot
            Assert.Equal(7, GAMEDATA.Turn);
            Assert.Equal(0, CL8G.PlayerSyozoku);
            Assert.Equal(3, GAMEDATA.P_Data[p].Card[1].HP);
            Assert.Equal(CardInfo.UnitStatus.KONRAN, GAMEDATA.P_Data[p].Card[1].Status);
            InGame(() =>
            {
                CL8G.ResetForDataLoad();
                SaveLoad.LoadData(5);
                // Reloading slot 5 and saving it to slot 4 must give the same game text as the
                // first save.
                SaveLoad.SaveData(4);
                Assert.Equal(first, GamePart(4));
            });
        }

        [Fact]
        public void DeletingFromTheMenuMakesTheSlotNoDataAgain()
        {
            InGame(() =>
            {
                PlayOnSlot6();
                SaveLoad.SaveInitData(6, true);
            });
            Game.Run(frame =>
            {
                if (frame == 200) Game.Click(930, 84); // 消去
                if (frame == 240) Game.Click(850, 44 + 20 * 6); // Dt7
                return frame < 300;
            });
            Assert.Equal("Dt7: No Data", SaveLoad.GetSaveDataList()[6]);
            // Both calls refresh the per-slot arrays that are read next.
            SaveLoad.GetIsHardModeOK();
            SaveLoad.GetScenarioOK();
            Assert.Equal(-1, SaveLoad.IsHardModeOK[6]);
            Assert.Equal(-1, SaveLoad.ScenarioOK[6]);
            InGame(() =>
            {
                GV.Save.Update(6, true, 6);
                GV.Save.Delete(6);
                Assert.Equal("New Game", GV.Save.IsDataUse(6));
                Assert.Equal("New Game", new SAVESYSTEM(8).IsDataUse(6));   // main.sav から読み直しても空き
            });
        }

        [Fact]
        public void TheDetailPanelShowsTheSlotsPlaysAndSkills()
        {
            InGame(() =>
            {
                PlayOnSlot6();
                SaveLoad.SaveData(5);
                var panel = new SaveDataInterface();
                panel.Draw_Syousai(5, 145, 5);
                // Reads private fields of the panel by reflection.
                T Field<T>(string name) { return (T)typeof(SaveDataInterface).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel); }
                Assert.EndsWith(MD.GetString(DDT.SEIRYOKU, 0, 19), Field<string[]>("Data_Seiryoku")[0]);
                Assert.Equal("   ふつう", Field<string[]>("Data_GameLevel")[0]);
                Assert.Equal("     1", Field<string[]>("Data_Scenario")[0]);
                // The second play has no faction yet, so it shows a dash.
                Assert.Equal("     -", Field<string[]>("Data_Seiryoku")[1]);
                var skills = Field<List<string>>("Data_SkillName");
                Assert.Equal((string)GAMEDATA.DATA[6][2, 2] + (string)GAMEDATA.DATA[6][2, 4], skills[0]);
                Assert.Equal("狙撃手:初期雇用可", skills[1]);
                panel.End();
            });
        }

        [Fact]
        public void AClearUnlocksAndGivesTheNextPlayItsSkills()
        {
            InGame(() =>
            {
                PlayOnSlot6();
                SaveLoad.SaveInitData(6, true);
                Assert.Equal("Dt7: Clear Data", SaveLoad.GetSaveDataList()[6]);
                Assert.Equal(0, GV.Save.IsHardModeOK());
                Assert.True(GV.Save.IsScenario());
                Assert.Equal("1", File.ReadAllLines(Path.Combine(SaveDir, "main.sav"))[0]);

                CL8G.ResetForDataLoad();
                SaveLoad.LoadData(6);
                Assert.Equal(1, GAMEDATA.AllGame_NumPlay);
                Assert.Equal(0, GAMEDATA.AllGame_PlayedSeiryoku[0]);
                Assert.Equal(-1, CL8G.PlayerSyozoku);
                Assert.Equal(0, SaveLoad.IsHardModeOK[6]);
                Assert.Equal(0, SaveLoad.ScenarioOK[6]);
                // PlayOnSlot6 sets GameLevel 1, giving (1 + 1) * 40 = 80.
                Assert.Equal((1 + 1) * 40, GAMEDATA.Skill_Syoki_Gijyutu_Up); // 星の知恵, cleared on ふつう
                Assert.True(GAMEDATA.Skill_UnitInitKoyou[9]); // city 3: 狙撃手
            });
        }
    }
}
