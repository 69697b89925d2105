/*
 * Holds the debug mode chosen at start-up and a list of CInt watch values that a per-frame task
 * refreshes. The constructor sets the master volume from the mode. DebugTask's single main
 * function calls DebugModeControll through GV.P_Debug, and that method drops null or finished CInt
 * entries and updates the rest. SetDebugType limits which modes can be chosen after start-up, and
 * IsDebug maps the mode to an on/off flag.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Jalvirix
{
    public class DEBUG
    {
        /// <summary>
        /// 該当の変数の値を書き換える -> 非同期で行われるので、GCにCIntを破棄されないようにメソッド内でListで保持
        /// </summary>
        public class DebugTask : Task
        {
            /// <summary>
            /// Registers DebugControl_0 as the task's only step, with FuncNumber starting at 0.
            /// </summary>
            public DebugTask()
            {
                this.FuncNumber = 0;

                this.MainFunc = new taskMainFunc[1];

                this.MainFunc[0] = new taskMainFunc(this.DebugControl_0);
            }

            public void DebugControl_0()
            {
                // Runs the prune-and-update pass of the DEBUG instance that GV.P_Debug holds.
                GV.P_Debug.DebugModeControll();
                
            }

        }

        /// <summary>
        /// キャプチャ状態
        /// </summary>
        public CInt IsCapture;

        /// <summary>
        /// [プロパティ] どちらの方式でキャプチャを開始するか
        /// </summary>
        public bool CaptureTimer { get; set; }

        /// <summary>
        /// デバッグプログラムの現在のモード
        /// </summary>
        DEBUGMODE DebugMode;
        /// <summary>
        /// ゲーム上で解放済みのデバッグ値が残るため
        /// CIntListでシーン移動後に残っているCIntをクリーンしている。
        /// </summary>
        List<CInt> CIntList;

        /// <summary>
        /// デバッグの種類
        /// </summary>
        public enum DEBUGMODE
        {
            NO_DEBUG,  //通常モード
            NO_DEBUG_NOMUSIC, //音楽なしモード・キャプチャ機能なし
            DEBUG_NOMUSIC,//デバッグ監視機能あり・音声なし・キャプチャ機能あり
            /// <summary>
            /// IsDebug reports false for this mode, as for the two no-debug modes.
            /// </summary>
            STOP_DEBUG,
            DEBUG,
            /// <summary>
            /// IsDebug reports true for this mode.
            /// </summary>
            WINDOW_CAPTURE,//開発補助用

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mode"></param>
        public DEBUG(DEBUGMODE mode)
        {
            // Both no-music modes mute at volume 0, and every other mode plays at 0.3.
            if ((mode == DEBUGMODE.DEBUG_NOMUSIC) || (mode == DEBUGMODE.NO_DEBUG_NOMUSIC))
            {
                GV.VARIABLE.MControl.SetMasterVolume(0);
            }
            else {
                GV.VARIABLE.MControl.SetMasterVolume(0.3f);
            }

            this.CIntList = new List<CInt>();
            this.DebugMode = mode;
            this.IsDebug();
        }

        /// <summary>
        /// 各種初期化処理
        /// Debug⇒これを呼ばない
        /// </summary>
        public void Init()
        {
            // Runs separately from the constructor, and IsCapture stays null until it does.
            this.IsCapture = new CInt(-1,"IsCapture");
        }


        /// <summary>
        /// デバッグの状態を設定する
        /// </summary>
        /// <param name="mode"></param>
        public void SetDebugType(DEBUGMODE mode)
        {
            // Once running, the two no-debug modes cannot be chosen. A message box says so and the
            // current mode is kept.
            if (mode == DEBUGMODE.NO_DEBUG || mode == DEBUGMODE.NO_DEBUG_NOMUSIC)
            {
                MessageBox.Show("後からデバッグなしを設定することはできません");
                return;
            }

            // DEBUG is refused while running without debug, but STOP_DEBUG, DEBUG_NOMUSIC and
            // WINDOW_CAPTURE are accepted from any mode.
            if (mode == DEBUGMODE.DEBUG)
            {
                if (this.DebugMode == DEBUGMODE.NO_DEBUG || this.DebugMode == DEBUGMODE.NO_DEBUG_NOMUSIC)
                {
                    MessageBox.Show("現在、非デバッグモードのため、デバッグモードに移行できません");
                    return;
                }
            }

            this.DebugMode = mode;
        }

        /// <summary>
        /// デバッグのメイン処理
        /// </summary>
        public void DebugModeControll()
        {
            // Removing at i and stepping i back re-checks the entry that shifted into slot i, so
            // consecutive dead entries are all removed.
            for (int i = 0; i < this.CIntList.Count; i++)
            {
                CInt cint = this.CIntList[i];


                if (cint == null)
                {
                    this.CIntList.RemoveAt(i);
                    i--;
                    continue;
                }

                if (cint.IsFinish)
                {
                    this.CIntList.RemoveAt(i);
                    i--;
                    continue;
                }

                //通常のデバッグモード
                cint.UpdataCurrentValue();
            }

        }

        /// <summary>
        /// デバッグが有効か否かのフラグ
        /// </summary>
        /// <returns></returns>
        public bool IsDebug()
        {
             // false for NO_DEBUG, NO_DEBUG_NOMUSIC and STOP_DEBUG, and true for DEBUG_NOMUSIC,
             // DEBUG and WINDOW_CAPTURE.
             switch (this.DebugMode)
            {
                case DEBUGMODE.NO_DEBUG:
                    return false;

                case DEBUGMODE.NO_DEBUG_NOMUSIC:
                    return false;

                case DEBUGMODE.STOP_DEBUG:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// リストにCIntを登録する
        /// </summary>
        /// <param name="data"></param>
        public void AddCInt(CInt data)
        {
            // There is no duplicate check, so a CInt added twice is updated twice per pass.
            this.CIntList.Add(data);
        }
        

    }
}
