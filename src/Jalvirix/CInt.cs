/*
 * Wraps an int whose writes are staged: Set stores the new value, and Val changes only when
 * UpdataCurrentValue copies it in. Every instance registers itself with GV.P_Debug on
 * construction. SetCheckCondition arms a match on the incoming value, or on incoming and previous
 * values, and CheckValue shows a message box when the Q key state reads PUSH and that condition
 * holds.
 */
using System;
using CEdit;
using System.Windows.Forms;

namespace Jalvirix
{
    public class CInt : IDisposable
    {
        public bool IsFinish { get; set; }

        public int Val { get { return _Val; } }
        private int _Val = -1;
        /// <summary>
        /// Holds the value staged by Set until UpdataCurrentValue copies it into _Val.
        /// </summary>
        private int _Val_BeforeSet = -1;
        private string Text_BeforeSet = "";

        /// <summary>
        /// Set raises this flag, and UpdataCurrentValue clears it, so each staged value is applied
        /// once.
        /// </summary>
        private bool IsSetThisTurn;
        private int Rireki = -1;
        private string Rireki_Text = "";

        private string Name = "";
        /// <summary>
        /// -1 disables CheckValue, 0 compares only the incoming value, and 1 also compares the _Val
        /// held before the call.
        /// </summary>
        private int CheckType = -1;
        private int CheckValue_Current;
        private int CheckValue_Before;

        public CInt()
        {
            GV.P_Debug.AddCInt(this);
        }

        public CInt(int value, string name)
        {
            GV.P_Debug.AddCInt(this);
            this._Val = value;
        }

        public void Dispose()
        {
        }

        public void End()
        {
            this.IsFinish = true;
            this.Dispose();
        }

        public void CheckValue(int value)
        {
            // The value held before this call, compared against CheckValue_Before in mode 1.
            int befV = this._Val;
            string hantei = "";

            if (this.CheckType == -1) return;

            if (GV.P_Input.GetKeybordData(KEYBOARDDATA.Q, true) == BUTTONSTATUS.PUSH)
            {
                switch (this.CheckType)
                {
                    case 0:
                        if (this.CheckValue_Current == value) hantei = "指定された数値です";
                        break;

                    case 1:
                        if (this.CheckValue_Current == value && CheckValue_Before == befV) hantei = "指定された数値です";
                        break;
                }

                if (hantei != "") MessageBox.Show("指定された数値です。(識別名：" + Name + ")");
            }
        }

        public void Set(int value, string comment)
        {
            // Val does not change here; it takes this value on the next UpdataCurrentValue call.
            this.IsSetThisTurn = true;
            this._Val_BeforeSet = value;
        }

        public void SetCheckCondition(int value_cur)
        {
            MessageBox.Show("現在は非デバッグモードです。");
            this.CheckType = 0;
            this.CheckValue_Current = value_cur;
        }

        public void SetCheckCondition(int value_cur, int value_before)
        {
            MessageBox.Show("現在は非デバッグモードです。");
            this.CheckType = 1;
            this.CheckValue_Current = value_cur;
            this.CheckValue_Before = value_before;
        }

        public void UpdataCurrentValue()
        {
            if (this.IsSetThisTurn == true)
            {
                this._Val = this._Val_BeforeSet;
                this.IsSetThisTurn = false;
            }
        }

        /// <summary>
        /// Snapshots the staged value and text as history, then replaces the staged text with a
        /// fixed placeholder.
        /// </summary>
        public void UpdateRireki()
        {
            this.Rireki = this._Val_BeforeSet;
            this.Rireki_Text = this.Text_BeforeSet;
            this.Text_BeforeSet = "Noset Before Flame";
        }
    }
}
