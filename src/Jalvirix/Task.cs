/*
 * Base for tasks linked in a doubly linked list through PrevTask and NextTask, each running the
 * step that FuncNumber selects from MainFunc.
 */
using System;


namespace Jalvirix
{
    public class Task:IDisposable
    {
        //ポインタ
        public taskMainFunc[] MainFunc = null;//メイン関数

        public TaskState State;//状態
        public int Prio;//優先順位
        public TaskType Type;//タスク種類(画面上の分類のみ)
        public Task PrevTask;//前のタスク(連結リスト)   
        public Task NextTask;//後ろのタスク(連結リスト)

        public int IsRewriteTexture = -1;
        public int FuncNumber;

        public void Dispose()
        {

        }
        public virtual void End()
        {
            this.Dispose();
        }

        public virtual void Proc()
        {
            // A subclass must fill MainFunc before this runs, and FuncNumber must index an entry
            // in it.
            this.MainFunc[this.FuncNumber]();
        }
    }
}
