/*
 * Polls the keyboard and mouse once per task step and writes the results into GV.P_Input and
 * GV.P_System. The constructor creates a background, non-exclusive DirectInput keyboard.
 * GetInput_0 reads the pressed keys, with Escape setting the end flag, and then either steps the
 * cursor toward a target held in GV.P_Input or reads the mouse buttons into a per-button status
 * and stores the cursor's client position. End releases the keyboard device.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.DirectInput;

namespace Jalvirix
{
    /// <summary>
    /// インプット関連の処理が書かれているクラス
    /// </summary>
    public class InputData:Task
    {
        Microsoft.DirectX.DirectInput.MouseState MouseStateData;

        /// <summary>
        /// Static, so the last successfully read key set is reused when a read fails, and every
        /// instance shares it.
        /// </summary>
        static Key[] Keys;

        Device KeyboardInputDevice;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="f"></param>
        public InputData(Form f)
        {
            // GetInput_0 is the task's only step.
            this.MainFunc = new taskMainFunc[1];

            this.MainFunc[0] = new taskMainFunc(this.GetInput_0);

            this.MouseStateData = new Microsoft.DirectX.DirectInput.MouseState();


            if (GV.P_Input.GetIsUseOrigCursol())
            {
                Cursor.Hide();
            }

            try
            {
                this.KeyboardInputDevice = new Device(SystemGuid.Keyboard);
                // Background and NonExclusive let input be read while the form is not focused and
                // leave the keyboard usable by other applications.
                KeyboardInputDevice.SetCooperativeLevel(f, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
            }
            catch (InputException)
            {
                MessageBox.Show("キーボードデバイスの初期化に失敗しました。");
                // On failure the device field stays null and the Acquire attempt is skipped.
                return;
            }
            try
            {
                // An Acquire failure is ignored here, and GetInput_0 tries to acquire again after
                // each failed read.
                KeyboardInputDevice.Acquire();
            }
            catch (InputException)
            {
            }

        }
        /// <summary>
        /// キーボードとマウスの入力を取得し
        /// 繰り返し更新する
        /// </summary>
        public void GetInput_0()
        {
            try
            {
                Keys = this.KeyboardInputDevice.GetPressedKeys();
            }
            catch (InputException)
            {
                // When reading fails, Keys keeps the keys from the previous step.
                try
                {
                    KeyboardInputDevice.Acquire();
                }
                catch (InputException)
                {
                }
            }

            if (Keys != null)
            {
                foreach (Key k in Keys)
                {
                    if (k == Key.Escape)
                    {
                        GV.P_System.SetEndFlag();
                    }

                    // foreach evaluated Keys once, so re-reading here does not change the array
                    // being walked.
                    Keys = this.KeyboardInputDevice.GetPressedKeys();
                }

            }

            try
            {
                GV.VARIABLE.MouseDevice.Poll();
            }
            catch (InputException)
            {

                // If the mouse cannot be polled, the whole mouse part is skipped for this step.
                return;
            }

            Point cursorPoint = new Point();


            // While automatic cursor movement is on, the cursor is driven toward GV.P_Input's
            // target instead of reading the buttons.
            if (GV.P_Input.GetIsCursolMove())
            {
                Point p = new Point();
                Point nextcur = new Point();

                cursorPoint = GV.VARIABLE.Window.PointToClient(Cursor.Position);
                nextcur = GV.P_Input.GetNextCurPosition();
                int x = nextcur.X - cursorPoint.X;
                int y = GV.P_Input.GetNextCurPosition().Y - cursorPoint.Y;

                double len = Math.Sqrt(x * x + y * y);

                // Within 50 pixels the cursor snaps to the target. Move mode then ends, the target
                // resets to (0,0) and both buttons are forced OFF.
                if (len <= 50.0)
                {
                    p = GV.P_Input.GetNextCurPosition();
                    GV.P_Input.SetIsCursolMove(false);
                    GV.P_Input.SetNextCurPosition(0, 0);
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                }
                else {
                    // Otherwise the cursor steps 50 pixels toward the target. From (0,0) toward
                    // (300,400), len is 500, the scale becomes 0.1 and the step lands on (30,40).
                    len = 50.0 / len;
                    p.X = (int)(cursorPoint.X + x * len);
                    p.Y = (int)(cursorPoint.Y + y * len);
                }

                GV.P_Input.SetCurPosition(p, false);
                // The system cursor is moved to match, converting back to screen coordinates.
                Cursor.Position = GV.VARIABLE.Window.PointToScreen(p);
            }
            else
            {
                this.MouseStateData = GV.VARIABLE.MouseDevice.CurrentMouseState;

                byte[] buttons = this.MouseStateData.GetMouseButtons();

                GV.P_Input.SetIsMouseButtonCricked(false);

                //四種類のステータスに疎通させるための処理
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    // A LEFT status from the previous step lasts only one step and becomes OFF
                    // here.
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                }

                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                }

                // buttons[0] is read as the left button and buttons[1] as the right. Trace:
                // pressed gives ON, released while ON gives LEFT, and on the next step LEFT is
                // reset to OFF and stays OFF.
                if (buttons[0] == 0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.OFF)
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                }

                else if(buttons[0] != 0)
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
                }

                else
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
                }


                if (buttons[1] == 0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.OFF)
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                }

                else if (buttons[1] != 0)
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
                }

                else
                {
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);
                }

                // The stored position is in the window's client coordinates.
                cursorPoint = GV.VARIABLE.Window.PointToClient(Cursor.Position);
                GV.P_Input.SetCurPosition(cursorPoint, false);
            }

           
        }

        /// <summary>
        /// Directインプットデバイスを初期化
        /// </summary>
        public override void End()
        {
            // The keyboard device is null when the constructor could not create it. The mouse
            // device is held in GV.VARIABLE and is not released here.
            if (this.KeyboardInputDevice != null)
            {
                this.KeyboardInputDevice.Dispose();
            }

            this.Dispose();
        }
    }
}
