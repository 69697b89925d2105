/*
 * Runs a timed display effect for one slot (SubNum) of an entry in GAMEDATA.P_Data. The effect has
 * two parts: a short blinking attack sprite, and a number or texture that fades in, holds and
 * fades out. SetData, SetNaiseiKoukaData and SetAttackEffect arm the state, Draw advances both
 * timers by the frame delta and renders, and IsOkNextEffect reports when both timers are back at
 * -1. A display runs in up to two 1.5-second passes: the first for Damage_Suuji, the second for
 * the Naisei_Kouka_Type texture or Break_Suuji, with IsUnitDamageDraw choosing the pass.
 */
using System;
using Jalvirix;
using static RendaVia.CL8G;

namespace RendaVia
{
    public class GraphEffectData : IDisposable
    {
        /// <summary>
        /// Index into GAMEDATA.P_Data; when a display ends, Draw uses it to reach the sibling
        /// slot's IsNaiseiKoukaBase.
        /// </summary>
        public int PointNum = -1;
        /// <summary>
        /// Draw shifts every sprite 30 pixels right per unit of SubNum, and 0 versus nonzero
        /// decides which sibling Effect entry is cleared.
        /// </summary>
        public int SubNum = -1;
        public int Po_X = -1;
        public int Po_Y = -1;

        /// <summary>
        /// -1 means there is nothing to draw for that value; both are reset to -1 when the second
        /// pass ends.
        /// </summary>
        public int Damage_Suuji = -1;
        public int Break_Suuji = -1;
        /// <summary>
        /// Display clock in seconds. -1 means idle, so Draw returns early and IsOkNextEffect can
        /// report ready.
        /// </summary>
        private float Timer = -1;
        /// <summary>
        /// True while the damage pass is showing, false during the Naisei_Kouka_Type or Break_Suuji
        /// pass.
        /// </summary>
        private bool IsUnitDamageDraw { get { return _IsUnitDamageDraw; } set { _IsUnitDamageDraw = value; } }
        private bool _IsUnitDamageDraw = true;

        /// <summary>
        /// Blink state: AttackTimer is -1 when idle and otherwise counts seconds within a 0.05 s
        /// step, AttackTimer2 counts flips, and AttackFlag says whether the sprite shows during
        /// this step.
        /// </summary>
        public bool AttackFlag;
        public float AttackTimer = -1;
        public int AttackTimer2;

        private Tex2D DefDownMesTex;
        private Tex2D NaiseiKoukaTex;

        /// <summary>
        /// -1 when unset; otherwise it selects which NaiseiKoukaTex entry Draw shows.
        /// </summary>
        private int Naisei_Kouka_Type = -1;

        public bool IsNaiseiKoukaBase;

        public GraphEffectData(int p_num, int sub_num)
        {
            this.PointNum = p_num;
            this.SubNum = sub_num;

            this.DefDownMesTex = new Tex2D(2, 1, 0, 0, 32, 16);
            this.DefDownMesTex.SetTexUV(0, 450, 82, 32, 16);

            this.NaiseiKoukaTex = new Tex2D(2, 5, 0, 0, 64, 16);

            // Entries 0 to 4 get source rows stacked 16 pixels apart, and Draw picks one of them
            // by Naisei_Kouka_Type.
            for (int i = 0; i < 5; ++i)
            {
                this.NaiseiKoukaTex.SetTexUV(i, 577, 25 + 16 * i, 64, 16);
            }  
        }

        public void SetData(int b_suuji, int d_suuji)
        {
            IsUnitDamageDraw = true;

            if (b_suuji == 0 || b_suuji == -1) this.Break_Suuji = -1;                 // ブレイク数が０か-1ならNULLを登録
            else
            {
                // Any nonzero value restarts the clock from 0, even mid-display; if both inputs
                // are 0 or -1, Timer keeps its current value.
                this.Timer = 0;
                this.Break_Suuji = b_suuji;
            }

            if (d_suuji == 0 || d_suuji == -1)                                                    // ダメージが無いかマイナスなら
            {
                this.Damage_Suuji = -1;
                // With no damage the first pass is skipped, and the cycle starting now goes
                // straight to the Break_Suuji output.
                this.IsUnitDamageDraw = false;
            }
            else
            {
                this.Timer = 0;
                this.Damage_Suuji = d_suuji;                                                                  // ダメージ数を登録
            }
        }

        public void SetNaiseiKoukaData(int naisei_kouka)
        {
            // Starting at 1.4 with IsUnitDamageDraw true leaves about 0.1 s of the damage pass.
            // Draw then flips to the second pass, so the texture gets a full 1.5 s.
            this.Timer = 1.4f;
            this.Naisei_Kouka_Type = naisei_kouka;
            this.IsUnitDamageDraw = true;
        }

        public bool IsOkNextEffect()
        {
            // Ready only when both the attack blink and the display clock are idle (-1).
            if (this.AttackTimer != -1) return false;

            if (this.Timer != -1) return false;

            return true;
        }

