/*
 * Each frame, sets a red TextDraw at the top-left to the current debug message, draws it, then
 * calls GV.P_Graphic.DrawGraphicForTailTask.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Jalvirix
{
    /// <summary>しっぽが必要</summary>
    public class TailTask : Task
    {
        private TextDraw Message;

        public TailTask()
        {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = new taskMainFunc(Proc_0);
            Message = new TextDraw(false, 12, Color.Red, 0, 0, 150, false);
        }

        public void Proc_0()//しっぽの基本となる処理
        {
            Message.SetMessage(GV.P_FontAndText.GetDebugMessage(), false);
            Message.Draw();
            GV.P_Graphic.DrawGraphicForTailTask();
        }
    }
}
