/*
 * Per-frame data holder with a message string, an integer signal and a fixed number of object
 * slots. The Set calls change the current values. UpDate copies current to previous, so Get(false)
 * returns what was current at the last UpDate and Get(true) returns the latest value set. When
 * isupdate is true, the constructor adds the instance to GV.VARIABLE.DSet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

namespace Jalvirix
{
    public class DataSet : IDisposable
    {
        public DataSet(bool signal_use,bool message_use, int listnum,bool isupdate)
        {
            if(isupdate) GV.VARIABLE.DSet.Add(this);

            IsMessageUse = message_use;
            IsSignalUse = signal_use;
            // Starts with listnum null slots. SetListData and GetListData need 0 <= num < listnum,
            // or the List indexer throws ArgumentOutOfRangeException.
            ListData = new List<object>(new object[listnum]);
        }

        /// <summary>
        /// メッセージ通信時・シグナル通信時に使用する
        ///データを更新するために使用する
        /// </summary>
        public void UpDate()
        {
            if (IsSignalUse)
            {
                BeforeSignal = Signal;
                // The flag is 0 only after SetSignal. UpDate turns that 0 into 1, and any later
                // UpDate with no new SetSignal turns it into -1. For example, SetSignal(5) then
                // UpDate gives 1, and a second UpDate gives -1.
                if (IsUpdate_Signal == 0)
                {
                    IsUpdate_Signal = 1;
                }
                else IsUpdate_Signal = -1;
            }

            if (IsMessageUse)
            {
                BeforeMessage = Message;
                if (IsUpdate_Message == 0)
                {
                    IsUpdate_Message = 1;
                }
                else IsUpdate_Message = -1;
            }
        }

        #region メッセージ
        private string BeforeMessage = "";
        private string Message = "";
        bool IsMessageUse;

        public void SetMessage(string mes)
        {
            IsUpdate_Message = 0;
            Message = mes;
        }

        /// <summary>
        /// メッセージを受け取る
        /// </summary>
        /// <param name="iscur">1の場合はこのフレームデータ、
        /// ０の場合は1フレームのデータ</param>
        /// <returns></returns>
        public string GetMessage(bool iscur)
        {
            // Only warns in a message box; the stored value is still returned.
            if (IsMessageUse == false) MessageBox.Show("このデータでMessageは使用されていません。");
            if (iscur) return Message;
            else return BeforeMessage;
        }
        #endregion

        #region シグナル
        private int BeforeSignal = -1;
        private int Signal = -1;
        bool IsSignalUse;

        public void SetSignal(int sig)
        {
            IsUpdate_Signal = 0;
            Signal = sig;
        }

        /// <summary>
        /// シグナルを受け取る
        /// </summary>
        /// <param name="iscur">1の場合はこのフレームデータ、
        /// ０の場合は1フレームのデータ</param>
        /// <returns></returns>
        public int GetSignal(bool iscur)
        {
            if(IsSignalUse==false)MessageBox.Show("このデータでSignalは使用されていません。");
            if (iscur) return Signal;
            else return BeforeSignal;
        }
        #endregion

        /// <summary>
        /// このクラス自身の全データを別のクラスにコピーして引き継ぎを行う
        /// 非常に重くなるので通常では使わないこと
        /// </summary>
        /// <param name="d"></param>
        public void SetData(DataSet d)
        {
            Signal = d.Signal;
            Message = d.Message;
            // Builds a new list holding the same object references. Later slot changes on either
            // DataSet do not reach the other, but the objects themselves stay shared. The previous
            // values and the update flags are not copied.
            ListData = new List<object>(d.ListData);
        }

        private int IsUpdate_Signal = -1;
        private int IsUpdate_Message = -1;
        
        #region リストデータ
        private List<object> ListData;
        public void SetListData(object obj,int num)
        {
            ListData[num] = obj;
        }

        public List<object> GetListAll()
        {
            // Returns the internal list itself, so changes made by the caller alter this DataSet.
            return ListData;
        }

        public object GetListData(int num)
        {
            return ListData[num];
        }
        #endregion

        #region Dispose関係
        public void End()
        {
            ListData.Clear();
            Dispose();
        }

        public  void Dispose()
        {
        }
        #endregion
    }
}
