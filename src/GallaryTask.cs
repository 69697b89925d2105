using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Jalvirix;

namespace RendaVia
{
    public class GallaryTask : Jalvirix.Task
    {
        //１つ１つ
        private int CurEventNum = -1;
        private int CurAtogaki = -1;
        private float EventBackTex_Move;//移動量

        private Tex2D EventBackTex;//背景用テクスチャ
        private Tex2D GallaryBackTex;//ギャラリー背景テクスチャ
        private Tex2D SetteiBackTex;//ギャラリー背景テクスチャ

        private Tex2D[] GallaryTitleTex;//ギャラリー用タイトルテクスチャ
        private Tex2D[] GallaryCommentTex;//ギャラリー用解説文テクスチャ
        private JalvirixButton[] GallaryButton;//ギャラリー用ボタン
        private TextDraw ContentsText;//ギャラリー用解説文

        private EventTextDraw TextForEvent;//イベント画面にてテキスト送りをするテキスト。
        private List<string> Buramen_Text;//イベント画面にてで使用するテキスト。
        private List<string> Settei_Text;//イベント画面にてで使用するテキスト。
        private List<string> Buramen_Path;//イベント画面にてで使用するテキスト。
        private List<string> Settei_Path;//イベント画面にてで使用するテキスト。

        private Tex2D EventTex;//同時に読み込むのはイベント画像一枚のみ。
        private TextDraw[] TitleText;//あとがき画面にて文字を書くもの。同時に読み込むのもイベント画像一枚のみ。
        private JalvirixButton[] MoveButton;

        string[] AtogakiMessage;

        //taskのためのコンストラクタ
        public GallaryTask()
        {
            //taskのmainFunc//taskの関数言語リスト
            base.MainFunc = new taskMainFunc[] //タスクが実行する関数へのデリゲートを格納した配列
            {
                Wait_0,
                Draw_SetteiGarrary_1,
                Draw_BramenGarrary_2,
                Draw_Settei_3,
                Draw_Bramen_4,
                Draw_Atogaki_5
            };

            //描画する背景を作る。
            EventBackTex = new Tex2D(1, "data/tex/global/event_blank_chip.png", 64, 64, 0, 0, 64, 64);
            EventBackTex.SetTexUV(0, 0, 0, 64, 64);
            GallaryBackTex = new Tex2D(1, "data/tex/global/GallaryBack.png", 1024, 1024, 0, 0, 1024, 1024);
            GallaryBackTex.SetTexUV(0, 0, 0, 1024, 1024);

            string[] titles = new string[] { "data/tex/global/GallaryTitle0.png", "data/tex/global/GallaryTitle1.png" };
            GallaryTitleTex = new Tex2D[2];
            for (int i = 0; i < GallaryTitleTex.Length; i++)
            {
                GallaryTitleTex[i] = new Tex2D(1, titles[i], 256, 64, 52, 9, 256, 64);
                GallaryTitleTex[i].SetTexUV(0, 0, 0, 256, 64);
            }


            GallaryButton = new JalvirixButton[40];
            for (int i = 0; i < GallaryButton.Length; i++)
            {
                int width = 52;
                int buffer = 0;
                if (i / 20 >= 1)
                {
                    width += 445;
                    buffer = 580;
                }

                int height = 61 + 29 * i - buffer;
                GallaryButton[i] = new JalvirixButton(4, width, height, 512, 32, 433, 25, CL7M.ButtonClickSound);
                GallaryButton[i].SetTexUV(JalvirixButton.ButtonStatus.NORMAL, 0, 32);
                GallaryButton[i].SetTexUV(JalvirixButton.ButtonStatus.ON, 512, 32);
                GallaryButton[i].SetTexUV(JalvirixButton.ButtonStatus.DOWN, 512, 32);
            }

            string[] Comments = new string[] { "data/tex/global/TitleComment0.png", "data/tex/global/TitleComment1.png" };
            GallaryCommentTex = new Tex2D[2];
            for (int i = 0; i < GallaryCommentTex.Length; i++)
            {
                GallaryCommentTex[i] = new Tex2D(1, Comments[i], 512, 64, 325, 10, 512, 64);
                GallaryCommentTex[i].SetTexUV(0, 0, 0, 512, 64);
            }


            ContentsText = new TextDraw(false, 14, Color.Gray, 0, 0, 100, false);


            Tex2D[] pagetex = new Tex2D[2];
            for (int i = 0; i < pagetex.Length; i++)
            {
                pagetex[i] = new Tex2D(2, 1, 810 + 74 * i, 15, 64, 32);
            }
            pagetex[1].SetTexUV(0, 357, 697, 64, 32);
            pagetex[0].SetTexUV(0, 357, 714, 64, 32);
            MoveButton = new JalvirixButton[2];
            for (int i = 0; i < MoveButton.Length; i++)//﻿ボタンの初期化
            {
                MoveButton[i] = new JalvirixButton(2, 795 + 74 * i, 10, 128, 32, 72, 21, CL7M.ButtonClickSound);
                MoveButton[i].SetInterfaceTex(pagetex[i]);//﻿﻿テクスチャのセット方法└─
                MoveButton[i].SetTexUV(JalvirixButton.ButtonStatus.NORMAL, 357, 616);
                MoveButton[i].SetTexUV(JalvirixButton.ButtonStatus.ON, 357, 643);
                MoveButton[i].SetTexUV(JalvirixButton.ButtonStatus.DOWN, 357, 643);
                MoveButton[i].SetTexUV(JalvirixButton.ButtonStatus.NOUSE_0, 357, 670);
            }

            Buramen_Text = new List<string>();
            Buramen_Path = new List<string>();
            Settei_Text = new List<string>();
            Settei_Path = new List<string>();
            LoadDataList("data/tex/bramen/イベントリスト.txt", Buramen_Text, Buramen_Path);
            LoadDataList("data/tex/settei/イベントリスト.txt", Settei_Text, Settei_Path);

            TitleText = new TextDraw[2];
            TitleText[0] = new TextDraw(false, 19, Color.Black, 230, 18, 100, false);
            TitleText[0].SetMessage("あとがき");
            TitleText[1] = new TextDraw(false, 19, Color.White, 230, 18, 100, false);
            TitleText[1].SetMessage("あとがき");

            AtogakiMessage = new string[3];
            AtogakiMessage[0] = "";
            AtogakiMessage[1] = "";
            AtogakiMessage[2] = "";
        }

