/*
 * Starts and runs the whole game. GameStart fills the shared static fields of GV, opens the
 * window, builds the input, graphics, text, sound and debug systems, and registers the first task.
 * It then loops each frame, updating attached devices, running TaskManager.Loop and pumping
 * Windows events. The loop ends when the window is no longer created or P_System reports an end
 * request. All tasks are then killed, and End releases devices, textures, sound, script variables
 * and the dialog. Other code reaches each subsystem through these static fields, so none may be
 * used before GameStart assigns it.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

using System.Drawing;
using System.Diagnostics;//通常のStopWatchを使うだけではなく、Processも使う
using System.IO;

using System.Windows.Forms;//Control：UIを動かすための物 //Form：フォーム // I：interface // D：デリゲートタイプのためのイベント


namespace Jalvirix
{
    public class GV
    {
        //ウィンドウのメインフォーム
        public static G_VARIABLE VARIABLE;
        public static G_VALUABLE_OUTSIDE GD;
        public static Script_Varuable Script_V;


        //ゲームアプリケーションの基本
        public static WINDOWSYSTEM P_System;//ゲームの動作に必要な情報を集めるDX9の機能以外のクラス
        public static INPUTSYSTEM P_Input;//入力に関するDX表現以外のクラス
        public static GRAPHICSYSTEM P_Graphic;//DX表現に直接触るグラフィックのクラス
        public static FONTANDTEXTSYSTEM P_FontAndText;//フォントや文章表現に関するクラス
        public static EVENTSCRIPT P_Event;//シーン管理システム
        public static DEBUG P_Debug;//デバッグ構文の管理システム(デバッグと言ってもエラー吐いたりイベントアシストツールぐらいだと思うが)
        public static SOUNDSYSTEM Sound;//音の管理
        public static SAVESYSTEM Save;//セーブ領域


        //ゲームを起動するメソッド
        public static void GameStart(int width, int height, bool iswindow, InitTaskParam param, string[] texname, Task firsttask, int firsttask_prio,
            JalvirixDialog Dialog, DEBUG.DEBUGMODE debug, string title)//iswindow中はwindowesかスクリーン
        {
            //多重起動を行わない
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                // Returning here leaves every static field null, so a second copy of the program
                // exits without creating a window or any subsystem.
                return;
            }

            //モードの初期化
            VARIABLE = new G_VARIABLE();//共有変数のインスタンス化
            GD = new G_VALUABLE_OUTSIDE();
            Script_V = new Script_Varuable();
            P_System = new WINDOWSYSTEM();
            P_Event = new EVENTSCRIPT();
            // The draw size must be set before the window is created, because the window's width
            // and height are read back from P_System.
            P_System.SetDrawSize(width, height);
            VARIABLE.Width_Window = width;//反映させる
            VARIABLE.Height_Window = height;
            P_System.SetIsWindow(iswindow);

            //ゲームフォルダのベースをセットする
            P_System.SetBaseFolderPath(Directory.GetCurrentDirectory());//ゲームフォルダのベースをセットする

            Save = new SAVESYSTEM(8);//8スロット分の領域を生成

            //ゲームウィンドウの作成７
            VARIABLE.Window = new JalvirixWindow(P_System.GetDrawAreaWidth(), P_System.GetDrawAreaHeight(), iswindow, title, "data\\other\\icon.ico");//●

            //デバイスの作成
            using (VARIABLE.Window)
            {
                //グラフィッカーの作成
                P_Input = new INPUTSYSTEM();
                P_Graphic = new GRAPHICSYSTEM();
                P_FontAndText = new FONTANDTEXTSYSTEM();
                Sound = new SOUNDSYSTEM();

                //テクスチャのロード
                P_Graphic.Init(texname);
                P_FontAndText.Init();
                P_Debug = new DEBUG(debug);
                P_Debug.Init();//デバッグモードにした時だけInitされ、他のデバッグではInitを行わない

                //タスクの作成
                if (!TaskManager.SetSystemPrioAndInit(param)) MessageBox.Show("未入力のタスクパラメータがあります。 GV:GameStart");


                //設定パネル用Dialog
                if (Dialog != null)
                {
                    VARIABLE.Dialog = Dialog;
                    // Setting Owner ties the settings dialog to the game window, so WinForms keeps
                    // it above that window and closes it together with it.
                    Dialog.Owner = VARIABLE.Window;
                    Dialog.MaximizeBox = false;
                    Dialog.MinimizeBox = false;
                    Dialog.FormBorderStyle = FormBorderStyle.FixedSingle;
                    P_Input.SetIsUseOrogCursol(false);
                    Dialog.Show();
                }


                // The first task is added after SetSystemPrioAndInit has prepared the task system,
                // so it runs from the first pass of the loop.
                TaskManager.Add(firsttask, TaskType.GAMEPARTS, firsttask_prio);//タスクの番兵を用意する
                ///ゲームループ(終了要求が来た時はBreak板)
                while (VARIABLE.Window.Created)
                {
                    // Devices in VARIABLE.DSet are updated before TaskManager.Loop, so the tasks
                    // run after this frame's device updates.
                    for (int i = 0; i < VARIABLE.DSet.Count; i++) VARIABLE.DSet[i].UpDate();//刺してあるデバイスを毎フレーム更新  
                    TaskManager.Loop();//プライオリティリストに刺さっているタスクを動作させる。//番兵の実行
                    Application.DoEvents();//イベントを処理する。


                    // The end flag is checked only after a full frame, so a frame in progress when
                    // SetEndFlag is called still completes.
                    if (P_System.GetEndFlag()) break;//ゲームの終了要求を受け取った時。
                }
                // Tasks are killed before GV.End, so their own End methods run before the devices
                // are disposed; the using block then disposes the window after End returns.
                TaskManager.AllTaskKillAndDelete();
                GV.End();//変数等のメモリを開放する。
            }
        }

        public static void SetWindowTitle(string title)
        {
            VARIABLE.Window.Text = title;
        }

        //ゲームが終了した時にメモリを破棄する関数
        public static void End()
        {
            // The device, font and texture fields are checked for null before release and cleared
            // afterwards.
            if (VARIABLE.DSet != null) VARIABLE.DSet.Clear();
            if (VARIABLE.SpriteDevice != null)
            {
                VARIABLE.SpriteDevice.Dispose();
                VARIABLE.SpriteDevice = null;
            }
            if (VARIABLE.GraphicDevice != null)
            {
                VARIABLE.GraphicDevice.Dispose();
                VARIABLE.GraphicDevice = null;
            }
            if (VARIABLE.Font != null)
            {
                VARIABLE.Font.End();
                VARIABLE.Font = null;
            }
            if (VARIABLE.MouseDevice != null)
            {
                VARIABLE.MouseDevice.Dispose();
                VARIABLE.MouseDevice = null;
            }

            //テクスチャの開放
            if (VARIABLE.SystemTexture != null)
            {
                // Each system texture is ended and its slot cleared, while the array itself stays
                // allocated.
                for (int i = 0; i < VARIABLE.SystemTexture.Length; i++) { VARIABLE.SystemTexture[i].End(); VARIABLE.SystemTexture[i] = null; }
            }
            if (VARIABLE.EditTexture != null) { VARIABLE.EditTexture.End(); VARIABLE.EditTexture = null; }
            //音源の開放
            if (VARIABLE.SoundDevice != null)
            {
                VARIABLE.SoundDevice.Dispose();
                VARIABLE.SoundDevice = null;
            }

            Script_V.End();

            // A dialog is stored only when GameStart was given one, so it is closed only in that
            // case.
            if (VARIABLE.Dialog != null)
            {
                VARIABLE.Dialog.Close();
                VARIABLE.Dialog = null;
            }
        }

    }
}
