/*
 * Holds two header backgrounds from MAIN_BACK_TEX, each 256 by 64 at alpha 200. Draw shows the
 * SEIRYOKU name background in both the MAIN_MY and MAIN_ENEMY modes and the turn/area background
 * only in MAIN_MY; any other mode draws nothing. End releases both, skipping any that is null.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Jalvirix;
using Jalvirix.Master;

namespace RendaVia
{
    public class NormalInterface : IDisposable
    {
        public Tex2D SeiryokuNameBackTex;
        public Tex2D TurnAndAreaNumBackTex;

        public NormalInterface()
        {
            // Placed at x 715, while the turn/area strip spans x 557 to 813, so the two strips
            // overlap between 715 and 813.
            this.SeiryokuNameBackTex = new Tex2D((int)TEXUP.MAIN_BACK_TEX, 0, 2, 
                715, 0, 256, 64);
            this.SeiryokuNameBackTex.SetTexUV(0, 
                256, 0, 256, 64);
            this.SeiryokuNameBackTex.ChangeAlpha(200);

            this.TurnAndAreaNumBackTex = new Tex2D((int)TEXUP.MAIN_BACK_TEX, 0, 1,
                557, 0, 256, 64);
            this.TurnAndAreaNumBackTex.SetTexUV(0, 
                512, 0, 256, 64);
            this.TurnAndAreaNumBackTex.ChangeAlpha(200);
        }

        public void Dispose()
        {

        }

        public void End()
        {
            if (this.SeiryokuNameBackTex != null)
            {
                this.SeiryokuNameBackTex.End();
            }
            if (this.TurnAndAreaNumBackTex != null)
            {
                this.TurnAndAreaNumBackTex.End();
            }
            Dispose();
        }

        public void Draw(MAINMODE m_mode)
        {
            // Draws nothing outside the two main modes.
            if (m_mode != MAINMODE.MAIN_MY && m_mode != MAINMODE.MAIN_ENEMY)
            {
                return;
            }
            this.SeiryokuNameBackTex.Draw();
            // In MAIN_ENEMY only the name background shows.
            if (m_mode == MAINMODE.MAIN_ENEMY)
            {
                return;
            }
            this.TurnAndAreaNumBackTex.Draw();
        }
    }
}
