/*
 * Builds and draws a screen of textures and buttons, either from rows of GV.VARIABLE.InterfaceData
 * or from lists passed in directly. The name constructor takes the rows whose column 0 equals the
 * name, creates one element per row type and records that element's row index into
 * GV.VARIABLE.InterfaceFlagData. Each Draw reads the flag column chosen by
 * JalvirixFunc.GetIFMode(). That value decides, per mode, whether an element is hidden, only
 * drawn, or drawn and hit-tested. One overlay texture is then painted over chosen buttons. End
 * releases every element.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    public class JalvirixInterface : IDisposable
    {
        public List<Tex2D> Tex;
        public List<JalvirixButton> Button;
        public List<Tex2D> UpperTex;
        /// <summary>
        /// Flag row of the overlay; stays -1 until a ButtonUpper row is read.
        /// </summary>
        public int UpperTexFlagNum = -1;
        public List<int> TexFlagNum;
        public List<int> ButtonFlagNum;
        public List<int> BeforeButtonFlag;

        /// <summary>
        /// For each button, the overlay vertex to draw on it; -1 means none.
        /// </summary>
        public List<int> UpperTexVertexNum;
        public List<JalvirixButton.ButtonStatus> ButtonInputData;

        public JalvirixInterface(List<Tex2D> tex, List<JalvirixButton> button,List<Tex2D> Uppertex)
        {
            Tex = tex;
            Button = button;
            // Input slots start at the enum's default value, one per button. The flag lists and
            // UpperTex stay null here. As a result, Draw shows every texture, fully processes
            // every button and draws no overlay.
            if(Button!=null)ButtonInputData = new List<JalvirixButton.ButtonStatus>(new JalvirixButton.ButtonStatus[Button.Count]);
        }

        public JalvirixInterface(string name,Sound click)
        {
            //使用可能なデータ群をリプレースする
            int i = 0;
            // i ends one past the first row whose column 4 is "$$$". With no such row, the index
            // runs past the list and throws.
            while (true)
            {
                if (GV.VARIABLE.InterfaceData[i][4] == "$$$")
                {
                    i++;
                    break;
                }
                i++;
            }

            int hitenum = 0;
            TexFlagNum = new List<int>();
            ButtonFlagNum = new List<int>();
            BeforeButtonFlag = new List<int>();

            for (int k = 0; k < GV.VARIABLE.InterfaceData.Count; k++)
            {
                if (GV.VARIABLE.InterfaceData[k][0] == name)
                {
                    //Tex・Buttonに応じてセットする
                    switch (GV.VARIABLE.InterfaceData[k][1])
                    {
                        case "Tex":
                            SetIFTex(k);
                            // The flag row index is the offset past that marker plus the count of
                            // "-" rows already met for this name. For example, with the marker at
                            // row 3 (i = 4) and one "-" row, a Tex row at k = 10 maps to flag row
                            // 7.
                            TexFlagNum.Add(k - i + hitenum);
                            break;
                        case "Button":
                            SetIFButton(k, click);
                            ButtonFlagNum.Add(k - i + hitenum);
                            BeforeButtonFlag.Add(-1);
                            break;
                        // A ButtonUpper row needs its Button rows before it, because
                        // SetButtonUpper reads Button.Count.
                        case "ButtonUpper":
                            SetButtonUpper(k);
                            UpperTexFlagNum = k - i + hitenum;
                            break;
                        case "-":
                            hitenum++;
                            break;
                        // An unknown type only shows a warning, and the row creates no element.
                        default:
                            System.Windows.Forms.MessageBox.Show
                                ("定義されていないデータ定義です.:JalvirixInterface");
                            break;
                    }
                }
            }
        }

        #region Setデータ
        /// <summary>
        /// Row columns: 5 to 8 are left, top, width and height; 9 is the texture number; 10 and 11
        /// are the source UV origin. int.Parse throws FormatException on non-numeric text.
        /// </summary>
        public void SetIFTex(int basedatanum)
        {
            if (Tex == null) Tex = new List<Tex2D>();
            string[] p = GV.VARIABLE.InterfaceData[basedatanum];
            int texnum = int.Parse(p[9]);
            int left = int.Parse(p[5]);
            int top = int.Parse(p[6]);
            int width = int.Parse(p[7]);
            int height = int.Parse(p[8]);
            int teox = int.Parse(p[10]);
            int teoy = int.Parse(p[11]);

            Tex2D ttex = new Tex2D(texnum, 1, left, top, width, height);
            ttex.SetTexUV(0, teox, teoy, width, height);
            Tex.Add(ttex);
        }

        public void SetIFButton(int basedatanum,Sound click)
        {
            if (Button == null)
            {
                Button = new List<JalvirixButton>();
                // Both lists are created together and grow together, so ButtonInputData stays
                // index-aligned with Button.
                ButtonInputData = new List<JalvirixButton.ButtonStatus>();
            }
            string[] p = GV.VARIABLE.InterfaceData[basedatanum];
            int texnum = int.Parse(p[9]);
            int left = int.Parse(p[5]);
            int top = int.Parse(p[6]);
            int width = int.Parse(p[7]);
            int height = int.Parse(p[8]);
            // Columns 10 to 25 are eight UV origin pairs, one per button status in the order set
            // below. Columns 26 and 27 go to the button as vib_x and vib_y.
            int teox0 = int.Parse(p[10]);
            int teoy0 = int.Parse(p[11]);
            int teox1 = int.Parse(p[12]);
            int teoy1 = int.Parse(p[13]);
            int teox2 = int.Parse(p[14]);
            int teoy2 = int.Parse(p[15]);
            int teox3 = int.Parse(p[16]);
            int teoy3 = int.Parse(p[17]);
            int teox4 = int.Parse(p[18]);
            int teoy4 = int.Parse(p[19]);
            int teox5 = int.Parse(p[20]);
            int teoy5 = int.Parse(p[21]);
            int teox6 = int.Parse(p[22]);
            int teoy6 = int.Parse(p[23]);
            int teox7 = int.Parse(p[24]);
            int teoy7 = int.Parse(p[25]);
            int vib_x = int.Parse(p[26]);
            int vib_y = int.Parse(p[27]);

            JalvirixButton bu = new JalvirixButton(texnum, left, top, width, height, vib_x, vib_y, click);
            bu.SetTexUV(JalvirixButton.ButtonStatus.NORMAL, teox0, teoy0);
            bu.SetTexUV(JalvirixButton.ButtonStatus.ON, teox1, teoy1);
            bu.SetTexUV(JalvirixButton.ButtonStatus.DOWN, teox2, teoy2);
            bu.SetTexUV(JalvirixButton.ButtonStatus.SELECTED, teox3, teoy3);
            bu.SetTexUV(JalvirixButton.ButtonStatus.NOUSE_0, teox4, teoy4);
            bu.SetTexUV(JalvirixButton.ButtonStatus.NOUSE_1, teox5, teoy5);
            bu.SetTexUV(JalvirixButton.ButtonStatus.NORMAL2, teox6, teoy6);
            bu.SetTexUV(JalvirixButton.ButtonStatus.NORMAL3, teox7, teoy7);
            Button.Add(bu);

            ButtonInputData.Add(JalvirixButton.ButtonStatus.NORMAL);
        }

        public void SetButtonUpper(int basedatanum)
        {
            if (UpperTex == null)UpperTex = new List<Tex2D>();
            string[] p = GV.VARIABLE.InterfaceData[basedatanum];
            int texnum = int.Parse(p[9]);
            int left = int.Parse(p[5]);
            int top = int.Parse(p[6]);
            int width = int.Parse(p[7]);
            int height = int.Parse(p[8]);
            int teox0 = int.Parse(p[10]);
            int teoy0 = int.Parse(p[11]);
            // Column 28 is the overlay's vertex count. Vertex 0 uses this row's UV, and vertex i
            // uses the UV in row basedatanum + i, so those rows must follow this one directly.
            int vert_num = int.Parse(p[28]);

            Tex2D tu = new Tex2D(texnum, vert_num, left, top, width, height);
            tu.SetTexUV(0, teox0, teoy0, width, height);

            for (int i = 1; i < vert_num; i++)
            {
                teox0 = int.Parse(GV.VARIABLE.InterfaceData[basedatanum + i][10]);
                teoy0 = int.Parse(GV.VARIABLE.InterfaceData[basedatanum + i][11]);
                tu.SetTexUV(i, teox0, teoy0, width, height);
            }

            UpperTex.Add(tu);
            // Rebuilt with one -1 entry per button that exists at this point, so no overlay shows
            // until SetButtonUpperVert picks a vertex.
            UpperTexVertexNum = new List<int>();
            for (int i = 0; i < Button.Count; i++)
            {
                UpperTexVertexNum.Add(-1);
            }
        }

        public void SetButtonUpperVert(int buttonnum,int vertnum)
        {
            // buttonnum must be below the button count seen when SetButtonUpper ran.
            UpperTexVertexNum[buttonnum] = vertnum;
        }
        #endregion

        #region １ゲームフレームの処理
        public void GetInput()
        {
            // Button and ButtonInputData must be non-null and of equal length.
            for (int i = 0; i < Button.Count; i++)
            {
                ButtonInputData[i] = Button[i].GetButtonStatus();
            }
        }

        /// <summary>
        /// Tex2Dのアルファ値を変更する
        /// </summary>
        /// <param name="alpha"></param>
        public void ChangeAlpha(int alpha)
        {
            // Overlay textures keep their alpha.
            if (Tex != null)
            {
                for (int i = 0; i < Tex.Count; i++)
                {
                    Tex[i].ChangeAlpha(alpha);
                }
            }

            if (Button != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    Button[i].ChangeAlpha(alpha);
                }
            }
        }

        public void Draw()
        {
            // The mode column is read once per Draw and shared by every flag lookup below.
            int com_flagnum = JalvirixFunc.GetIFMode();

            if (Tex != null)
            {
                for (int i = 0; i < Tex.Count; i++)
                {
                    // A texture shows only on flag 1; flag 2 hides textures even though it still
                    // draws buttons.
                    if (TexFlagNum == null || GV.VARIABLE.InterfaceFlagData[TexFlagNum[i]][com_flagnum] == 1)//描画のみ
                    {
                        Tex[i].Draw();
                    }
                }
            }
            if (Button != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    // Without flag rows, every button is treated as flag 1.
                    switch (ButtonFlagNum == null ? 1 : GV.VARIABLE.InterfaceFlagData[ButtonFlagNum[i]][com_flagnum])
                    {
                        case 1://全ての処理を行う
                            Button[i].GetButtonStatusAndDraw();
                            break;
                        case 2://マウスへの当たり判定は行わない
                            Button[i].OnlyDraw();
                            break;
                        default:
                            break;
                    }
                }
            }

            if (UpperTex != null)
            {
                // The single overlay texture is moved onto each button in turn and drawn with that
                // button's vertex. It is drawn last, so it sits above the textures and buttons.
                for (int k = 0; k < Button.Count; k++)
                {
                    // The overlay shows on flag 1 or 2.
                    if (GV.VARIABLE.InterfaceFlagData[UpperTexFlagNum][com_flagnum] == 1
                        || GV.VARIABLE.InterfaceFlagData[UpperTexFlagNum][com_flagnum] == 2)//描画
                    {
                        if (UpperTexVertexNum[k] != -1)
                        {
                            UpperTex[0].ChangePosition(Button[k].Posi_X, Button[k].Posi_Y);
                            UpperTex[0].ChangeUseVertexNum(UpperTexVertexNum[k]);
                            UpperTex[0].Draw();
                        }
                    }
                }
            }
        }
        #endregion

        #region Dispose関係

        public void End()
        {
            // Each element's End runs before its list is cleared. Afterwards Draw finds empty
            // lists and paints nothing.
            if (Tex != null)
            {
                for (int i = 0; i < Tex.Count; i++)
                {
                    Tex[i].End();
                }
                Tex.Clear();
            }
            if (Button != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    Button[i].End();
                }
                Button.Clear();
            }
            if (UpperTex != null)
            {
                for (int i = 0; i < UpperTex.Count; i++)
                {
                    UpperTex[i].End();
                }
                UpperTex.Clear();
            }

            if (ButtonInputData != null) ButtonInputData.Clear();

            Dispose();
        }
        public void Dispose()
        {
        }
        #endregion
    }
}
