/*
 * Draws a full-screen quad each frame whose alpha is steered by shared GV.VARIABLE fields.
 * FadeInOutStatus 1 lowers alpha until it hits 0, then sets status 2. Status 0 raises alpha to
 * 255, then sets status 3. Status 2 is cleared to -1 on the next run. Any FadeInOutAlpha other
 * than -1 is taken once as the new alpha and then reset to -1.
 */
using System.Windows.Forms;

namespace Jalvirix
{
    public class FadeOutInTask:Task
    {
        private float BaseAlpha;
        private float CurrentAlpha;
        private Tex2D WhiteTex;

        public FadeOutInTask()
        {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = new taskMainFunc(Normal_0);

            // A 1024×1024 quad at the origin on system texture 0, with its one UV slot pointing at
            // the 1×1 texel at (1023,0).
            WhiteTex = new Tex2D(0,1,0,0,1024,1024);
            WhiteTex.SetTexUV(0, 1023, 0, 1, 1);
        }

        public void Normal_0()
        {
            if (GV.VARIABLE.FadeInOutStatus == 2)
            {
                GV.VARIABLE.FadeInOutStatus = -1;
            }
            //再設定があった場合反映
            if (GV.VARIABLE.FadeInOutAlpha != -1)
            {
                CurrentAlpha = GV.VARIABLE.FadeInOutAlpha;
                BaseAlpha = GV.VARIABLE.FadeInOutAlpha;
                GV.VARIABLE.FadeInOutAlpha = -1;
            }
            if (GV.VARIABLE.FadeInOutStatus == 1)
            {
                // The step is 500 per unit of GetDeltaTime(false). At 0.02 per frame, alpha falls
                // by 10 each frame, so a fade from 255 ends on the 26th frame.
                CurrentAlpha -= GV.P_System.GetDeltaTime(false) * 500;
                if (CurrentAlpha < 0)
                {
                    CurrentAlpha = 0;
                    GV.VARIABLE.FadeInOutStatus = 2;
                }
            }
            else if(GV.VARIABLE.FadeInOutStatus == 0)
            {
                CurrentAlpha += GV.P_System.GetDeltaTime(false) * 500;
                if (CurrentAlpha > 255)
                {
                    CurrentAlpha = 255;
                    GV.VARIABLE.FadeInOutStatus = 3;
                }
            }
            BaseAlpha = (int)CurrentAlpha;
            Draw();
        }
        public void Draw()
        {
            WhiteTex.ChangeAlpha((int)CurrentAlpha);
            WhiteTex.Draw(); 
        }
        
    }
}