        public void SetAttackEffect()
        {
            // With AttackTimer2 at 0, starting hidden gives three visible 0.05 s flashes: the flag
            // turns on at flips 1, 3 and 5, and the sixth flip ends the blink.
            this.AttackFlag = false;
            this.AttackTimer = 0;
        }

        public void Draw(int x, int y, Tex2D attack_tex)
        {
            float ofsY = 0;
            int alpha = 255;

            if (this.AttackTimer != -1)
            {
                this.AttackTimer += GV.P_System.GetDeltaTime(true);

                if (this.AttackFlag == true)
                {
                    attack_tex.ChangeUseVertexNum(0);
                    attack_tex.ChangePosition(x - 9 + 30 * this.SubNum, y + 9);
                    attack_tex.Draw();
                }

                // Each 0.05 s step flips the flag and restarts the step clock; once AttackTimer2
                // passes 5, the blink returns to idle.
                if (this.AttackTimer >= 0.05f)
                {
                    ++this.AttackTimer2;
                    this.AttackFlag = !this.AttackFlag;
                    this.AttackTimer = 0;

                    if (this.AttackTimer2 > 5)
                    {
                        this.AttackTimer2 = 0;
                        this.AttackFlag = false;
                        this.AttackTimer = -1;
                    }
                }
            }

            if (this.Timer == -1) return;

            this.Timer += GV.P_System.GetDeltaTime(true);

            // Fade-in: at Timer 0 the offset is 10 and alpha 55; at 0.5 the offset is 0 and alpha
            // 255.
            if (this.Timer < 0.5f)
            {
                ofsY = (-this.Timer * 20) + 10;
                alpha = (int)(55 + (this.Timer * 400));
            }
            else if (this.Timer < 1f)
            {
                // Hold phase: no offset, and alpha stays at its default of 255.
                ofsY = 0;
            }
            else if (this.Timer < 1.5f)
            {
                // Fade-out moving up: at 1.25 the offset is -5 and alpha 155, and near 1.5 they
                // approach -10 and 55.
                ofsY = (-this.Timer * 20) + 20;
                alpha = 255 - (int)((this.Timer - 1) * 400);
            }
            else
            {
                // End of a 1.5 s pass: the clock restarts, and after the damage pass this frame
                // draws nothing while the second pass begins.
                this.Timer = 0;

                if (this.IsUnitDamageDraw == true)
                {
                    this.IsUnitDamageDraw = false;
                    return;
                }
                else
                {
                    // After the second pass, every value and the sibling slot's IsNaiseiKoukaBase
                    // are cleared and the clock goes idle; the rest of this call draws nothing
                    // because Damage_Suuji is now -1.
                    this.IsUnitDamageDraw = true;
                    this.Damage_Suuji = -1;
                    this.Break_Suuji = -1;
                    this.Naisei_Kouka_Type = -1;

                    if (this.SubNum == 0)
                    {
                        GAMEDATA.P_Data[this.PointNum].Effect[1].IsNaiseiKoukaBase = false;
                    }
                    else
                    {
                        GAMEDATA.P_Data[this.PointNum].Effect[0].IsNaiseiKoukaBase = false;
                    }
                    this.Timer = -1;
                }
            }

            if (alpha > 255) alpha = 255;
            else if (alpha < 0) alpha = 0;

            // Damage and second-pass output never show together; in the second pass the
            // Naisei_Kouka_Type texture takes precedence over Break_Suuji.
            if (this.IsUnitDamageDraw == true)
            {
                if (this.Damage_Suuji != -1) SuujiController.OnlyDraw(this.Damage_Suuji, x + 30 * this.SubNum, y + (int)ofsY, alpha, 1, false);
            }
            else
            {
                if (this.Naisei_Kouka_Type != -1)
                {
                    this.NaiseiKoukaTex.ChangeUseVertexNum(this.Naisei_Kouka_Type);
                    this.NaiseiKoukaTex.ChangePosition(x - 10 + 30 * this.SubNum, y + (int)ofsY);
                    this.NaiseiKoukaTex.ChangeAlpha(alpha);
                    this.NaiseiKoukaTex.Draw();
                }
                else if (this.Break_Suuji != -1)
                {
                    // The DefDownMesTex sprite sits 10 pixels left of the slot's x, and the break
                    // number sits 10 pixels right of it.
                    this.DefDownMesTex.ChangePosition(x - 10 + 30 * this.SubNum, y + (int)ofsY);
                    this.DefDownMesTex.ChangeAlpha(alpha);
                    this.DefDownMesTex.Draw();

                    SuujiController.OnlyDraw(this.Break_Suuji, x + 10 + 30 * this.SubNum, y + (int)ofsY, alpha, 2, false);
                }
            }
        }

        public void Dispose()
        {
        }
        public void End()
        {
            // Releases both textures here, because Dispose itself does nothing.
            if (this.DefDownMesTex != null)
            {
                this.DefDownMesTex.End();
            }

            if (this.NaiseiKoukaTex != null)
            {
                this.NaiseiKoukaTex.End();
            }

            Dispose();
        }
    }
}
