/*
 * Draws a popup panel beside the card position held in CL8G.CurSelectResult. It shows either the
 * player's own card under the cursor (CursoledCard) or, failing that, the card found at a base
 * point index and sub-index that may belong to an enemy. Draw picks the panel's side and whether
 * it sits above or below the cursor from the nearness of the window edges. It also places one cell
 * of BackLineTex at the panel corner facing the cursor. TextData is rebuilt on every Draw, so the
 * sample text set in the constructor is replaced before it is shown.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Jalvirix;
using Jalvirix.Master;

namespace RendaVia
{
    public class InfomationWindowSystem : IDisposable
    {
        Tex2D BackTex;
        Tex2D BackLineTex;
        TextDraw MainText;
        string TextData = "";

        public InfomationWindowSystem()
        {
            this.BackTex = new Tex2D((int)TEXUP.PLAY_STATUS_TEX, 2, 1, 0, 0, 128, 128);
            this.BackTex.ChangeAlpha(230);
            this.BackTex.SetTexUV(0, 0, 700, 128, 128);

            // Two connector cells: cell 0 samples u 32 and is used for corner cases 0 and 3, and
            // cell 1 samples u 0 for cases 1 and 2.
            this.BackLineTex = new Tex2D((int)TEXUP.PLAY_STATUS_TEX, 2, 2, 0, 0, 32, 32);
            this.BackLineTex.ChangeAlpha(230);
            this.BackLineTex.SetTexUV(1, 0, 829, 32, 32);
            this.BackLineTex.SetTexUV(0, 32, 829, 32, 32);

            this.MainText = new TextDraw(false, 12, System.Drawing.Color.Black, 0, 0, 100, false);
            this.MainText.IsBold = 0;
            this.TextData = "★歩兵\nＨＰ　:30\n攻撃力:45\n防御力:10";
        }

        public void Draw()
        {
            bool cur_card = false;
            CardInfo c_info = null;

            // A hovered card of the player's own takes priority over a base point selection; when
            // both indexes are -1, c_info stays null and nothing is drawn.
            if(CL8G.CurSelectResult.CursoledCard != -1)//入力されていれば true
            {
                c_info = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectResult.CursoledCard];
                cur_card = true;
            }
            else if (CL8G.CurSelectResult.Base_Po_IncludeEnemy != -1)
            {
                c_info = GAMEDATA.P_Data[CL8G.CurSelectResult.Base_Po_IncludeEnemy].Card[CL8G.CurSelectResult.Base_SubPo_IncludeEnemy];
            }

            // line_num encodes the corner: add 0 when the panel goes right of the cursor and 2
            // when it goes left, then add 1 when it goes above. So 0 is right-below, 1
            // right-above, 2 left-below and 3 left-above.
            int line_num = 0;
            int drow_x = CL8G.CurSelectResult.X_CurCard;
            int drow_y = CL8G.CurSelectResult.Y_CurCard;
            // The panel flips to the left within 163 pixels of the right edge: in a window 800
            // wide, a cursor at x 700 is past 637, so the panel is drawn at x 565.
            if (drow_x < Jalvirix.GV.VARIABLE.Width_Window - 163)
            {
                line_num = 0;
                drow_x += 35;
            }
            else
            {
                line_num = 2;
                drow_x -= 135;
            }

            // The same test for the bottom edge with a 135-pixel margin; above the cursor the
            // panel starts 110 pixels higher.
            if (drow_y < Jalvirix.GV.VARIABLE.Height_Window - 135)
            {
                drow_y += 35;
            }
            else
            {
                drow_y -= 110;
                line_num++;
            }

            if (line_num == 0 || line_num == 3)
            {
                this.BackLineTex.ChangeUseVertexNum(0);
            }
            else
            {
                this.BackLineTex.ChangeUseVertexNum(1);
            }

            // By default the connector sits 13 pixels up and left of the panel's top-left corner.
            // Case 1 moves it below the panel (85 + 10 down) and 10 further left, case 2 to the
            // right side (x + 111), and case 3 to the bottom-right.
            int line_x = drow_x - 13;
            int line_y = drow_y - 13;
            if (line_num == 1)
            {
                line_y = drow_y + 85 + 10;
                line_x -= 10;
            }
            else if (line_num == 2)
            {
                line_x = drow_x + 111;
            }
            else if (line_num == 3)
            {
                line_x = drow_x + 111 + 10;
                line_y = drow_y + 85 + 10;
            }

            // The position is worked out even with no card, but then TextData is cleared and the
            // method returns before drawing anything.
            if (c_info == null)
            {
                this.TextData = "";
                return;
            }

            if (c_info != null)
            {


                this.BackLineTex.ChangePosition(
                    line_x,
                   line_y);
                this.BackLineTex.Draw();

                this.BackTex.ChangePosition(drow_x, drow_y);
                this.BackTex.Draw();
                this.TextData = "★" + MD.GetName(DDT.UNIT, c_info.Type) + "";

                this.BackLineTex.ChangePosition(
                    line_x,
                   line_y);

                this.MainText.SetMessage(TextData, false);
                this.MainText.ChangePosition(6 + drow_x, 4 + drow_y);
                this.MainText.Draw();
                // For a player card under the cursor, the HP line shows HP_Max_Next as both
                // figures, and attack and defence use their _Next fields. Seni and Break read the
                // same fields in both branches.
                if (cur_card == false)
                {
                    this.TextData = " ＨＰ　 " + c_info.HP.ToString() + "/" + c_info.HP_Max.ToString()
                                   + "\n 戦意　 " + c_info.Seni.ToString() + "/" + c_info.Seni_Max.ToString()
                                   + "\n 攻撃力 " + c_info.Attack.ToString()
                                   + "\n 抵抗力 " + c_info.Deffence.ToString()
                                   + "\n 破壊力 " + c_info.Break.ToString();
                }
                else
                {
                    this.TextData = " ＨＰ　 " + c_info.HP_Max_Next.ToString() + "/" + c_info.HP_Max_Next.ToString()
                                   + "\n 戦意　 " + c_info.Seni.ToString() + "/" + c_info.Seni_Max.ToString()
                                   + "\n 攻撃力 " + c_info.Attack_Next.ToString()
                                   + "\n 抵抗力 " + c_info.Deffence_Next.ToString()
                                   + "\n 破壊力 " + c_info.Break.ToString();
                }
                this.BackLineTex.ChangePosition(
                    line_x,
                   line_y);
                // The stat block goes 21 pixels below the panel top, under the name line drawn at
                // offset 4.
                this.MainText.SetMessage(this.TextData, false);
                this.MainText.ChangePosition(
                    1 + drow_x,
                    21 + drow_y);
                this.MainText.Draw();

                this.TextData = MD.GetString(DDT.UNIT, c_info.Type, 22);
                this.MainText.SetMessage(this.TextData, false);
                this.MainText.ChangePosition(52 + drow_x, 87 + drow_y);
                this.MainText.Draw();
            }
            
        }

        /// <summary>
        /// Packs the two coordinates into a Point without changing them; Draw does not use it.
        /// </summary>
        public Point GetDrawPoint(int po_x, int po_y)
        {
            Point ret = Point.Empty;
            ret.X = po_x;
            ret.Y = po_y;
            return ret;
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// Each member is checked for null before End, so the method does not depend on the
        /// constructor having finished.
        /// </summary>
        public void End()
        {
            if (this.BackTex != null)
            {
                this.BackTex.End();
            }
            if (this.BackLineTex != null)
            {
                this.BackLineTex.End();
            }
            if (this.MainText != null)
            {
                this.MainText.End();
            }
            Dispose();
        }
    }
}
