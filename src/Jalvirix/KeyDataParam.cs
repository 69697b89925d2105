/*
 * Tracks one button across input polls. CalcData is called once per poll: it moves the current
 * reading into the previous one and stores the new one. GetStatus then reports either the plain
 * on/off reading or, when its flag is true, an edge-aware state built from both readings.
 */
using Microsoft.DirectX.DirectInput;

namespace Jalvirix
{
    /// <summary>
    /// キーボード、マウスの入力状態を保持するクラス
    /// ゲーム内部よりこれを参照して、入力を止める
    /// </summary>
    public class KeyDataParam
    {
        /// <summary>
        /// ボタンの状態を表す
        /// </summary>
        BUTTONSTATUS CurrentStatus;
        BUTTONSTATUS BeforeStatus;

        /// <summary>
        /// ボタンの押す離すの動作を管理するメソッド
        /// </summary>
        /// <param name="currentinput"></param>
        public void CalcData(bool currentinput)
        {
            // Shifting before overwriting is what lets GetStatus compare two consecutive polls.
            // Calling this twice in one poll would make both readings equal.
            this.BeforeStatus = this.CurrentStatus;

            if (currentinput)
            {
                this.CurrentStatus = BUTTONSTATUS.ON;
                return;
            }

            this.CurrentStatus = BUTTONSTATUS.OFF;
        }

        public BUTTONSTATUS GetStatus(bool syuosai)
        {
            BUTTONSTATUS ret = BUTTONSTATUS.OFF;

            if (syuosai == false)
            {
                if (this.CurrentStatus == BUTTONSTATUS.ON)
                {
                    ret = BUTTONSTATUS.ON;
                }
                else
                {
                    ret = BUTTONSTATUS.OFF;
                }
                return ret;
            }

            // Previous OFF with current ON gives ON, both ON gives PUSH, previous ON with current
            // OFF gives LEFT, and both OFF gives OFF.
            if (this.CurrentStatus == BUTTONSTATUS.ON)
            {
                if (this.BeforeStatus == BUTTONSTATUS.ON)
                {
                    ret = BUTTONSTATUS.PUSH;
                }
                else
                {
                    ret = BUTTONSTATUS.ON;
                }

            }
            else
            {
                if (this.BeforeStatus == BUTTONSTATUS.OFF)
                {
                    ret = BUTTONSTATUS.OFF;
                }
                else
                {
                    ret = BUTTONSTATUS.LEFT;
                }
            }

            return ret;

        }
    }
}
