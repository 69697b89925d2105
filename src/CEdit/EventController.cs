/*
 * Builds and releases the textures, text drawer and per-slot arrays this controller holds, next to
 * the shared CD3Data passed in. The constructor fills the per-slot path and position arrays with
 * empty strings and zeros, creates three background textures, a text drawer, a chip texture and a
 * title texture, registers their UV regions, and allocates EventTex without filling it. End calls
 * End on each resource that exists and then Dispose.
 */
using System;
using System.IO;                      //.netライブラリのIO機能を利用可能に

namespace CEdit
{
    public class EventController : IDisposable
    {
        #region リソース破棄
        //*************************************************リソース破棄*************************************************
        public void End()
        {
            // End skips any group whose array or object is null; the button array is never
            // assigned in the constructor, so this check is what lets End run on a controller that
            // only the constructor has set up.
            if(EventBackTex != null)
            {
                for(int i=0; i<EventBackTex.Length; ++i)
                {
                    EventBackTex[i].End();
                }
            }

            if (MainText != null)
            {
                MainText.End();
            }

            if (EventListButton != null)
            {
                for (int i = 0; i < EventListButton.Length; ++i)
                {
                    EventListButton[i].End();
                }
            }

            if (EventTex != null)
            {
                for (int i = 0; i < EventTex.Length; ++i)
                {
                    EventTex[i].End();
                }
            }

            if (EventBackChip_Tex != null)
            {
                EventBackChip_Tex.End();
            }

            if (EventTitleTex != null)
            {
                EventTitleTex.End();
            }


            Dispose();
        }

        public void Dispose()
        {
        }
        #endregion

        //*************************************************ココまで*************************************************
        CD3Data BaseData;
        string[] EventPath;
        int[] EventTex_YPosi;
        int[] EventTex_XPosi;
        Jalvirix.Tex2D[] EventBackTex;
        Jalvirix.Tex2D EventTitleTex;
        float EventBackTex_Move;
        Jalvirix.Tex2D EventBackChip_Tex;
        Jalvirix.Tex2D[] EventTex;
        Jalvirix.JalvirixButton[] EventListButton;
        Jalvirix.EventTextDraw MainText;

        public EventController(CD3Data basedata)
        {
            // The three per-slot arrays share the length EVENT_TEXNUM, so one index addresses the
            // same slot in each.
            EventPath = new string[RendaVia.ConstParam.EVENT_TEXNUM];
            EventTex_XPosi = new int[RendaVia.ConstParam.EVENT_TEXNUM]; EventTex_YPosi = new int[RendaVia.ConstParam.EVENT_TEXNUM];
            for (int i = 0; i < RendaVia.ConstParam.EVENT_TEXNUM; ++i)
            {
                EventPath[i] = "";
                EventTex_XPosi[i] = 0; EventTex_YPosi[i] = 0;
            }


            BaseData = basedata;


            //ビルボードのイメージ
            EventBackTex = new Jalvirix.Tex2D[3]; //テクスチャはUVを変える事によって使いまわす
            for (int i = 0; i < 3; ++i)
            {
                EventBackTex[i] = new Jalvirix.Tex2D(5 + i, 1, 0, -6, 1024, 1024);
                // Each background texture gets a single 1024 by 1024 region registered under the
                // first argument 0.
                EventBackTex[i].SetTexUV(0, 0, 1, 1024, 1024); //EventBack用
            }
            MainText = new Jalvirix.EventTextDraw(60, 70);
            EventBackChip_Tex = new Jalvirix.Tex2D(1, "data/tex/global/event_blank_chip.png", 64, 64, 0, 0, 64, 64);
            EventBackChip_Tex.SetTexUV(0, 0, 0, 64, 64);

            EventTitleTex = new Jalvirix.Tex2D(64, "data/tex/EventPELRILIO/0/Title0.png", 1024, 1024, 60, 2, 512, 32);
            // The title image is cut into 2 columns 512 wide and 32 rows 32 tall; the first
            // argument i*32+j runs from 0 to 63, e.g. i=1, j=1 gives 33 with offsets 512 and 32.
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < 32; ++j)
                {
                    EventTitleTex.SetTexUV(i * 32 + j, i * 512, j * 32, 512, 32);
                }
            }

            // The slots stay null here, but End calls End on every slot without checking, so each
            // slot must be filled before End runs.
            EventTex = new Jalvirix.Tex2D[RendaVia.ConstParam.EVENT_TEXNUM];
        }


    }
}
