/*
 * Starts the game, checks that it reaches the title menu, and clicks 終了 until the game closes
 * itself.
 */
using Jalvirix;
using Xunit;

namespace RendaVia.Tests
{
    [Collection("game")]
    public class StartTests
    {
        [Fact]
        public void TheGameReachesItsTitleMenuAndItsEndItemEndsIt()
        {
            bool menu = false;
            int last = 0;
            Game.Run(frame =>
            {
                last = frame;
                // At frame 100 the FPS times the frame time must come out near 1, that is between
                // 0.8 and 1.001.
                if (frame == 100) Assert.InRange(GV.P_System.GetFPS() * GV.P_System.GetDeltaTime(false), 0.8f, 1.001f);   // 1秒のフレーム数
                if (CL8MC.GetCurMMode() == MAINMODE.SELECT && CL8MC.GetCurSMode() == (int)DSELECT.INIT) menu = true;
                // After frame 300 this clicks every 30 frames, in case the menu is not ready yet.
                if (frame > 300 && frame % 30 == 0) Game.Click(565 + 350 + 10, 97 + 8); // 終了
                return frame < 2000;
            });
            Assert.True(menu);
            Assert.True(last < 2000, "the game did not end by its own 終了 item");
            // The graphics device must be null once the game has ended.
            Assert.Null(GV.VARIABLE.GraphicDevice);
        }
    }
}
