/*
 * Draws game text with Direct3D fonts cached by size and weight. Init creates the cache, and Draw
 * and DrawEvent build a font the first time each size and weight is used. End disposes every
 * cached font and empties the cache. Init must run before any draw, because the cache is created
 * only there.
 */
using System.Collections.Generic;
using System.Drawing;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    /// <summary>
    /// ゲーム内の文字を全て描画するフォント
    /// 大きさと太さごとにDirect3Dのフォントを作って使いまわす
    /// </summary>
    public class TextFont
    {
        private Dictionary<int, Microsoft.DirectX.Direct3D.Font> FontList;

        //イベント文字の大きさ(GV.VARIABLE.EventTextと同じ)
        private const int EVENT_SIZE = 18;

        public void Init()
        {
            FontList = new Dictionary<int, Microsoft.DirectX.Direct3D.Font>();
        }

        private Microsoft.DirectX.Direct3D.Font GetFont(int size, int bold)
        {
            // The size takes the upper bits and bold the lowest bit, so each size and weight pair
            // gets its own key: 18 bold gives 37 and 18 normal gives 36.
            int key = size * 2 + (bold != 0 ? 1 : 0);
            Microsoft.DirectX.Direct3D.Font font;
            if (FontList.TryGetValue(key, out font) == false)
            {
                FontDescription desc = new FontDescription();
                desc.Height = size;
                desc.FaceName = "ＭＳ ゴシック";
                desc.Weight = (bold != 0) ? FontWeight.Bold : FontWeight.Normal;
                // The font is made on the device that is current at its first use and is kept
                // until End.
                font = new Microsoft.DirectX.Direct3D.Font(GV.VARIABLE.GraphicDevice, desc);
                FontList.Add(key, font);
            }
            return font;
        }

        //文字の描画(sizeはピクセル、boldが0以外なら太字)
        public void Draw(string text, int size, int x, int y, Color color, int bold)
        {
            GetFont(size, bold).DrawText(null, text, x, y, color);
        }

        //イベント文字の描画
        public void DrawEvent(string text, int x, int y, Color color)
        {
            Draw(text, EVENT_SIZE, x, y, color, 1);
        }

        public void End()
        {
            foreach (Microsoft.DirectX.Direct3D.Font font in FontList.Values)
            {
                font.Dispose();
            }
            FontList.Clear();
        }
    }
}
