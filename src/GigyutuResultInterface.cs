/*
 * Draws a result panel only while CL8G.E_Data.CurEnemyFuncNum is GIJYUTU_RESULT_11: two background
 * slices fading in, a four-digit turn counter, and one row for each SEIRYOKU index that owns at
 * least one point. Alpha builds up across Draw calls from the delta time and drops back to 0
 * whenever the step differs, so each new entry into the step restarts the fade. Draw passes a
 * running row count through DrawSeiryokuMessage, which sets each row's y and lets entries with no
 * points be skipped without leaving a gap. DrawSuuji separately draws a number with one decimal
 * from the digit cells of SuujiTex and the PointTex cell, and End releases every texture and text
 * object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Jalvirix;
using Jalvirix.Master;

namespace RendaVia
{
    public class GigyutuResultInterface : IDisposable
    {
        /// <summary>
        /// Both slices sit at x 170 and come from the same sheet: slice 0 covers y 30 to 542 and
        /// slice 1 starts at 542, so together they form one panel 640 pixels high.
        /// </summary>
        Tex2D[] BackTex;
        Tex2D SuujiTex;
        Tex2D PointTex;
        TextDraw[] MainText;
        TextDraw TurnText;
        int Alpha;

        public GigyutuResultInterface()
        {
            this.BackTex = new Tex2D[2];
            this.BackTex[0] = new Tex2D((int)TEXUP.PLACE_TEX, 4, 1,
                170,
                30, 512, 512);
            this.BackTex[0].SetTexUV(0, 512, 64
                , 512, 512);

            this.BackTex[1] = new Tex2D((int)TEXUP.PLACE_TEX, 4, 1,
                170,
                542, 512, 128);
            this.BackTex[1].SetTexUV(0, 512, 576,
                512, 128);

            // DrawSuuji picks a cell by digit value, so cell i must hold digit i; the cells lie 16
            // pixels apart from u 505, e.g. cell 3 starts at u 553.
            this.SuujiTex = new Tex2D((int)TEXUP.MAIN_BACK_TEX, 0, 10, 0, 0, 16, 32);
            for (int i = 0; i < 10; i++)
            {
                this.SuujiTex.SetTexUV(i,
                    505 + 16 * i,
                    836,
                     16, 32);
            }

            // Its u of 665 equals 505 + 16 * 10, the spot right after the ten digit cells.
            this.PointTex = new Tex2D((int)TEXUP.MAIN_BACK_TEX, 0, 1, 0, 0, 16, 32);
            this.PointTex.SetTexUV(0,
                 665,
                    836,
                     16, 32);

            // Index 0 (white) is used for every row except the player's own SEIRYOKU, which uses
            // index 1 (yellow).
            this.MainText = new TextDraw[2];
            this.MainText[0] = new TextDraw(false, 13,
                System.Drawing.Color.White, 0, 0, 200, false);
            this.MainText[1] = new TextDraw(false, 13,
                System.Drawing.Color.Yellow, 0, 0, 200, false);

            this.TurnText = new TextDraw(false, 20, Color.White, 532, 36, 20, false);
        }


        public void Draw()
        {
            MAINMODE ma_mode = CL8MC.GetCurMMode();
            int sub_mode = CL8MC.GetCurSMode();
            if (CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11)
            {
                if (this.Alpha != 255)
                {
                    // The step is 1300 times the delta time, truncated: a delta of 0.016 adds 20
                    // (20.8 cut down), so full opacity comes after about 0.2 of a time unit.
                    this.Alpha += (int)(GV.P_System.GetDeltaTime(false) * 1300);
                }
                if (this.Alpha > 255)
                {
                    this.Alpha = 255;
                }

                for (int i = 0; i < this.BackTex.Length; i++)
                {
                    this.BackTex[i].ChangeAlpha(this.Alpha);
                    this.BackTex[i].Draw();
                }

                //誤作動防止 10000以上で落ちるため
                int num = GAMEDATA.Turn;
                if (num >= 10000)
                {
                    num = 9999;
                }
                // D4 pads to four digits, e.g. turn 37 becomes "0037"; the clamp above caps the
                // text at four characters.
                this.TurnText.SetMessage(string.Format("{0:D4}", num), false);
                this.TurnText.Draw();


                int drawed_seiryoku = 0;
                // The bound is SEIRYOKUNUM - 1, so the last index is never listed.
                for (int s_num = 0; s_num < ConstParam.SEIRYOKUNUM - 1; s_num++)
                {
                    drawed_seiryoku = this.DrawSeiryokuMessage(s_num, drawed_seiryoku);
                }
            }
            else
            {
                this.Alpha = 0;
            }
        }

        /// <summary>
        /// num is the number of rows already drawn. It comes back unchanged for an entry with no
        /// points, otherwise as num + 1. The row's y is 84 + 19 * num, so the third listed row (num
        /// 2) sits at y 122 even if skipped entries come before it.
        /// </summary>
        private int DrawSeiryokuMessage(int s_num, int num)
        {
            int draw_add = num;

            if (GAMEDATA.S_Data[s_num].PointNum.Count <= 0)
            {
                return draw_add;
            }
            int color_num = 0;
            if (s_num == CL8G.PlayerSyozoku)
            {
                color_num = 1;
            }

            string name = MD.GetName(DDT.SEIRYOKU, s_num);
            // One TextDraw draws four fields per row, so IsRightPoint is set again on every call:
            // cleared for the name at x 195, set for the numbers at x 445, 511 and 575.
            this.MainText[color_num].IsRightPoint = false;
            this.MainText[color_num].SetMessage(name, false);
            this.MainText[color_num].ChangePosition(
                195, 84 + 19 * num);
            this.MainText[color_num].Draw();

            this.MainText[color_num].IsRightPoint = true;
            // Pads the point count to two characters, e.g. 5 becomes " 5", so one- and two-digit
            // counts take the same width.
            string chi_num = string.Format("{0,2}", GAMEDATA.S_Data[s_num].PointNum.Count);

            this.MainText[color_num].SetMessage(chi_num, false);
            this.MainText[color_num].ChangePosition(445, 84 + 19 * num);
            this.MainText[color_num].Draw();

            // F1 gives one decimal place, e.g. 12.345 becomes "12.3".
            this.MainText[color_num].SetMessage(GAMEDATA.S_Data[s_num].GetNaisei().ToString("F1"), false);
            this.MainText[color_num].ChangePosition(511, 84 + 19 * num);
            this.MainText[color_num].Draw();

            this.MainText[color_num].SetMessage(GAMEDATA.S_Data[s_num].Gijyutu.ToString("F1"), false);
            this.MainText[color_num].ChangePosition(575, 84 + 19 * num);
            this.MainText[color_num].Draw();
            draw_add++;

            return draw_add;
        }

        /// <summary>
        /// Splits num into hundreds, tens, ones and tenths; a place left at -1 is not drawn. For
        /// 45.5: place1 stays -1, place2 = 4, place3 = (int)(45.5 % 10) = 5, and the tenths digit
        /// is 455 % 10 = 5. The hundreds digit sits 13 pixels left of po_x, the tens at po_x, the
        /// ones at +13, the point at +25 and the tenths at +28.
        /// </summary>
        public void DrawSuuji(float num, int po_x, int po_y)
        {
            int drow_place1 = -1;
            int drow_place2 = -1;
            int drow_place3 = 0;
            if (num >= 100)
            {
                drow_place1 = (int)(num / 100);
                drow_place3 = (int)(num % 10);
                drow_place2 = (int)((num - drow_place1 * 100) / 10);
            }
            else if (num >= 10)
            {
                drow_place2 = (int)(num / 10);
                drow_place3 = (int)(num % 10);
            }
            else
            {
                drow_place3 = (int)num;
            }

            // Takes the first decimal by truncating num * 10 and keeping its last digit.
            int lastplace = ((int)(num * 10)) % 10;

            for (int j = 0; j < 1; j++)
            {

                if (drow_place1 != -1)
                {
                    this.SuujiTex.ChangeUseVertexNum(drow_place1);
                    this.SuujiTex.ChangePosition(po_x - 13, po_y);
                    this.SuujiTex.Draw();
                }
                if (drow_place2 != -1)
                {
                    this.SuujiTex.ChangeUseVertexNum(drow_place2);
                    this.SuujiTex.ChangePosition(po_x, po_y);
                    this.SuujiTex.Draw();
                }

                this.SuujiTex.ChangeUseVertexNum(drow_place3);
                this.SuujiTex.ChangePosition(po_x + 13, po_y);
                this.SuujiTex.Draw();

                this.PointTex.ChangePosition(po_x + 25, po_y);
                this.PointTex.Draw();

                this.SuujiTex.ChangeUseVertexNum(lastplace);
                this.SuujiTex.ChangePosition(po_x + 28, po_y);
                this.SuujiTex.Draw();

            }

        }

        /// <summary>
        /// Dispose has no body, so this is the only place the textures and text objects are
        /// released.
        /// </summary>
        public void End()
        {
            for (int i = 0; i < this.BackTex.Length; i++)
            {
                this.BackTex[i].End();
            }
            this.SuujiTex.End();
            this.PointTex.End();

            for (int i = 0; i < this.MainText.Length; i++)
            {
                this.MainText[i].End();
            }

            this.TurnText.End();

            Dispose();
        }

        public void Dispose()
        {

        }
    }
}
