/*
 * Head task of each frame: updates time and input, clears colour to white and depth to 1.0, then
 * calls BeginScene so later tasks can draw.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Jalvirix
{
    public class TopTask : Task
    {
        public TopTask()
        {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = new taskMainFunc(Proc_0);
        }
        public void Proc_0()
        {
            GV.P_System.CalcTime();
            GV.P_Input.CheckInput();

            GV.VARIABLE.GraphicDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                                        Color.White, 1.0f, 0);
            GV.VARIABLE.GraphicDevice.BeginScene();
        }
    }
}
