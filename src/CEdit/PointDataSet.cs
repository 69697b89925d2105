/*
 * Two editor overlays, called once per frame, that show and change string fields of a CD3Data
 * record set, writing every change back through New_SetDataFromGameWindow. PointDataSet draws a
 * 32-pixel marker or label at each data set's stored X/Y, shifted by a scroll correction. Arrow
 * keys cycle it between three modes: dragging the selected point and toggling its adjacency links,
 * showing point indices, or typing an integer into one chosen field. TexSupportClass reads texture
 * parameters from data set 0 of option 0 and rebuilds a sample Tex2D whenever they change. It lets
 * the mouse and arrow keys adjust position and UV, and writes matching constructor code back into
 * a code field. Both act only when CEditGLOBAL.MainDataIndex equals their own main data index and
 * a data set and option are selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using Jalvirix;


namespace CEdit
{
    public class PointDataSet : IDisposable
    {
        /// <summary>
        /// Record store that every read and write in this class goes through.
        /// </summary>
        private CD3Data BaseData;
        /// <summary>
        /// Main data index this editor serves; DrawPointData does nothing unless
        /// CEditGLOBAL.MainDataIndex equals it.
        /// </summary>
        private int E_MD_Num = -1;
        /// <summary>
        /// Column indices of the X and Y fields inside each data set's Data list; those fields are
        /// parsed with int.Parse, so a non-numeric value throws.
        /// </summary>
        private int E_DS_X = -1;
        private int E_DS_Y = -1;
        /// <summary>
        /// First column of the link slots and how many slots follow it; each slot holds another
        /// data set's index as text, or "-1" for empty.
        /// </summary>
        private int E_DS_LinkStart = -1;
        private int E_DS_NumLinkData = -1;
        private int E_DS_Syozoku = -1;

        /// <summary>
        /// Mode selector: -1 is drag/link editing, -2 is point-number display, and 0 to
        /// Format.Count-1 edits that field directly. With Format.Count 3, Right goes -1→0→1→2→-1,
        /// and Left goes -1→-2→2→1→0→-1, so -2 is reached only with Left.
        /// </summary>
        private int CurTextBox = -1;

        /// <summary>
        /// Text typed so far, re-read from the input system each frame in the number and field
        /// modes.
        /// </summary>
        private string InputNumber = "";



        /// <summary>
        /// Marker sprite whose four UV slots the constructor sets to consecutive 32-pixel cells
        /// along the top row of the image; EditPointPosiAndLink picks slot 0 while dragging, 2 for
        /// selected or hovered, and 1 for linked points.
        /// </summary>
        public Jalvirix.Tex2D InfoTex;
        /// <summary>
        /// Label drawers indexed by colour: 0 blue for normal text and outlines, 1 red for the
        /// hovered point, 3 white for text filled over an outline.
        /// </summary>
        public Jalvirix.TextDraw[] InfoText;

        private Jalvirix.TextDraw MessageText;



        /// <summary>
        /// All int arguments are column positions within a data set's Data list, except md_num,
        /// which is the main data index.
        /// </summary>
        public PointDataSet(CD3Data basedata, int md_num, int ds_x, int ds_y, int ds_syozoku, int ds_link, int numlinkdata)
        {
            this.BaseData = basedata;
            this.E_MD_Num = md_num;
            this.E_DS_X = ds_x;
            this.E_DS_Y = ds_y;
            this.E_DS_Syozoku = ds_syozoku;
            this.E_DS_LinkStart = ds_link;
            this.E_DS_NumLinkData = numlinkdata;

            // Four-slot sprite from edit.png; each slot is then pointed at its own 32x32 cell.
            this.InfoTex = new Jalvirix.Tex2D(4, "data/tex/edit/edit.png", 256, 256, 0, 0, 32, 32);
            for (int i = 0; i < 4; ++i)
            {
                this.InfoTex.SetTexUV(i, 32 * i, 0, 32, 32);
            }

            // Mode header shown near the bottom left of the window.
            this.MessageText = new TextDraw(false, 14, Color.Red, 10, 560, 150, false);


            this.InfoText = new TextDraw[4];
            this.InfoText[0] = new TextDraw(false, 12, Color.Blue, 0, 0, 100, false);
            this.InfoText[1] = new TextDraw(false, 12, Color.Red, 0, 0, 100, false);
            this.InfoText[2] = new TextDraw(false, 12, Color.Black, 0, 0, 100, false);
            this.InfoText[3] = new TextDraw(false, 12, Color.White, 0, 0, 100, false);

        }


        /// <summary>
        /// Per-frame entry point; hosei_x/hosei_y are the scroll offset subtracted from stored
        /// coordinates to get screen coordinates.
        /// </summary>
        public void DrawPointData(int hosei_x, int hosei_y)
        {
            if((CEditGLOBAL.MainDataIndex != this.E_MD_Num) || (CEditGLOBAL.DataSetIndex == -1))
            {
                return;
            }


            // CurOpNum of -1 means no option is chosen, and the edit modes index OpList by it.
            if(this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum == -1)
            {
                return;
            }

            CD3Data.MainData2 cur_main_data2;

            cur_main_data2 = this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex];

            // Mode keys act only while P_System reports the window active.
            if ((GV.P_Input.GetKeybordData(KEYBOARDDATA.LEFT, true) == BUTTONSTATUS.LEFT) && (GV.P_System.IsActive_Before()))
            {
                this.CurTextBox--;
                // Clearing typed input on every mode change keeps text meant for one field from
                // being applied to the next.
                GV.P_Input.ResetKeyboardString();
                // Stepping left from -2 lands on -3, which wraps round to the last field.
                if (this.CurTextBox == -3)
                {
                    this.CurTextBox = cur_main_data2.Format.Count - 1; 
                }
            }
            else if((GV.P_Input.GetKeybordData(KEYBOARDDATA.RIGHT, true) == BUTTONSTATUS.LEFT) && (GV.P_System.IsActive_Before()))
            {
                this.CurTextBox++;
                GV.P_Input.ResetKeyboardString();
                if (this.CurTextBox == cur_main_data2.Format.Count)
                {
                    this.CurTextBox = -1; 
                }

            }


            // Exactly one mode handler runs per frame, chosen by CurTextBox.
            if(this.CurTextBox == -1)
            {
                this.EditPointPosiAndLink(hosei_x, hosei_y);
            }
            else if (this.CurTextBox == -2)
            {
                this.ShowPointNumber(hosei_x, hosei_y);
            }
            else
            {
                this.EditTextDirect(hosei_x, hosei_y);
            }


            return ;
        }

        /// <summary>
        /// Draws each data set's index at its point, in red when the cursor is over it. Typed text
        /// is shown in the header but is never written.
        /// </summary>
        private void ShowPointNumber(int hosei_x, int hosei_y)
        {

            CD3Data.MainData2 cur_main_data2;
            Point m_po;

            cur_main_data2 = this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex];
            m_po = GV.P_Input.GetCurPoint();



            BUTTONSTATUS keyon;

            keyon = GV.P_Input.GetKeybordData(KEYBOARDDATA.ENTER, true);
            this.InputNumber = GV.P_Input.GetKeyboardString();


            // The header is hidden in outline mode, here and in EditTextDirect.
            if (!CEditGLOBAL.EditPD_IsMojiSotowaku)
            {
                this.MessageText.SetMessage("★★★ポイント番号表示★★★\n" + this.InputNumber, false);
                this.MessageText.Draw();
            }



            for (int s = 0; s < this.BaseData.GetSubDataNum(this.E_MD_Num); ++s)
            {
                int color = 0;
                int dx, dy;

                // Positions always come from option 0, whatever option is current. Example: stored
                // X "500" with hosei_x 200 puts the label at screen x 300.
                dx = (-hosei_x) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[s].Data[this.E_DS_X]);
                dy = (-hosei_y) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[s].Data[this.E_DS_Y]);

                string text = s.ToString();

                // Strict comparisons, so a cursor exactly on the box edge does not count as
                // hovering.
                if((dx < m_po.X) && (m_po.X < (dx + 32)) && (dy < m_po.Y) && (m_po.Y < (dy + 32)))
                {
                    color = 1;
                }

                this.InfoText[color].SetMessage(text, false);
                // In outline mode the text is drawn in blue at the eight surrounding one-pixel
                // offsets, then in white at the centre, so the red hover colour is not shown.
                if (CEditGLOBAL.EditPD_IsMojiSotowaku)
                {
                    this.InfoText[0].SetMessage(text, false);
                    this.InfoText[3].SetMessage(text, false);


                    for (int x = -1; x < 2; ++x)
                    {
                        for (int y = -1; y < 2; ++y)
                        {
                            if ((x != 0) || (y != 0))
                            {
                                this.InfoText[0].ChangePosition(dx + CEditGLOBAL.EditPD_MojiHosei_X + x, dy + CEditGLOBAL.EditPD_MojiHosei_Y + y);
                                this.InfoText[0].Draw();
                            }
                        }
                    }

                    this.InfoText[3].ChangePosition(dx + CEditGLOBAL.EditPD_MojiHosei_X, dy + CEditGLOBAL.EditPD_MojiHosei_Y);
                    this.InfoText[3].Draw();
                }
                else
                {
                    this.InfoText[color].ChangePosition(dx + CEditGLOBAL.EditPD_MojiHosei_X, dy + CEditGLOBAL.EditPD_MojiHosei_Y);
                    this.InfoText[color].Draw();
                }

            }
        }

        /// <summary>
        /// Shows the value of field CurTextBox for each data set. Pressing Enter while hovering a
        /// point writes the typed integer into that point's field.
        /// </summary>
        private void EditTextDirect(int hosei_x, int hosei_y)
        {

            CD3Data.MainData2 cur_main_data2;

            cur_main_data2 = this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex];
            Point m_po = GV.P_Input.GetCurPoint();
            BUTTONSTATUS keyon;

            keyon = GV.P_Input.GetKeybordData(KEYBOARDDATA.ENTER, true);
            this.InputNumber = GV.P_Input.GetKeyboardString();

            if (!CEditGLOBAL.EditPD_IsMojiSotowaku)
            {
                // Header names the edited field from Format and its index, followed by the typed
                // text.
                this.MessageText.SetMessage("★★★テキストデータ直接編集★★★\n編集中データ：" + cur_main_data2.Format[CurTextBox].Name + "( " + CurTextBox.ToString() + ")　　右ドラッグ：座標セット、Z:隣接エリアのセット\n"
                      + this.InputNumber, false);
                this.MessageText.Draw();
            }

            for (int s = 0; s < this.BaseData.GetSubDataNum(this.E_MD_Num); ++s)
            {
                int color = 0;
                int dx, dy;

                dx = (-hosei_x) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[s].Data[this.E_DS_X]);
                dy = (-hosei_y) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[s].Data[this.E_DS_Y]);

                // The label text comes from the current option, while its position still comes
                // from option 0.
                string text = cur_main_data2.OpList[cur_main_data2.CurOpNum].DataSet[s].Data[this.CurTextBox];

                // Points whose screen position lies outside 0..1024 by 0..768 (bounds inclusive)
                // are skipped, so they can neither be drawn nor edited.
                if ((dx < 0) || (1024 < dx) || (dy < 0) || (768 < dy))
                {
                    continue;
                }

                if ((dx < m_po.X) && (m_po.X < (dx + 32)) && (dy < m_po.Y) && (m_po.Y < (dy + 32)))
                {
                    color = 1;
                }

                // Only the hovered point receives the typed value.
                if((color == 1) && (keyon == BUTTONSTATUS.LEFT))
                {
                    int i;
                    // Input that is not an integer is dropped. A valid one is written in
                    // normalised form, so "007" is stored as "7".
                    if(int.TryParse(this.InputNumber, out i))
                    {
                        this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, s, this.CurTextBox, i.ToString());
                    }
                    // Input is cleared after Enter on a hovered point even when nothing was
                    // written.
                    GV.P_Input.ResetKeyboardString();
                }

                this.InfoText[color].SetMessage(text, false);

                if (CEditGLOBAL.EditPD_IsMojiSotowaku)
                {
                    this.InfoText[0].SetMessage(text, false);
                    this.InfoText[3].SetMessage(text, false);


                    for (int x = -1; x < 2; ++x)
                    {
                        for (int y = -1; y < 2; ++y)
                        {
                            if ((x != 0) || (y != 0))
                            {
                                this.InfoText[0].ChangePosition(dx + CEditGLOBAL.EditPD_MojiHosei_X + x, dy + CEditGLOBAL.EditPD_MojiHosei_Y + y);
                                this.InfoText[0].Draw();
                            }
                        }
                    }

                    this.InfoText[3].ChangePosition(dx + CEditGLOBAL.EditPD_MojiHosei_X, dy + CEditGLOBAL.EditPD_MojiHosei_Y);
                    this.InfoText[3].Draw();
                }
                else { 
                this.InfoText[color].ChangePosition(dx + CEditGLOBAL.EditPD_MojiHosei_X, dy + CEditGLOBAL.EditPD_MojiHosei_Y);
                this.InfoText[color].Draw();
                }


            }


        }

        /// <summary>
        /// Drag/link mode. Only the selected point, the hovered point and points listed in the
        /// selected point's link slots get a marker.
        /// </summary>
        private void EditPointPosiAndLink(int hosei_x, int hosei_y)
        {
            BUTTONSTATUS keyon;
            keyon =GV.P_Input.GetKeybordData(KEYBOARDDATA.Z, true);

            BUTTONSTATUS keyup;
            keyup = GV.P_Input.GetKeybordData(KEYBOARDDATA.X, true);

            // Selected data set, taken from the global index that DrawPointData has already
            // checked is not -1.
            int m_sele = CEditGLOBAL.DataSetIndex;
            int m_cur_exam = -1;
            // Becomes true while the left mouse button reports ON; it then moves the selected
            // point to the cursor.
            bool m_drag_mv = false;


            CD3Data.MainData2.OptionSet option;
            // Link slots are read from the current option, while positions come from option 0.
            option = this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex].OpList[this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum];

            this.MessageText.SetMessage("★★★ポイントデータ編集中★★★　　右ドラッグ：座標セット、Z:隣接エリアのセット、X:カーソルエリアの選択　", false);
            this.MessageText.Draw();

            BUTTONSTATUS status;

            status = GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT);

            if (status == BUTTONSTATUS.ON)
            {
                m_drag_mv = true;
            }

            System.Drawing.Point m_po = GV.P_Input.GetCurPoint();

            // First pass: find the hovered point. The lowest index wins when markers overlap, and
            // the value stays -1 if none is hovered.
            for (int num = 0; num < this.BaseData.GetSubDataNum(this.E_MD_Num); num++)
            {
                int dx = (-hosei_x) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[num].Data[this.E_DS_X]);
                int dy = (-hosei_y) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[num].Data[this.E_DS_Y]);


                if ((dx < m_po.X) && ((dx + 32) > m_po.X) && (dy < m_po.Y) && ((dy + 32) > m_po.Y))
                {
                    m_cur_exam = num;
                    break;
                }

            }

            // Second pass: decide per point whether and how to draw its marker.
            for (int num = 0; num < this.BaseData.GetSubDataNum(this.E_MD_Num); num++)
            {

                bool draw = false;

                int dx = (-hosei_x) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[num].Data[this.E_DS_X]);
                int dy = (-hosei_y) + int.Parse(this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[num].Data[this.E_DS_Y]);

                // The selected branch is checked first, so a selected point that is also hovered
                // never takes the Z or X actions and cannot be linked to itself.
                if (m_sele == num)
                {
                    draw = true;

                    if (m_drag_mv)
                    {
                        int new_x, new_y;
                        // Adds the scroll offset back so the stored value is in world coordinates.
                        // Example: cursor x 300 with hosei_x 200 stores "500".
                        new_x = m_po.X + hosei_x;
                        new_y = m_po.Y + hosei_y;

                        this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, m_sele, this.E_DS_X, new_x.ToString());
                        this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, m_sele, this.E_DS_Y, new_y.ToString());

                        this.InfoTex.ChangeUseVertexNum(0);
                    }
                    else
                    {
                        this.InfoTex.ChangeUseVertexNum(2);
                    }
                }
                else if (m_cur_exam == num)
                {
                    this.InfoTex.ChangeUseVertexNum(2);

                    draw = true;

                    // Z toggles a link from the selected point to the hovered one, then
                    // de-duplicates the slots and sorts them. A screen capture is saved to
                    // data/aag.bmp first, on every press.
                    if(keyon == BUTTONSTATUS.LEFT)
                    {
                        //ここで隣接リンク構成を行う。
                        JalvirixFunc.SaveCapture("data/aag.bmp");

                        // Snapshot of the link slots taken before any change, used only to decide
                        // whether this is a new link.
                        int [] values = new int[this.E_DS_NumLinkData];
                        for(int i = 0; i < this.E_DS_NumLinkData; ++i)
                        {
                            values[i] = int.Parse(option.DataSet[m_sele].Data[this.E_DS_LinkStart + i]);
                        }

                        bool isNewLink = true;

                        // Every slot already holding the hovered index is cleared to "-1", so
                        // pressing Z again removes the link.
                        for(int i = 0; i < values.Length; ++i)
                        {
                            if(values[i] == num)
                            {
                                isNewLink = false;
                                this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, m_sele, this.E_DS_LinkStart + i, "-1");
                            }
                        }

                        if (isNewLink)
                        {
                            for(int i = this.E_DS_LinkStart; i <(this.E_DS_LinkStart + this.E_DS_NumLinkData); ++i)
                            {
                                int link = int.Parse(option.DataSet[m_sele].Data[i]);
                                // Writes into the first "-1" slot; if none is empty, the last slot
                                // is overwritten. Example with 4 slots [3,-1,5,-1]: hovering 7
                                // gives [3,7,5,-1], while a full [3,4,5,6] becomes [3,4,5,7].
                                if((link == -1) || (i == ((this.E_DS_LinkStart + this.E_DS_NumLinkData)  -1)))
                                {
                                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, m_sele, i, m_cur_exam.ToString());
                                    break;
                                }
                            }
                        }

                        //ここからソーティング。
                        for (int i = 0; i < this.E_DS_NumLinkData; ++i)
                        {
                            // Re-reads the slots after the write above, so the sort works on the
                            // updated list.
                            values[i] = int.Parse(option.DataSet[m_sele].Data[this.E_DS_LinkStart + i]);
                        }

                        // Each value repeated later in the array has its later copies replaced by
                        // -1; the continue has no effect.
                        for(int sa = 0; sa < values.Length; ++sa)
                        {
                            for(int sb = sa+1; sb < values.Length; ++sb)
                            {
                                if(values[sa] == values[sb])
                                {
                                    values[sb] = -1;
                                    continue;
                                }
                            }
                        }


                        // Exchange sort: ascending, with -1 moved to the end. Example: [5,-1,3,-1]
                        // becomes [3,-1,5,-1], then [3,5,-1,-1].
                        for (int sa = 0; sa < values.Length; ++sa)
                        {
                            for (int sb = sa + 1; sb < values.Length; ++sb)
                            {
                                if (((values[sa] > values[sb]) && (values[sb] != -1)) || ((values[sa] == -1) ))
                                {
                                    int v = values[sa];
                                    values[sa] = values[sb];
                                    values[sb] = v;
                                }
                            }
                        }

                        //もとに戻す動作
                        for(int sa = 0; sa < this.E_DS_NumLinkData; ++sa)
                        {
                            // Writes back all slots, including ones the sort left unchanged.
                            this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, m_sele, (this.E_DS_LinkStart + sa), values[sa].ToString());
                        }
                    }


                    // X opens the hovered data set in the dialog through New_SelectDS_ForDialog.
                    if (keyup == BUTTONSTATUS.LEFT)
                    {
                        if (m_cur_exam != -1)
                        {
                            this.BaseData.New_SelectDS_ForDialog(m_cur_exam);
                        }
                    }

                }
                else
                {
                    //ここで、m_sele との隣接リンク関係にたってるかどうか。
                    for (int sa = this.E_DS_LinkStart; sa < (this.E_DS_LinkStart + this.E_DS_NumLinkData); ++sa)
                    {
                        // Compares the stored text with the index as text, so a slot holding "05"
                        // would not match point 5.
                        if (option.DataSet[m_sele].Data[sa] == num.ToString())
                        {
                            this.InfoTex.ChangeUseVertexNum(1);
                            draw = true;
                            break;
                        }
                    }
                }

                // Points that are neither selected, hovered nor linked draw nothing.
                if (draw)
                {
                    this.InfoTex.ChangePosition(dx, dy);
                    this.InfoTex.Draw();
                }

            }

            return;
        }


        /// <summary>
        /// Releases the sprite and every text drawer, then calls Dispose. The drawers are not
        /// usable afterwards.
        /// </summary>
        public void End()
        {
            if (this.InfoTex != null)
            {
                this.InfoTex.End();
            }

            if (this.MessageText != null)
            {
                this.MessageText.End();
            }

            if (this.InfoText != null)
            {
                for (int i = 0; i < this.InfoText.Length; ++i)
                {
                    this.InfoText[i].End();
                }
            }


            this.Dispose();
            return;
        }

        public void Dispose()
        {
            return;
        }
    }

    /// <summary>
    /// Texture placement helper tied to one main data index. It edits data set 0 of option 0 and
    /// keeps a cached copy of the last texture parameters it applied.
    /// </summary>
    public class TexSupportClass : IDisposable
    {
        private CD3Data BaseData;

        /// <summary>
        /// Column positions inside data set 0's Data list. The constructor replaces every default,
        /// including the 32 width and height.
        /// </summary>
        private int E_MD_Num = -1;
        private int E_DS_GLOTEX_NUM = -1;
        private int E_DS_PO_X = -1;
        private int E_DS_PO_Y = -1;
        private int E_DS_WIDTH = 32;
        private int E_DS_HEIGHT = 32;
        private int E_DS_U = -1;
        private int E_DS_V = -1;
        private int E_DS_Code = -1;

        /// <summary>
        /// Parameters the current SampleTex was built with. InputForTexDataHantei compares against
        /// them and refreshes them.
        /// </summary>
        private int Tex_GloNum = -2;
        private int Tex_Width = 32;
        private int Tex_Height = 32;
        private int Tex_U;
        private int Tex_V;
        /// <summary>
        /// Filled by TryParse in SampleTexDraw each frame and used by GetCode for the position in
        /// the generated code.
        /// </summary>
        private int Tex_Po_X;
        private int Tex_Po_Y;

        public Jalvirix.Tex2D SampleTex;

        private TextDraw MessageText;

        public TexSupportClass(CD3Data b_data, int md, int g_tex, int po_x, int po_y, int width, int height, int u, int v, int code_text_box)
        {
            this.BaseData = b_data;
            this.E_MD_Num = md;

            this.E_DS_GLOTEX_NUM = g_tex;
            this.E_DS_PO_X = po_x;
            this.E_DS_PO_Y = po_y;
            this.E_DS_WIDTH = width;
            this.E_DS_HEIGHT = height;
            this.E_DS_U = u;
            this.E_DS_V = v;
            this.E_DS_Code = code_text_box;

            // The header text is fixed and set once here; EditFunc only draws it.
            this.MessageText = new TextDraw(false, 14, Color.Red, 10, 700, 150, false);
            this.MessageText.SetMessage("★★★Texture Support処理　動作中★★★" , false);
        }

        /// <summary>
        /// Per-frame entry point with the same main data, data set and option guards as
        /// DrawPointData.
        /// </summary>
        public void EditFunc()
        {
            if ((CEditGLOBAL.MainDataIndex != this.E_MD_Num) || (CEditGLOBAL.DataSetIndex == -1))
            {
                return;
            }

            if (this.BaseData.Main_Data2[CEditGLOBAL.MainDataIndex].CurOpNum == -1)
            {
                return;
            }

            this.MessageText.Draw();
            this.SampleTexDraw();
        }

        /// <summary>
        /// Reads and writes data set 0 of option 0 only, whichever data set is currently selected.
        /// </summary>
        public void SampleTexDraw()
        {
            List<string> opdata;
            opdata = this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[0].Data;

            // On a change, the old sprite is ended before the new one is made, so only one sample
            // texture is alive at a time.
            if (InputForTexDataHantei())
            {
                if (this.SampleTex != null)
                {
                    this.SampleTex.End();
                }

                // Built at (0,0); the actual position is applied with ChangePosition just before
                // each draw.
                this.SampleTex = new Tex2D(this.Tex_GloNum, 1, 0, 0,this.Tex_Width, this.Tex_Height);
                this.SampleTex.SetTexUV(0,this.Tex_U, this.Tex_V, this.Tex_Width, this.Tex_Height);
            }

            if(this.SampleTex != null)
            {
                // Holding the right mouse button stores the raw cursor position as the sample's
                // position, with no scroll correction.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
                {
                    System.Drawing.Point po;
                    po = GV.P_Input.GetCurPoint();
                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_PO_X, po.X.ToString());
                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_PO_Y, po.Y.ToString());

                }

                // Arrow keys nudge the stored U/V by one pixel from the cached values. Up lowers V
                // and Down raises it. The sprite changes on the next call, once
                // InputForTexDataHantei reads the new value back; a negative result is rejected
                // there and the old sprite stays.
                if(GV.P_Input.GetKeybordData(KEYBOARDDATA.RIGHT, true) == BUTTONSTATUS.LEFT)
                {
                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_U, (Tex_U + 1).ToString() );
                }
                if (GV.P_Input.GetKeybordData(KEYBOARDDATA.LEFT, true) == BUTTONSTATUS.LEFT)
                {
                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_U, (Tex_U - 1).ToString());
                }
                if (GV.P_Input.GetKeybordData(KEYBOARDDATA.UP, true) == BUTTONSTATUS.LEFT)
                {
                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_V, (Tex_V - 1).ToString());
                }
                if (GV.P_Input.GetKeybordData(KEYBOARDDATA.DOWN, true) == BUTTONSTATUS.LEFT)
                {
                    this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_V, (Tex_V + 1).ToString());
                }

                // On a parse failure the position is left at 0 and the method returns before
                // drawing or writing code.
                if (!int.TryParse(opdata[this.E_DS_PO_X], out Tex_Po_X) || !int.TryParse(opdata[this.E_DS_PO_Y], out Tex_Po_Y))
                {
                    return;
                }
                this.SampleTex.ChangePosition(Tex_Po_X, Tex_Po_Y);
                this.SampleTex.Draw();



                // Regenerates the code field every frame the sample is drawn.
                this.BaseData.New_SetDataFromGameWindow(this.E_MD_Num, 0, this.E_DS_Code, GetCode());
            }
            return;
        }

        /// <summary>
        /// Returns true only when all seven fields parse as integers, pass the range checks and
        /// differ from the cache. In that case it also updates the cache. Example: after a U change
        /// from 0 to 1, the first call returns true and later calls return false until something
        /// changes again.
        /// </summary>
        private bool InputForTexDataHantei()
        {
            {
                List<string> opdata;
                opdata = this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[0].Data;
                int i;
                if (!int.TryParse(opdata[this.E_DS_GLOTEX_NUM], out i))
                {
                    return false;
                }
                if (!int.TryParse(opdata[this.E_DS_HEIGHT], out i))
                {
                    return false;
                }

                if (!int.TryParse(opdata[this.E_DS_WIDTH], out i))
                {
                    return false;
                }

                if (!int.TryParse(opdata[this.E_DS_PO_X], out i))
                {
                    return false;
                }

                if (!int.TryParse(opdata[this.E_DS_PO_Y], out i))
                {
                    return false;
                }

                if (!int.TryParse(opdata[this.E_DS_U], out i))
                {
                    return false;
                }

                if (!int.TryParse(opdata[this.E_DS_V], out i))
                {
                    return false;
                }



                //実際の処理



                int texnum = int.Parse(opdata[this.E_DS_GLOTEX_NUM]);
                int height = int.Parse(opdata[this.E_DS_HEIGHT]);
                int width = int.Parse(opdata[this.E_DS_WIDTH]);
                int u = int.Parse(opdata[this.E_DS_U]);
                int v = int.Parse(opdata[this.E_DS_V]);

                // The texture number must be below SystemTexture.Length, width and height must be
                // positive, and U and V must not be negative.
                if ((texnum >= GV.VARIABLE.SystemTexture.Length) || (height <= 0) || (width <= 0) || (u < 0) || (v < 0))
                {
                    return false;
                }
                // Unchanged values return false, so the sprite is not rebuilt every frame.
                if ((texnum == this.Tex_GloNum) && (height == this.Tex_Height) && (width == this.Tex_Width) &&
                    (u == this.Tex_U) && (v == this.Tex_V))
                {
                    return false;
                }

                this.Tex_GloNum = texnum;
                this.Tex_Height = height;
                this.Tex_Width = width;
                this.Tex_U = u;
                this.Tex_V = v;

                return true;
            }
        }

        /// <summary>
        /// Builds two C# statements, using data set 0's Name as the variable name. Example: Name
        /// "tex", texture 3, position 10,20, size 64x32, UV 0,32 gives "tex = new Tex2D(3, 1, 10,
        /// 20, 64, 32);" then "tex.SetTexUV(0, 0, 32, 64, 32);".
        /// </summary>
        public string GetCode()
        {
            string opname;
            opname = this.BaseData.Main_Data2[this.E_MD_Num].OpList[0].DataSet[0].Name;

            string m_code;

            m_code = opname + " = new Tex2D(" + this.Tex_GloNum.ToString() + ", 1, " + this.Tex_Po_X.ToString() + ", " + this.Tex_Po_Y.ToString()
                + ", " + this.Tex_Width.ToString() + ", " + this.Tex_Height.ToString() + ");";

            m_code += "\r\n" + opname + ".SetTexUV(0, " + this.Tex_U.ToString() + ", " + this.Tex_V.ToString() + ", "
                + this.Tex_Width.ToString() + ", " + this.Tex_Height.ToString() + ");";

            return m_code;
        }


        /// <summary>
        /// Calls only Dispose; SampleTex and MessageText are not ended here.
        /// </summary>
        public void End()
        {
            this.Dispose();
            return;
        }

        public void Dispose()
        {
            return;
        }
    }
}