        public void Wait_0()
        {
            //設定モードだったら
            ModeChangeSelect();
        }

        private void Draw_SetteiGarrary_1()
        {
            if(ModeChangeSelect()) return;
            DrawListBack(0);
            DrawGallary(0, Settei_Text, Settei_Path);
        }
        private void Draw_BramenGarrary_2()
        {
            if(ModeChangeSelect()) return;
            DrawListBack(1);
            DrawGallary(1, Buramen_Text, Buramen_Path);
        }
        private void Draw_Settei_3()
        {
            DrawEventBack(0);
            DrawEvent(0);
        }
        private void Draw_Bramen_4()
        {
            DrawEventBack(1);
            DrawEvent(1);
        }

        private void Draw_Atogaki_5()
        {
            DrawEventBack(2);
            DrawAtogaki();
        }

        private bool ModeChangeSelect()
        {
            MAINMODE next = CL8MC.GetCurMMode();
            if (FuncNumber == 0)
            {
                if (next == MAINMODE.GALLARY_SETTEI)
                {
                    FuncNumber = 1;
                    Draw_SetteiGarrary_1();
                    return true;
                }
                else if (next == MAINMODE.GALLARY_BRAMEN)
                {
                    FuncNumber = 2;
                    Draw_BramenGarrary_2();
                    return true;
                }
                else if (next == MAINMODE.ATOGAKI)
                {
                    FuncNumber = 5;
                    SetteiBackTex = new Tex2D(1, "data/tex/global/event_blank.png", 1024, 1024, 0, 0, 1024, 1024);
                    SetteiBackTex.SetTexUV(0, 0, 0, 1024, 1024);
                    TextForEvent = new EventTextDraw(70, 70);
                    CurAtogaki = 0;
                    Draw_Atogaki_5();
                    return true;
                }
            }
            else
            {
                //テクスチャの破棄は遷移する時に行われている。
                if (next != MAINMODE.GALLARY_BRAMEN && next != MAINMODE.GALLARY_SETTEI)
                {
                    FuncNumber = 0;
                    return true;
                }
            }
            return false;
        }
        private void DrawListBack(int mode)
        {
            //移動量を増加
            EventBackTex_Move += GV.P_System.GetDeltaTime(true) * 10;
            for (int i = 0; i < 17; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    EventBackTex.ChangePosition(64 * i - EventBackTex_Move, 60 * j - EventBackTex_Move);
                    EventBackTex.Draw();
                }

            }
            if (EventBackTex_Move >= 12) EventBackTex_Move -= 12;//12ピクセル独り歩きしたらリセット

