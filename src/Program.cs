/*
 * Entry point that fixes the window size and debug mode, builds the system task priorities and the
 * startup picture list, and hands them with an InitTaskSetTask to GV.GameStart, together with that
 * task's SYSTEM_INITTASK priority.
 */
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
            // Default size of 990 by 660, replaced only in the debug branch below.
            int WIDTH = 990;
            int HEIGHT = 660;

            //カレントディレクトリを実行プロセスがあるところへ
            Directory.SetCurrentDirectory(System.AppDomain.CurrentDomain.BaseDirectory);

            //デバック
            DEBUG.DEBUGMODE debugMode = Jalvirix.DEBUG.DEBUGMODE.NO_DEBUG;

            // Only DEBUG and DEBUG_NOMUSIC read debuglog.txt; with NO_DEBUG set above, the
            // defaults stay.
            if (
                debugMode == DEBUG.DEBUGMODE.DEBUG ||
                debugMode == DEBUG.DEBUGMODE.DEBUG_NOMUSIC)
            {
                JalvirixSR readDebug =new JalvirixSR("debuglog.txt",true);
                if (readDebug.IsDataExist == true)
                {
                    // The log holds the width first and then the height, as two integers.
                    WIDTH = readDebug.ReadInt();
                    HEIGHT = readDebug.ReadInt();
                    readDebug.End();
                }
                
            }

            // The priorities are passed in a fixed positional order, from SYSTEM_TOP to
            // SYSTEM_TAIL.
            InitTaskParam initTaskParam = new InitTaskParam(
                (int)TaskPrio.SYSTEM_TOP, (int)TaskPrio.SYSTEM_MUSIC, (int)TaskPrio.SYSTEM_RENDER3D, (int)TaskPrio.SYSTEM_SCRIPT3D, (int)TaskPrio.SYSTEM_RENDER2D,
                (int)TaskPrio.SYSTEM_SCRIPTINTERFACE, (int)TaskPrio.SYSTEM_LOGO, (int)TaskPrio.SYSTEM_MESSAGEBOX, (int)TaskPrio.SYSTEM_FADEOUTIN, (int)TaskPrio.SYSTEM_CURSOLDRAW,
                (int)TaskPrio.SYSTEM_EDIT, (int)TaskPrio.SYSTEM_TAIL);

            // These paths are relative, so they resolve against the executable's directory, which
            // was set as the current directory above.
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
            Jalvirix.GV.GameStart(WIDTH, HEIGHT, true, initTaskParam, initPreLoadPicList, taskSet, (int)TaskPrio.SYSTEM_INITTASK, null, debugMode, "ほしぞらのマホウ");
        }
    }



}
