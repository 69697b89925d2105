/*
 * Clears only the depth buffer to 1.0, keeping the colour already drawn, so later 2D quads start
 * on fresh depth.
 */
using System.Drawing;

namespace Jalvirix
{
    /// <summary>2D描画の際に必要なバックの描画を行う</summary>
    public class Render2DTask:Task
    {
        public override void Proc()
        {
            GV.VARIABLE.GraphicDevice.Clear(Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer,
                                        Color.White, 1.0f, 0);
        }
    }
}
