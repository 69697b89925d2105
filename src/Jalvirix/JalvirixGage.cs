/*
 * Draws a horizontal gauge bar from one Tex2D. Draw scales CurrentNum/MaxNum to MaxWidth pixels
 * and stamps that width as a row of pieces 1024, 512, 256 ... 1 pixels wide. SetValue,
 * SetMaxValue, SetMaxWidth and SetPosition only store values that the next Draw reads.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    public class JalvirixGage : IDisposable
    {
        Tex2D GageTex;

        int X;
        int Y;

        float MaxWidth;
        float MaxNum;
        float CurrentNum;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="g_texnum">Textureの番号</param>
        /// <param name="numvert">使用する頂点数</param>
        /// <param name="posi_x">X座標</param>
        /// <param name="posi_y">Y座標</param>
        /// <param name="gage_width">ゲージの幅(1024まで)</param>
        /// <param name="gage_height">ゲージの高さ</param>
        /// <param name="maxnum">ゲージの最大数(この値とgage_widthが同じならフルになる)</param>
        public JalvirixGage(int g_texnum, int numvert,
            int posi_x, int posi_y,
            int gage_width, int gage_height,
            int maxnum)
        {
            GageTex = new Tex2D(g_texnum, numvert, posi_x, posi_y, gage_width, gage_height);
            MaxNum = maxnum;
            MaxWidth = gage_width;
            X = posi_x;
            Y = posi_y;
        }

        /// <summary>
        /// 使用する頂点数を変更する
        /// </summary>
        /// <param name="vertnum">使用する頂点番号</param>
        public void ChangeUseVertexNum(int vertnum)
        {
            GageTex.ChangeUseVertexNum(vertnum);
        }

        /// <summary>
        /// テクスチャの座標を変更する
        /// </summary>
        /// <param name="vertnum">変更する頂点番号</param>
        /// <param name="te_su">始点X</param>
        /// <param name="te_sv">始点Y</param>
        /// <param name="wid">終点寸差幅 始点X + wid = 終点X</param>
        /// <param name="hei">終点寸差幅(高さ) 始点Y + wid = 終点Y</param>
        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            GageTex.SetTexUV(vertnum, te_su, te_sv, wid, hei);
        }

        /// <summary>
        /// 最大値をセットする
        /// </summary>
        /// <param name="maxnum"></param>
        public void SetMaxValue(float maxnum)
        {
            MaxNum = maxnum;
        }

        /// <summary>
        /// ゲージの幅を設定する
        /// <para><br>目安</br></para>
        /// 1024以下
        /// </summary>
        /// <param name="maxwidth"></param>
        public void SetMaxWidth(float maxwidth)
        {
            MaxWidth = maxwidth;
        }

        /// <summary>
        /// 每ゲームフレームに呼び出す
        /// </summary>
        /// <param name="num"></param>
        public void SetValue(float num)
        {
            CurrentNum = num;
        }

        public void SetPosition(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// 描画
        /// </summary>
        public void Draw()
        {
            // The cast truncates toward zero. For example, CurrentNum 70, MaxNum 100 and MaxWidth
            // 1000 give 700.
            int width = (int)(((CurrentNum / MaxNum) * MaxWidth));

            // pre is the width drawn so far, and the piece size is 1024 / time. Each piece that
            // fits the remainder is drawn, so the bar is the binary decomposition of its width.
            // For 700: 512 at X, 128 at X+511, 32 at X+639, then 16, 8 and 4, leaving a remainder
            // of 0.
            int pre = 0;
            int time = 1;
            while (true)
            {
                if (width > 1024)
                {
                    // Only warns; drawing carries on.
                    System.Windows.Forms.MessageBox.Show("ゲージサイズが大きすぎます:JalvirixGage::Draw()");
                }

                // Stops when the width is filled or the piece size would fall below one pixel. A
                // negative width never fits any piece, so nothing is drawn and the loop ends once
                // time passes 1024.
                if (width - pre == 0 || time > 1024) break;

                if (width - pre >= (1024 / time))
                {
                    GageTex.ChangeSize((1024 / time), -1);

                    if (pre >= 128)
                    {
                        // From 128 drawn pixels on, each piece starts one pixel further left,
                        // overlapping the piece before it.
                        GageTex.ChangePosition(X + pre-1, Y);
                    }
                    else GageTex.ChangePosition(X + pre, Y);

                    GageTex.Draw();
                    pre += (1024 / time);
                    time *= 2;
                }
                else
                {
                    time *= 2;
                }
            }
        }

        public void Dispose() { }
        public void End() { Dispose(); }
    }
}
