/*
 * Draws a clickable screen button from one Tex2D that holds a separate UV set per ButtonStatus,
 * plus optional overlay textures, and turns mouse position and left-button state into a status for
 * each frame. GetButtonStatusAndDraw is the per-frame entry point: it reads cursor and button
 * through GV.P_Input, picks the vertex set, draws, and stores the result in CurrentStatus, so each
 * decision depends on the previous one (a CLICK needs a DOWN on the call before). SetButtonStatus,
 * SetNormalModeNum and SetNoUseNum steer that decision from outside, and End releases the
 * textures.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELRILIO;



namespace Jalvirix
{
    //ボタンクラス
    public class JalvirixButton : IDisposable
    {
        /// <summary>
        /// The numeric value of each member is passed as the vertex set index to ButtonGraph
        /// (SetTexUV, ChangeUseVertexNum), so reordering or inserting members changes which UV
        /// region is drawn for a state; NORMAL is 0 and SELECTED_ON is 11.
        /// </summary>
        public enum ButtonStatus
        {
            NORMAL,//通常
            NORMAL2,//選択切り替え赤く
            NORMAL3,//選択が切り替わらず緑
            ON,//カーソルを合わせた
            DOWN,//クリックDOWN
            NOUSE_0,//使わんボタン、灰色
            NOUSE_1,//使わんボタン、黒
            CLICK,//クリック実行
            SELECTED,//クリックされ選択中
            NOTSELECTED,//クリックされていない
            NOTDRAW,//描画されない
            /// <summary>
            /// Set by GetButtonStatusAndDraw when a selected button is hovered; it is still drawn
            /// with the SELECTED vertex set.
            /// </summary>
            SELECTED_ON,
        }

        /// <summary>
        /// Single texture whose vertex sets are chosen by ButtonStatus index; its position follows
        /// Posi_X/Posi_Y through ChangePosition and ChangePositionPlus.
        /// </summary>
        private Tex2D ButtonGraph;

        /// <summary>
        /// Null until SetInterfaceTex is first called; the entry at CurInterfaceTexNum is drawn
        /// after ButtonGraph, falling back to entry 0 when that index is past the end.
        /// </summary>
        private List<Tex2D> InterfaceTex;//インターフェースのテスクチャ

        public int Posi_X;
        public int Posi_Y;

        /// <summary>
        /// Size of one UV region, passed to every SetTexUV call; it may differ from
        /// Button_Width/Button_Height, which define the hit area.
        /// </summary>
        int Tex_Width;
        int Tex_Height;
        /// <summary>
        /// Hit area for the hover test and GetCenterPoint; the test includes both edges, so width
        /// 100 at Posi_X 10 covers x from 10 to 110.
        /// </summary>
        public int Button_Width;
        public int Button_Height;
        /// <summary>
        /// Holds the result of the previous GetButtonStatusAndDraw call or the last value
        /// SetButtonStatus accepted; the next decision starts from it.
        /// </summary>
        private ButtonStatus CurrentStatus = ButtonStatus.NORMAL;
        /// <summary>
        /// Counts consecutive hovered calls, capped at 10000 so it cannot overflow, and is reset to
        /// 0 when the cursor is outside; IsCursolOnFirstTime reads it.
        /// </summary>
        int IsFirstOn = 0;

        /// <summary>
        /// 0 maps no-use and not-selected buttons to the NOUSE_0 vertex set and 1 to NOUSE_1; it
        /// defaults to 0.
        /// </summary>
        private int NoUseNum;

        /// <summary>
        /// Set to 0 by SetInterfaceTex and to 0, 1 or 2 by the idle branches of
        /// GetButtonStatusAndDraw.
        /// </summary>
        private int CurInterfaceTexNum = -1;//インターフェースで使用する画像の配列の位置//-1で使用しない

        /// <summary>
        /// Chooses among NORMAL, NORMAL2 and NORMAL3 while the button is idle; a value outside 0 to
        /// 2 leaves the previously chosen vertex set in place.
        /// </summary>
        int CurrentNormalMode = 0;///0通常、1選択切対応、2選択切恒久


        private bool IsCurTurnSoundPlay;//クリック時のSE

        /// <summary>
        /// May be null; it is played only when GetButtonStatusAndDraw reports CLICK.
        /// </summary>
        Sound Sound;

        /// <summary>
        /// Only stores layout and sound; the UV region for each state is assigned afterwards
        /// through SetTexUV.
        /// </summary>
        public JalvirixButton(int g_texnum, int posi_x, int posi_y, int tex_width, int tex_height, int button_width, int button_height, Sound sound)
        {
            //ボタン画像テクスチャ作成
            ButtonGraph = new Tex2D(g_texnum, 9, posi_x, posi_y, tex_width, tex_height);

            Posi_X = posi_x;
            Posi_Y = posi_y;
            Tex_Width = tex_width;
            Tex_Height = tex_height;
            Button_Width = button_width;
            Button_Height = button_height;

            Sound = sound;

        }


        //使わない場合のボタンの種類を選択
        public void SetNoUseNum(int numnouse)
        {
            NoUseNum = numnouse;
        }


        /// <summary>
        /// Each call appends one overlay and resets the drawn index to 0, so a later
        /// SetNormalModeNum or idle frame decides which overlay shows.
        /// </summary>
        public void SetInterfaceTex(Tex2D tex)
        {
            CurInterfaceTexNum = 0;
            if (InterfaceTex == null)
            {
                InterfaceTex = new List<Tex2D>();
            }
            InterfaceTex.Add(tex);
        }


        //位置の変更
        public void ChangePosition(int x, int y)
        {
            Posi_X = x;
            Posi_Y = y;
            // Only ButtonGraph is moved; overlays in InterfaceTex keep their own positions.
            ButtonGraph.ChangePosition(x, y);
        }

        public int GetPosiX()
        {
            return Posi_X;
        }

        public int getPosiY()
        {
            return Posi_Y;
        }


        //位置を相対的に移動
        public void ChangePositionPlus(int dx, int dy)
        {
            Posi_X += dx;
            Posi_Y += dy;
            ButtonGraph.ChangePosition(Posi_X, Posi_Y);
        }

        //状態によるUVの切り替え
        public void SetTexUV(ButtonStatus status, int u, int v)
        {
            // The status value is the vertex set index, so SetTexUV(ButtonStatus.DOWN, u, v) fills
            // set 4 with a Tex_Width by Tex_Height region at (u, v).
            ButtonGraph.SetTexUV((int)status, u, v, Tex_Width, Tex_Height);
        }

        //次回描画時ボタン切り替えを行う
        public void SetNormalModeNum(int normalmodenum)
        {
            CurrentNormalMode = normalmodenum;

            // The overlay index follows the mode only once overlays exist; before that
            // CurInterfaceTexNum stays -1.
            if (InterfaceTex != null)
            {
                CurInterfaceTexNum = normalmodenum;
            }

        }

        //現在N0~2どれが選択されてるか
        public int GetNormalModeNum()
        {
            return CurrentNormalMode;
        }


        public void ChangeAlpha(int alpha)
        {
            ButtonGraph.ChangeAlpha(alpha);
        }

        /// <summary>
        /// Any status other than NORMAL is taken as given, but NORMAL is accepted only from
        /// NOUSE_0, NOUSE_1 or SELECTED; a button in NOTSELECTED or DOWN, for example, ignores
        /// SetButtonStatus(NORMAL).
        /// </summary>
        public void SetButtonStatus(ButtonStatus bs)
        {
            if (bs != ButtonStatus.NORMAL)
            {
                CurrentStatus = bs;
            }
            else if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                CurrentStatus = bs;
            }
            else if (CurrentStatus == ButtonStatus.SELECTED)
            {
                CurrentStatus = bs;
            }
        }

        //ボタンの中心位置を返す
        public Point GetCenterPoint()
        {
            // Integer division rounds down: width 101 at Posi_X 0 gives X 50.
            return new Point(Posi_X + Button_Width / 2, Posi_Y + Button_Height / 2);
        }

        //表示
        public void OnlyDraw()
        {
            //ないとこ
            if (CurrentStatus == ButtonStatus.NOUSE_0)
            {
                // Draws with the vertex set for the stored status without reading the mouse or
                // changing CurrentStatus; ON, DOWN, NORMAL and the other states are not matched
                // here, so the vertex set last chosen stays in use, and overlays are not drawn.
                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
            }
            if (CurrentStatus == ButtonStatus.NOUSE_1)
            {
                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
            }
                //選択中
            else if (CurrentStatus == ButtonStatus.SELECTED)
            {
                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.SELECTED);
            }
                //選択中ではない
            else if (CurrentStatus == ButtonStatus.NOTSELECTED)
            {
                // A not-selected button shows a no-use look; only a NoUseNum other than 0 or 1
                // switches it to the look chosen by CurrentNormalMode.
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                }
                else if (NoUseNum == 1)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
                }
                else
                {
                    switch (CurrentNormalMode)
                    {
                        case 0:
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL);
                            break;
                        case 1:
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL2);
                            break;
                        case 2:
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL3);
                            break;
                    }
                }
            }

            ButtonGraph.Draw();
        }

        public void OnlyDraw(int vertnum)
        {
            // Uses the vertex set the caller names, bypassing the status logic, then draws the
            // current overlay.
            ButtonGraph.ChangeUseVertexNum(vertnum);
            ButtonGraph.Draw();

            if (InterfaceTex != null)
            {
                // With one overlay and CurInterfaceTexNum 2, Count 1 is not greater than 2, so
                // entry 0 is drawn.
                if (InterfaceTex.Count > CurInterfaceTexNum)
                {
                    InterfaceTex[CurInterfaceTexNum].Draw();
                }
                else
                {
                    InterfaceTex[0].Draw();
                }
            }
        }


        //表示
        public void OnlyDraw(int vertnum, int x, int y)
        {
            ButtonGraph.ChangeUseVertexNum(vertnum);
            // The graphic is moved only for this draw and then put back at Posi_X, Posi_Y, so the
            // stored position and hit area stay unchanged; the overlay is drawn at its own
            // position.
            ButtonGraph.ChangePosition(x, y);
            ButtonGraph.Draw();
            ButtonGraph.ChangePosition(Posi_X, Posi_Y);

            if (InterfaceTex != null)
            {
                if (InterfaceTex.Count > CurInterfaceTexNum)
                {
                    InterfaceTex[CurInterfaceTexNum].Draw();
                }
                else
                {
                    InterfaceTex[0].Draw();
                }
            }
        }


        //ボタンの状態を計算する（描画はしない）
        private ButtonStatus CalcButtonStatus()
        {
            // Repeats the decision of GetButtonStatusAndDraw without drawing, touching ButtonGraph
            // or storing the result, though it does update IsFirstOn. Unlike that method it sends
            // SELECTED_ON through the hover test, and a no-use state with NoUseNum other than 0 or
            // 1 returns NORMAL.
            ButtonStatus nextStatus = ButtonStatus.NORMAL;
            Point mousePoint = GV.P_Input.GetCurPoint();

            //ないとこ
            if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                if (NoUseNum == 0)
                {
                    nextStatus = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    nextStatus = ButtonStatus.NOUSE_1;
                }
            }
                //選択中
            else if (CurrentStatus == ButtonStatus.SELECTED)
            {
                nextStatus = ButtonStatus.SELECTED;
            }
                //選択中ではない
            else if (CurrentStatus == ButtonStatus.NOTSELECTED)
            {
                if (NoUseNum == 0)
                {
                    nextStatus = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    nextStatus = ButtonStatus.NOUSE_1;
                }
            }
            else
            {
                // Inclusive on all four edges, so a point exactly at Posi_X + Button_Width still
                // counts as over the button.
                bool isCursolOn = mousePoint.X >= Posi_X && mousePoint.X <= Posi_X + Button_Width
                    && mousePoint.Y >= Posi_Y && mousePoint.Y <= Posi_Y + Button_Height;

                if (isCursolOn)
                {
                    IsFirstOn++;
                    if (IsFirstOn > 10000)
                    {
                        IsFirstOn = 10000;
                    }

                    switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
                    {
                        case BUTTONSTATUS.OFF:
                            nextStatus = ButtonStatus.ON;
                            break;
                        case BUTTONSTATUS.ON:
                            nextStatus = ButtonStatus.DOWN;
                            break;
                        // LEFT becomes CLICK only when the previous status was DOWN and the cursor
                        // did not move; a press that drags ends as ON.
                        case BUTTONSTATUS.LEFT:
                            //クリックを押された後放している時の動作
                            if (CurrentStatus == ButtonStatus.DOWN && GV.P_Input.GetIsCursolMove() == false)
                            {
                                nextStatus = ButtonStatus.CLICK;
                            }
                            else
                            {
                                nextStatus = ButtonStatus.ON;
                            }
                            break;
                        default:
                            MessageBox.Show("この状態は未実装です: CalcButtonStatus()");
                            break;
                    }
                }
                else
                {
                    nextStatus = ButtonStatus.NORMAL;
                    IsFirstOn = 0;
                }
            }

            return nextStatus;
        }



        //ボタンの状態を返し、描画する
        public ButtonStatus GetButtonStatusAndDraw()
        {
            // Computes the next status, picks its vertex set, draws, and stores the status in
            // CurrentStatus; a second call in the same frame sees the first call's result as the
            // previous state.
            ButtonStatus nextStatus = ButtonStatus.NORMAL;
            Point mousePoint = GV.P_Input.GetCurPoint();


            //ないとこ
            if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                // A no-use button stays no-use; with NoUseNum other than 0 or 1 neither branch
                // runs, so the result is NORMAL and the next call treats the button as active.
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                    nextStatus = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
                    nextStatus = ButtonStatus.NOUSE_1;
                }
            }
                //選択中
            else if (CurrentStatus == ButtonStatus.SELECTED || CurrentStatus==ButtonStatus.SELECTED_ON)
            {
                // Selected buttons always show the SELECTED set; hovering only changes the
                // reported status to SELECTED_ON, which this branch handles like SELECTED on the
                // next call. IsFirstOn is not touched here.
                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.SELECTED);
                if (mousePoint.X >= Posi_X && mousePoint.X <= Posi_X + Button_Width)
                {
                    if (mousePoint.Y >= Posi_Y && mousePoint.Y <= Posi_Y + Button_Height)
                    {
                        nextStatus = ButtonStatus.SELECTED_ON;
                    }
                    else
                    {
                        nextStatus = ButtonStatus.SELECTED;
                    }
                }
                else
                {
                    nextStatus = ButtonStatus.SELECTED;
                }
            }
                //選択中ではない
            else if (CurrentStatus == ButtonStatus.NOTSELECTED)
            {
                // NOTSELECTED is replaced by NOUSE_0 or NOUSE_1 after one call, so later calls
                // take the no-use branch above; an unknown NoUseNum shows a message box and falls
                // back to NOUSE_0.
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                    nextStatus = ButtonStatus.NOUSE_0;
                }
                else if (NoUseNum == 1)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
                    nextStatus = ButtonStatus.NOUSE_1;
                }
                else
                {
                    MessageBox.Show("未定義のNoUseNum番号です");
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                    nextStatus = ButtonStatus.NOUSE_0;
                }

            }
            else
            {

                if (mousePoint.X >= Posi_X && mousePoint.X <= Posi_X + Button_Width)
                {
                    if (mousePoint.Y >= Posi_Y && mousePoint.Y <= Posi_Y + Button_Height)
                    {
                        // Only the first hovered call leaves IsFirstOn at 1, which is what
                        // IsCursolOnFirstTime reports.
                        IsFirstOn++;
                        if(IsFirstOn>10000)
                        {
                            IsFirstOn = 10000;
                        }

                        BUTTONSTATUS mouseLeft = GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT);

                        if (mouseLeft == BUTTONSTATUS.OFF)
                        {
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.ON);
                            nextStatus = ButtonStatus.ON;
                        }
                        else if (mouseLeft == BUTTONSTATUS.ON)
                        {
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.DOWN);
                            nextStatus = ButtonStatus.DOWN;
                        }
                        else
                        {
                            //クリックを押された後放している時の動作
                            if (mouseLeft == BUTTONSTATUS.LEFT)
                            {
                                if (CurrentStatus == ButtonStatus.DOWN)
                                {
                                    // On the release call the DOWN look is kept whether the result
                                    // is CLICK or ON.
                                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.DOWN);
                                    if (GV.P_Input.GetIsCursolMove() == false)
                                    {
                                        // CLICK cannot repeat on the next call, because
                                        // CurrentStatus is then CLICK rather than DOWN; the sound
                                        // plays once per click.
                                        nextStatus = ButtonStatus.CLICK;
                                        if(Sound!=null)Sound.Play();
                                    }
                                    else
                                    {
                                        nextStatus = ButtonStatus.ON;
                                    }
                                }
                                else
                                {
                                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.ON);
                                    nextStatus = ButtonStatus.ON;
                                }
                            }
                            else
                            {
                                // An unknown mouse state leaves nextStatus at NORMAL and the
                                // vertex set unchanged.
                                MessageBox.Show("この状態は未実装です:JalvirixButton:GetButtonStatus");

                            }

                        }


                    }
                    else
                    {
                        // Outside the hit area the mode picks both the vertex set and overlay
                        // index 0, 1 or 2; a mode outside 0 to 2 keeps the previous vertex set and
                        // overlay index.
                        switch (CurrentNormalMode)
                        {
                            case 0:
                                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL);
                                CurInterfaceTexNum = 0;
                                break;
                            case 1:
                                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL2);
                                CurInterfaceTexNum = 1;
                                break;
                            case 2:
                                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL3);
                                CurInterfaceTexNum = 2;
                                break;
                        }

                        nextStatus = ButtonStatus.NORMAL;
                        IsFirstOn = 0;
                    }


                }
                else
                {
                    switch (CurrentNormalMode)
                    {
                        case 0:
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL);
                            CurInterfaceTexNum = 0;
                            break;
                        case 1:
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL2);
                            CurInterfaceTexNum = 1;
                            break;
                        case 2:
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NORMAL3);
                            CurInterfaceTexNum = 2;
                            break;

                    }
                    nextStatus = ButtonStatus.NORMAL;
                    IsFirstOn = 0;
                }



            }

            // Overlays are drawn after the button graphic on every call, in every state, including
            // no-use and selected.
            ButtonGraph.Draw();
            if (InterfaceTex != null)
            {
                if ( InterfaceTex.Count > CurInterfaceTexNum)
                {
                    InterfaceTex[CurInterfaceTexNum].Draw();
                }
                else
                {
                    InterfaceTex[0].Draw();
                }

            }


            // Storing the result here is what lets the DOWN to CLICK sequence span two calls.
            CurrentStatus = nextStatus;
            return nextStatus;
        }

        //ボタンの状態を返す
        public ButtonStatus GetButtonStatus()
        {
            return CurrentStatus;
        }

        //マウスカーソルがボタン上に乗ったことを返す
        public bool IsCursolOnFirstTime()
        {
            // True only while the hover count is exactly 1, that is on the first call after the
            // cursor enters an active button.
            if (IsFirstOn == 1)
            {
                return true;
            }
            return false;
        }



        //破棄
        public void End()
        {

            // Releases the button texture and every overlay; Dispose has an empty body, so calling
            // Dispose alone releases nothing.
            if (ButtonGraph != null)
            {
                ButtonGraph.End();
            }
            if (InterfaceTex != null)
            {
                for (int i = 0; i < InterfaceTex.Count; i++)
                {
                    InterfaceTex[i].End();
                }
            }

            Dispose();
        }

        public void Dispose()
        {

        }


    }
}
