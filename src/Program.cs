using System;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Jalvirix;

namespace RendaVia
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            int WIDTH = 990;
            int HEIGHT = 660;

            //カレントディレクトリを実行プロセスがあるところへ
            Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);

            //デバック
            DEBUG.DEBUGMODE debugMode = Jalvirix.DEBUG.DEBUGMODE.NO_DEBUG;

            if (
                debugMode == DEBUG.DEBUGMODE.DEBUG ||
                debugMode == DEBUG.DEBUGMODE.DEBUG_NOMUSIC)
            {
                JalvirixSR readDebug =new JalvirixSR("debuglog.txt",true);
                if (readDebug.IsDataExist == true)
                {
                    WIDTH = readDebug.ReadInt();
                    HEIGHT = readDebug.ReadInt();
                    readDebug.End();
                }
                
            }

            InitTaskParam initTaskParam = new InitTaskParam(
                0, 5, 6, 8, 13,
                20, 21, 25, 26, 27,
                30, 31);

            string[] initPreLoadPicList = {
                "cr0.png",
                "Map.png",
                "cr1.png",
                "ending.png",
                "cr2.png",
                "global/event_blank.png",
                "global/event_blank2.png",
                "global/event_blank3.png"
            };//起動時読み込み

            InitTaskSetTask taskSet = new InitTaskSetTask();
            Jalvirix.GV.GameStart(WIDTH, HEIGHT, true, initTaskParam, initPreLoadPicList, taskSet, 1, null, debugMode, "ほしぞらのマホウ");
        }
    }



}
