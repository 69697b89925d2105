/*
 * Sets up a WinForms chart area. JalvirixChartGraph places a PictureBox on a dialog with a bitmap
 * of the same size and keeps a Graphics that draws into that bitmap. ChartObject draws itself
 * through that Graphics using the graph's shared brush.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Jalvirix
{
    //グラフ描画クラス
    public class JalvirixChartGraph
    {
        PictureBox ChartPicBox;//描く場所
        public Graphics Graph;//グラフクラス
        List<ChartObject> Obj;//オブジェクト
        public Font FontObj;//グラフに描かれるフォント
        public Pen PenObj;//図形描画ペン
        public Brush BrushObj;//図形描画筆

        public JalvirixChartGraph(int left,int top,int width,int height,JalvirixDialog basedialog)
        {
            ChartPicBox = new PictureBox();
            ChartPicBox.Left = left;
            ChartPicBox.Top = top;
            ChartPicBox.Width = width;
            ChartPicBox.Height = height;
            ChartPicBox.Image = new Bitmap(ChartPicBox.Width, ChartPicBox.Height);
            // The Graphics draws into the bitmap held in Image, so resizing the PictureBox later
            // does not resize the drawing surface.
            Graph = Graphics.FromImage(ChartPicBox.Image);
            basedialog.Controls.Add(ChartPicBox);
            Obj = new List<ChartObject>();
            FontObj = new Font("ＭＳ Ｐ ゴシック", 30);
            PenObj = new Pen(Color.Magenta);
            BrushObj = new SolidBrush(Color.Orange);
        }
    }
    /// <summary>
    /// チャートの物
    /// </summary>
    public class ChartObject : IDisposable
    {
        public int ObjNum = -1;//登録番号
        public string ObjectName = "";//オブジェクトの名前
        public int X;//図形の左上から
        public int Y;//図形の左上から
        /// <summary>
        /// Left null by the constructor, so it must be created before any number is added.
        /// </summary>
        public List<int> ConnectedObjectNumber;//繋がったオブジェクトの番号

        public ChartObject(int num, string name, int x, int y)
        {
            ObjNum = num;
            ObjectName = name;
            X = x;
            Y = y;
        }
        public void Draw(JalvirixChartGraph chartgraph)
        {
            // Fills a fixed 100-by-40 box whose top-left corner is at X, Y, using the graph's
            // BrushObj.
            chartgraph.Graph.FillRectangle(chartgraph.BrushObj, X, Y, 100, 40);
        }
        public void Dispose()
        {

        }
    }
    

}
