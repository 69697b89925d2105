using System;
using System.Collections.Generic;
using System.Reflection;
using Jalvirix;
using Xunit;

namespace RendaVia.Tests
{
    /// <summary>
    /// The extras of the title menu (items 4..6: 設定資料, ブラメンマップ, あとがき), shown by GallaryTask as
    /// InitTaskSetTask registers it, driven by clicks on the game window.
    /// </summary>
    [Collection("game")]
    public class GalleryTests
    {
        // client points: menu item i of the INIT menu, gallery entries, the ◀ ▶ buttons, anywhere
        static void Item(int i) => Game.Click(930, 37 + 20 * i + 8);
        /// <summary>
        /// Entries are 29 pixels apart and aimed at their middle: entry 1 is at y 102.
        /// </summary>
        static void Entry(int i) => Game.Click(200, 61 + 29 * i + 12);
        static void Prev() => Game.Click(830, 20);
        static void Next() => Game.Click(905, 20);
        static void Left() => Game.Click(500, 400);
        static void Right() => Game.Click(500, 400, true);

        /// <summary>
        /// A field name that no longer exists makes GetField return null and this line throw.
        /// </summary>
        static object Field(GallaryTask g, string name) =>
            typeof(GallaryTask).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);

        /// <summary>
        /// From the title menu on, does one action every 30 frames; before each and after the last notes
        /// "main mode, screen of the task (FuncNumber), what see adds".
        /// </summary>
        static List<string> Play(Func<GallaryTask, object> see, params Action[] actions)
        {
            var seen = new List<string>();
            int start = -1;
            Game.Run(frame =>
            {
                if (start < 0)
                {
                    // Waits at most 3000 frames for the title menu; giving up ends the game with
                    // nothing seen, so the test's sequence check fails.
                    if (Game.Find<CL7SaveAndLoad>().FuncNumber == 1 && CL8MC.GetCurMMode() == MAINMODE.SELECT) start = frame;
                    return frame < 3000;
                }
                // Notes come 29, 59, 89… frames after the menu showed; a click lands five frames
                // after its action, so each has about 25 frames to take effect before the next
                // note.
                if ((frame - start) % 30 != 29) return true;
                int n = (frame - start) / 30;
                GallaryTask g = Game.Find<GallaryTask>();
                seen.Add(CL8MC.GetCurMMode() + " " + g.FuncNumber + " " + see(g));
                // There is one note more than there are actions, so four actions give five
                // entries, the last taken after the last action.
                if (n == actions.Length) return false;
                actions[n]();
                return true;
            });
            return seen;
        }

        [Fact]
        public void SetteiShowsTheEntrysTextAndRightClicksLeadBackToTheMenu()
        {
            string text = null;
            var seen = Play(g =>
            {
                // text is read only on screen 3, so it stays null if the entry never opened.
                if (g.FuncNumber != 3) return "";
                text = MD.GetString(DDT.STORY_EVENT, 1, 0);
                return ((TextDraw)Field(g, "TextForEvent")).GetMessage() == text;
            }, () => Item(4), () => Entry(1), Right, Right);
            Assert.Equal(new[] { "SELECT 0 ", "GALLARY_SETTEI 1 ", "GALLARY_SETTEI 3 True", "GALLARY_SETTEI 1 ", "SELECT 0 " }, seen);
            Assert.False(string.IsNullOrEmpty(text));
        }

        [Fact]
        public void BramenPagesWithinItsListAndRightClicksLeadBackToTheMenu()
        {
            // two entries: ▶ at the last and ◀ at the first do nothing; an entry with no picture in the list opens nothing
            var seen = Play(g => g.FuncNumber == 4 ? Field(g, "CurEventNum") : "",
                () => Item(5), () => Entry(0), Next, Next, Prev, Prev, Right,
                () => { ((List<string>)Field(Game.Find<GallaryTask>(), "Buramen_Path"))[1] = ""; Entry(1); }, Right);
            Assert.Equal(new[] { "SELECT 0 ", "GALLARY_BRAMEN 2 ", "GALLARY_BRAMEN 4 0", "GALLARY_BRAMEN 4 1",
                "GALLARY_BRAMEN 4 1", "GALLARY_BRAMEN 4 0", "GALLARY_BRAMEN 4 0", "GALLARY_BRAMEN 2 ", "GALLARY_BRAMEN 2 ", "SELECT 0 " }, seen);
        }

        [Fact]
        public void AtogakiPagesToItsEndAndOpensAgainAtItsFirstPage()
        {
            var seen = Play(g => g.FuncNumber == 5 ? Field(g, "CurAtogaki") : "",
                () => Item(6), Left, Left, Left, () => Item(6), Right);
            // The third Left on the last page leaves to the menu, and Item(6) then opens at page 0
            // again.
            Assert.Equal(new[] { "SELECT 0 ", "ATOGAKI 5 0", "ATOGAKI 5 1", "ATOGAKI 5 2", "SELECT 0 ", "ATOGAKI 5 0", "SELECT 0 " }, seen);
        }
    }
}
