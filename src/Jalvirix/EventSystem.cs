/*
 * Shows a paged event viewer and loads simple event scripts from Shift_JIS text files. EventSystem
 * reads a CSV through EventControlData, which builds four parallel lists with one entry per row.
 * CurPageNum indexes into all four lists at once. Each Draw call draws the background textures,
 * then the page image, then the previous and next buttons, then the foreground textures, then the
 * title and the body text. A button click moves CurPageNum and swaps the page image for the file
 * chosen by that row's TexNum. EVENTSCRIPT reads a header of texture declarations, followed by
 * Text and Change commands, into a list of EventScriptData entries. Its Draw and Next methods have
 * empty bodies.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.Direct3DX;

using Microsoft.DirectX.DirectSound;

using static Jalvirix.GV;

namespace Jalvirix
{
	public class EventSystem
	{
		private Tex2D[] BackTex;		//背景
		private Tex2D[] FrontTex;		//フォアグラウンド
		private JalvirixButton[] ChangePageButton;
        private string[] EventGraphPath;
        private int MaxPageNum;
        /// <summary>
        /// Starts at 1 and changes only through SetCurEventMax; Draw compares it with the next
        /// row's EveNum to decide whether the next button is usable.
        /// </summary>
        private int CurMaxEventNum;

        /// <summary>
        /// Row index shared by Title, MainText, TexNum and EveNum; it stays between 0 and
        /// MaxPageNum because the button checks in Draw hold it there.
        /// </summary>
        private int CurPageNum = 0;

        private Tex2D EventGraph;
        private System.Drawing.Point EveTexPosi;
        private int EveTexSize_X;
        private int EveTexSize_Y;

        private string DataPath = "";


        


        private TextDraw EventTitleText;
        private TextDraw EventText;

        private System.Drawing.Point EventTitlePoint;
        private System.Drawing.Point EventMojiPoint;

        private EventControlData MainDataSet;

		/// <summary>
		/// 生成
		/// </summary>
		public EventSystem(string eve_texfolderpath,Tex2D[] backtex , Tex2D[] fronttex,
            JalvirixButton[] button,System.Drawing.Point e_setposi, int evetexsize_x,int evetexsize_y,
            System.Drawing.Point mojipoint,System.Drawing.Point titlepoint,string eventcontrollfilepath)
		{
            MainDataSet = new EventControlData();
            // The CSV is loaded first because MaxPageNum below is derived from its row count.
            MainDataSet.Load(eventcontrollfilepath);

            EveTexPosi = e_setposi;
            EveTexSize_X = evetexsize_x;
            EveTexSize_Y = evetexsize_y;


            DataPath = eve_texfolderpath;

            BackTex = backtex;
            FrontTex = fronttex;
            ChangePageButton = button;

            // Sorting the names ordinally and ignoring case gives TexNum a stable meaning: with
            // files a.png, B.png and c.png, a TexNum of 1 selects B.png.
            EventGraphPath = Directory.GetFiles(DataPath);
            Array.Sort(EventGraphPath, StringComparer.OrdinalIgnoreCase);

            // The first image is the first file in sorted order, not the file named by row 0's
            // TexNum; an empty folder makes this index throw.
            EventGraph = new Tex2D(1, EventGraphPath[CurPageNum]
                , EveTexSize_X, EveTexSize_Y, EveTexPosi.X, EveTexPosi.Y, EveTexSize_X, EveTexSize_Y);

           
             // This is the last valid row index: 5 rows give 4, and an empty CSV gives -1.
             MaxPageNum =  MainDataSet.EveNum.Count -1;
            CurMaxEventNum = 1;
            EventTitlePoint = titlepoint;
            EventMojiPoint = mojipoint;

            EventText = new TextDraw(false, 14,
                System.Drawing.Color.Black, 0, 0, 30, false);
            EventTitleText = new TextDraw(false, 14,
                System.Drawing.Color.Black, 0, 0, 30, false);
		}

        public int GetCurEventMax()
        {
            return CurMaxEventNum;
        }

        public void SetCurEventMax(int maxnum)
        {
            CurMaxEventNum = maxnum;
        }

        /// <summary>
        /// Returns the current row index, CurPageNum.
        /// </summary>
        public int GetCurEventNun()
        {
            return CurPageNum;
        }




		//---------------------------------メインデータ--------------------------------

		/// <summary>
		/// 描画
		/// </summary>
		public int Draw()
		{
			// Draw order sets what appears on top: anything drawn later covers what was drawn
			// earlier.
			if (BackTex != null)
			{
				
				for (int i = 0; i < BackTex.Length; i++)
				{
					
					BackTex[i].Draw();
				}
			}

            EventGraph.Draw();

            //ボタンの有効無効の設定
            if (ChangePageButton != null)
            {
                // The previous button is disabled on row 0. It returns to NORMAL only while it is
                // still NOUSE_0, so states like ON are not reset every frame.
                if (CurPageNum == 0)
                {
                    ChangePageButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                }
                else if(ChangePageButton[0].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
                {
                    ChangePageButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
                }

                // Next is disabled on the last row, or when the next row's EveNum differs from
                // CurMaxEventNum. For example, with EveNum 1,1,2 and CurMaxEventNum 1, row 0
                // leaves it enabled (EveNum[1] is 1), and row 1 disables it (EveNum[2] is 2).
                if (CurPageNum == MaxPageNum || MainDataSet.IsAbleToNextPage(CurPageNum, CurMaxEventNum))
                {
                    ChangePageButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                }
                else if (ChangePageButton[1].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
                {
                    ChangePageButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
                }



                // GetButtonStatusAndDraw both draws the button and reports its state. On a click,
                // the old page texture is ended before its replacement is loaded from the new
                // row's TexNum.
                if (ChangePageButton[0].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK
                    && CurPageNum != 0)
                {
                    
                    CurPageNum--;
                    EventGraph.End();
                    EventGraph = new Tex2D(1, EventGraphPath[MainDataSet.TexNum[CurPageNum]]
                        , EveTexSize_X, EveTexSize_Y, EveTexPosi.X, EveTexPosi.Y, EveTexSize_X, EveTexSize_Y);
                   
                }

                if (ChangePageButton[1].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK
                    && CurPageNum != MaxPageNum)
                {
                    
                    CurPageNum++;
                    EventGraph.End();

                    EventGraph = new Tex2D(1, EventGraphPath[MainDataSet.TexNum[CurPageNum]]
                        , EveTexSize_X, EveTexSize_Y, EveTexPosi.X, EveTexPosi.Y, EveTexSize_X, EveTexSize_Y);
                  
                }
            }

			if (FrontTex != null)
			{
				
				for (int i = 0; i < FrontTex.Length; i++)
				{
					FrontTex[i].Draw();
				}
			}

            EventTitleText.ChangePosition(EventTitlePoint.X, EventTitlePoint.Y);
            // Title and text are set again every frame from the current row, so a page change
            // shows up on the same frame as the click.
            EventTitleText.SetMessage(MainDataSet.Title[CurPageNum],false);
            EventTitleText.Draw();


            EventText.ChangePosition(EventMojiPoint.X, EventMojiPoint.Y);
            EventText.SetMessage(MainDataSet.MainText[CurPageNum],false);
            EventText.Draw();

            // The return value is -1 on every call.
            return -1;
		}

		#region "解放"
		/// <summary>
		/// 終了
		/// </summary>
		public void End()
		{
			// Ends the background and foreground textures and the buttons that were handed to the
			// constructor, so the caller must not end them again.
			if (BackTex != null)
			{
				for (int i = 0; i < BackTex.Length; i++)
				{
					BackTex[i].End();
				}
			}

			if (FrontTex != null)
			{
				for (int i = 0; i < FrontTex.Length; i++)
				{
					FrontTex[i].End();
				}
			}

            if (EventGraph != null)
            {
                EventGraph.End();
            }


			if (ChangePageButton != null)
			{
				for (int i = 0; i < ChangePageButton.Length; i++)
				{
					ChangePageButton[i].End();
				}
			}

            if (EventTitleText != null)
            {
                EventTitleText.End();
            }

            if (EventText != null)
            {
                EventText.End();
            }

            // Clears the CSV lists; MainDataSet is not null-checked because the constructor always
            // creates it.
            MainDataSet.End();
		}
		#endregion




        /// <summary>
        /// イベントのページの制御とかそんな感じで使うデータ
        /// </summary>
        public class EventControlData
        {
            /// <summary>
            /// 一つのイベントが複数のページになるごとにその対応をとって行く必要があるので。
            /// </summary>
            public List<int> EveNum;

            /// <summary>
            /// Title, TexNum and MainText run parallel to EveNum, one entry per CSV row, all
            /// indexed by the same row number.
            /// </summary>
            public List<string> Title;

            /// <summary>
            /// 各イベントごとに背景が変わってしまうので、それの対応表
            /// </summary>
            public List<int> TexNum;

            public List<string> MainText;

            /// <summary>
            /// CSVファイルからアレコレして値を取ってくる
            /// </summary>
            /// <param name="datapath"></param>
            public void Load(string datapath)
            {
                EveNum = new List<int>();
                Title = new List<string>();
                TexNum = new List<int>();
                MainText = new List<string>();
            

                // The file is read as Shift_JIS. The first line is the column header and is read
                // and discarded before the loop starts.
                StreamReader SR = new StreamReader(datapath,
                            Encoding.GetEncoding("shift_jis"));
                
                //項目から
                string tempstring = SR.ReadLine();
                tempstring = SR.ReadLine();
                while (tempstring != null)
                {
                    string[] tempstr = tempstring.Split(',');
                    // A row with a field count other than four shows a message box and is still
                    // parsed; with fewer than four fields, the indexing below throws, and any
                    // extra fields are ignored.
                    if (tempstr.Length != 4)
                    {
                        System.Windows.Forms.MessageBox.Show("データ数に以上があります:EventControlData:Load()");
                    }

                    EveNum.Add(int.Parse(tempstr[0]));
                    // Double quotes are removed from the title. In the body text, the
                    // two-character sequence backslash-n becomes a real newline, so A\nB is shown
                    // on two lines.
                    tempstr[1] = tempstr[1].Replace("\"","");
                    Title.Add(tempstr[1]);
                    TexNum.Add(int.Parse(tempstr[2]));
                    tempstr[3] = tempstr[3].Replace("\\n","\n");
                    MainText.Add(tempstr[3]);
                    
                    tempstring = SR.ReadLine();
                }

                SR.Close();
                SR.Dispose();
            }

            public bool IsAbleToNextPage(int curpage, int maxevent)
            {
                // On the last row there is no next entry, so the result is false without reading
                // past the end of EveNum.
                if (EveNum.Count - 1 == curpage)
                {
                    return false;
                }
                else
                {
                    if (EveNum[curpage + 1] != maxevent)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            public void End()
            {
                EveNum.Clear();
                Title.Clear();
                TexNum.Clear();
                MainText.Clear();
            }
        }

	}









	/// <summary>
	/// イベントのスクリプト
	/// </summary>
	public class EVENTSCRIPT
	{
		//==========変数===========

        StreamReader SR;
        /// <summary>
        /// Holds the line currently being read; DataReadAndSet reads it through the SR field, which
        /// Load opens and closes around that call.
        /// </summary>
        string tempstring = "";

		List<EventScriptData> ScriptData;

        /// <summary>
        /// ファイルを読み込み、ディスクリプタの初期化を行う。
        /// </summary>
        /// <param name="datapath"></param>
		public void Load(string datapath)
		{
			// The list is cleared here, but DataReadAndSet creates a new one anyway.
			if (ScriptData != null)
			{
				ScriptData.Clear();
				ScriptData = new List<EventScriptData>();
			}


			SR = new StreamReader(datapath,
				Encoding.GetEncoding("shift_jis"));

			//↓ここでアレコレ
			DataReadAndSet();

			SR.Close();
			SR.Dispose();
		}

        /// <summary>
        /// 終了処理
        /// </summary>
		public void End()
		{
			
		}


        /// <summary>
        /// ファイルを読み込む。
        /// </summary>
		private void DataReadAndSet()
		{
			tempstring = SR.ReadLine();
			string[] divstr = null;
			string[] divstr2 = null;

			// Header lines, TexPath or Graph, come first; the first line with any other keyword
			// ends the header.
			bool isheader = true;

			// Script_V.Tex is emptied and replaced on every load, so textures from an earlier
			// script do not carry over.
			Script_V.Tex.Clear();
			Script_V.Tex = new List<TexData>();
			ScriptData = new List<EventScriptData>();

			while (tempstring != null)
			{
				if (isheader)
				{
					divstr = tempstring.Split(' ');
					if (divstr[0] == "TexPath")
					{
						//イベント中に表示される背景Texを登録する
						Script_V.Tex.Add(new TexData(divstr[1],512,512));
						tempstring = SR.ReadLine();
					}
					else if (divstr[0] == "Graph")
					{
						// Expects a header line of the form Graph n,x,y,w,h; non-numeric fields
						// make int.Parse throw.
						divstr2 = (divstr[1]).Split(',');
						
						int graphnum = int.Parse(divstr2[0]);
						int startx = int.Parse(divstr2[1]); 
						int starty = int.Parse(divstr2[2]); 
						int sizex = int.Parse(divstr2[3]); 
						int sizey = int.Parse(divstr2[4]);

						Tex2D tempdata = new Tex2D(graphnum, 1, 0, 0, sizex, sizey,true);
						tempdata.SetTexUV(0, startx, starty, sizex, sizey);
						tempstring = SR.ReadLine();

					}
					else
					{
						// No new line is read here, so the loop parses this same line again as the
						// first script command.
						isheader = false;
					}
				}

				else
				{
					divstr = tempstring.Split(' ');
					// Every command needs a second space-separated token. For Text, only that
					// token is stored, so anything after another space is dropped.
					divstr2 = (divstr[1]).Split(',');
					//イベントスクリプトを読み込む
					switch (divstr[0])
					{
						case "Text":
							//テキストを記入する
							EventScriptData textdata = new EventScriptData();
							textdata.IsText = true;
							textdata.Text = divstr[1];
							ScriptData.Add(textdata);
							tempstring = SR.ReadLine();
							continue; //念のため

						case "Change":
							//描画情報を変更する 		
							EventScriptData graphdata = new EventScriptData();
							
							// Expects a line of the form Change buffer,graph,x,y, which becomes a
							// GraphChangeData entry with IsText left false.
							int buffernum = int.Parse(divstr2[0]);
							int graphnum = int.Parse(divstr2[1]);
							int x = int.Parse(divstr2[2]); 
							int y = int.Parse(divstr2[3]); 

							graphdata.GraphData = new EventScriptData.GraphChangeData(buffernum,graphnum,x,y);
							
							ScriptData.Add(graphdata);
							tempstring = SR.ReadLine();
							continue; //念のため

						default:	
							// An unknown command shows a message box and is skipped, and reading
							// moves on to the next line.
							System.Windows.Forms.MessageBox.Show("この命令には未対応です:DataReadAndSet()");
							tempstring = SR.ReadLine();
							break;
					}
				}
			}
		}

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw()
        {
		}

        /// <summary>
        /// イベントを次のステップにもっていく。
        /// </summary>
        public void Next()
        {
        }





		//------------------構造体定義--------------------
		/// <summary>
		/// イベントスクリプトで取るDataの種類
		/// </summary>
		public class EventScriptData : System.IDisposable
		{
			/// <summary>
			/// Text entries set IsText and Text; Change entries leave IsText false and fill
			/// GraphData instead.
			/// </summary>
			public bool IsText = false;

			public string Text = "";

			public GraphChangeData GraphData;

			public void Dispose()
			{
			}

			/// <summary>
			/// 画像を貼り替えたかったらこれ使えって感じで
			/// </summary>
			public class GraphChangeData
			{
				/// <summary>
				/// バッファの番号
				/// </summary>
				public int GraphBufferNum = -1;
				/// <summary>
				/// 画像番号
				/// </summary>
				public int GraphNum = -1;
				/// <summary>
				/// イベントの座標
				/// </summary>
				public System.Drawing.Point GraphPoint;

				/// <summary>
				/// コンストラクタ
				/// </summary>
				/// <param name="setbuffernum">バッファ番号</param>
				/// <param name="graphnum">画像番号</param>
				/// <param name="x">x側の座標</param>
				/// <param name="y">y側の座標</param>
				public GraphChangeData(int setbuffernum, int graphnum, int x, int y)
				{
					GraphBufferNum = setbuffernum;
					GraphNum = graphnum;
					GraphPoint.X = x;
					GraphPoint.Y = y;
				}
			}
		}
	}
}