            GallaryTitleTex[mode].Draw();
            GallaryCommentTex[mode].Draw();
        }

        private void DrawEventBack(int mode)//イベント画面用の背景ループを行う。
        {
            //移動量を増加
            EventBackTex_Move += GV.P_System.GetDeltaTime(true) * 10;
            for (int i = 0; i < 17; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    EventBackTex.ChangePosition(64 * i - EventBackTex_Move, 60 * j - EventBackTex_Move);
                    EventBackTex.Draw();
                }

            }
            if (EventBackTex_Move >= 12) EventBackTex_Move -= 12;//12ピクセル独り歩きしたらリセット

        }
        private void DrawGallary(int mode, List<string> contents, List<string> path)
        {
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
            {
                CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
            }
            for (int i = 0; i < GallaryButton.Length; i++)//﻿JalvirixButtonの描画
            {
                if (GallaryButton[i].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK && i < contents.Count && (mode == 0 || path[i] != ""))
                {
                    FuncNumber += 2;
                    TextForEvent = new EventTextDraw(50, 50);
                    if (path[i] != "" && mode == 1)
                    {
                        CurEventNum = i;
                        EventTex = new Tex2D(1, "data/tex/" + path[CurEventNum], 1024, 1024, 0, -5, 1024, 1024);
                        EventTex.SetTexUV(0, 0, 0, 1024, 1024);
                    }
                    if (mode == 0)
                    {
                        SetteiBackTex = new Tex2D(1, "data/tex/global/event_blank.png", 1024, 1024, 0, 0, 1024, 1024);
                        SetteiBackTex.SetTexUV(0, 0, 0, 1024, 1024);
                        CurEventNum = i;
                        EventTex = new Tex2D(1, "data/tex/settei/" + CurEventNum.ToString() + ".png", 1024, 512, 100, 100, 1024, 512);
                        EventTex.SetTexUV(0, 0, 0, 1024, 512);

                        TextForEvent.SetMessage(MD.GetString(DDT.STORY_EVENT, i, 0));//テキスト送り開始
                    }
                }
                int width = 56;//文字列用
                int buffer = 0;
                if (i / 20 == 1)
                {
                    width += 445;
                    buffer = 580;
                }
                int height = 68 + 29 * i - buffer;

                string Contents = "";
                if (i <= 8) Contents = "0" + (i + 1).ToString() + ":";
                else Contents = (i + 1).ToString() + ":";
                if (i < contents.Count)
                {
                    Contents += contents[i];//文章の差し替え
                }

                ContentsText.SetMessage(Contents);
                ContentsText.ChangePosition(width, height);
                ContentsText.Draw();
            }

        }

        private void DrawEvent(int mode)
        {
            bool is_click = false;

            int count = Settei_Text.Count;
            if (mode == 1) count = Buramen_Text.Count;
            for (int i = 0; i < MoveButton.Length; i++)
            {
                //文字送りボタンのステータスの確定▽
                if (i == 0 && CurEventNum == 0)
                {
                    MoveButton[i].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                }
                else if (i == 0 && CurEventNum != 0 && MoveButton[i].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
                {
                    MoveButton[i].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
                }
                if (i == 1 && CurEventNum == count - 1)
                {
                    MoveButton[i].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                }
                else if (i == 1 && CurEventNum != count - 1 && MoveButton[i].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
                {
                    MoveButton[i].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);

                }
                //ボタンステータスの確定▲
                //ボタンの動き
                if (MoveButton[i].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK)
                {
                    is_click = true;
                    if (i == 0)
                    {
                        CurEventNum--;
                    }
                    if (i == 1)
                    {
                        CurEventNum++;
                    }


                    if (mode == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("未実装処理です(設定・世界観モード)");
                    }
                    else if (mode == 1)
                    {
                        EventTex.End();
                        EventTex = new Tex2D(1, "data/tex/" + Buramen_Path[CurEventNum], 1024, 1024, 0, -5, 1024, 1024);
                        EventTex.SetTexUV(0, 0, 0, 1024, 1024);
                    }
                }
            }

            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT && !is_click)//戻るボタン、現在は右クリック
            {
                if (mode == 0)
                {
                    SetteiBackTex.Draw();
                    TextForEvent.Draw();
                }
                EventTex.Draw();
                if (EventTex != null) EventTex.End();
                if (TextForEvent != null) TextForEvent.End();
                if (SetteiBackTex != null) SetteiBackTex.End();
                FuncNumber -= 2;

            }
            else
            {
                if (mode == 0)
                {
                    SetteiBackTex.Draw();
                    TextForEvent.Draw();
                }
                EventTex.Draw();
            }

        }

        private void DrawAtogaki()
        {
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
            {
                CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);//テクスチャの破棄は遷移する時に行われている
                FuncNumber = 0;
            }
            else if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                CL7M.ButtonClickSound.Play();
                CurAtogaki++;
                if (AtogakiMessage.Length == CurAtogaki)
                {
                    CurAtogaki--;
                    CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
                    FuncNumber = 0;
                }
            }

            SetteiBackTex.Draw();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (!(i == 1 && j == 1))
                    {
                        TitleText[0].ChangePosition(229 + i, 17 + j);
                        TitleText[0].Draw();
                    }
                }
            }
            TitleText[1].Draw();
            TextForEvent.SetMessage(AtogakiMessage[CurAtogaki]);
            TextForEvent.Draw();
        }


        //コレクションボックス用のリストを取得する。
        private void LoadDataList(string listfile_path, List<string> contents_list, List<string> path_list)
        {
            JalvirixSR sr = new JalvirixSR(listfile_path);
            sr.Read();//コメント読み飛ばし
            sr.Read();//コメント読み飛ばし

            while (true)
            {
                string str = sr.Read(1);
                if (str == "End" || str == null) break;
                contents_list.Add(sr.SplitData[1]);
                path_list.Add(sr.SplitData[2]);
            }
            sr.End();
        }
        //後片付け
        public override void End()
        {
            if (EventBackTex != null) EventBackTex.End();
            if (GallaryBackTex != null) GallaryBackTex.End();
            if (SetteiBackTex != null) SetteiBackTex.End();
            if (ContentsText != null) ContentsText.End();
            {
                for(int i = 0; i < GallaryTitleTex.Length; i++)
                {
                    GallaryTitleTex[i].End();
                }
            }
            {
                for (int i = 0; i < GallaryButton.Length; i++)
                {
                    GallaryButton[i].End();
                }
            }
            {
                for (int i = 0; i < GallaryCommentTex.Length; i++)
                {
                    GallaryCommentTex[i].End();
                }
            }

            if (Buramen_Path != null) Buramen_Path.Clear();
            if (Buramen_Text != null) Buramen_Text.Clear();

            if (Settei_Text != null) Settei_Text.Clear();
            if (Settei_Path != null) Settei_Path.Clear();

            if (EventTex != null) EventTex.End();
            if (TextForEvent != null) TextForEvent.End();

            if (TitleText != null)
            {
                for (int i = 0; i < TitleText.Length; i++) TitleText[i].End();
            }
            
            {
                if (MoveButton != null)
                {
                    for (int i = 0; i < MoveButton.Length; i++)
                    {
                        //使用しているとダメ
                        MoveButton[i].End();
                    }
                    MoveButton = null;
                }
            }

            base.End();

        }

    }
}
