/*
 * Data classes for scenes and sequences that point to each other by number. A JalvirixScene owns
 * its JalvirixSequence list and ends each one in End. The NextSceneNum, NextSequenceNum and
 * ConnectedSceneNumber lists hold numbers, not references. Building a SceneInterface registers an
 * IntarfaceController with TaskManager as a system task; that task draws a texture on each run
 * while GV.Script_V.Tex has entries.
 */
using System;
using System.Collections.Generic;

namespace Jalvirix
{
    public class SceneController:Task
    {
        public SceneController()
        {
           
        }
    }
    /// <summary>
    /// シーケンスの情報を管理する
    /// </summary>
    public class JalvirixSequence:IDisposable
    {
        public int SequenceNumber = -1;//シーケンス番号
        public string SequenceName = "";//シーケンス名
        public string SequenceComment = "";//シーケンスのコメント
        public List<int> NextSceneNum;//次の状態番号
        public List<int> NextSequenceNum;//次のシーケンス番号

        public JalvirixSequence(int sequencenum,string sequencename)
        {
            SequenceName = sequencename;
            SequenceNumber = sequencenum;
            NextSceneNum = new List<int>();
            NextSequenceNum = new List<int>();
        }
        public void End()
        {
            Dispose();
        }
        public void Dispose()
        {
           
        }
    }
    /// <summary>
    /// シーンの情報を管理する
    /// </summary>
    public class JalvirixScene:IDisposable
    {
        public int SceneNumber = -1;//シーン番号
        public string SceneName = "";//シーン名
        public string SceneComment = "";//シーンコメント
        public List<int> ConnectedSceneNumber;//接続した状態番号
        public List<JalvirixSequence> Sequence;//シーケンス
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public SceneInterface Interface;//シーンインターフェイス

        public JalvirixScene(int scenenum,string scenename)
        {
            SceneNumber = scenenum; SceneName = scenename; 
            ConnectedSceneNumber = new List<int>();
            Sequence = new List<JalvirixSequence>();
        }
        public void End()
        {
            for(int i = 0; i < Sequence.Count; i++)
            {
                Sequence[i].End();
            }
            // Each sequence is ended before the list is cleared, so the scene holds no sequences
            // afterwards.
            Sequence.Clear();
        }
        public void Dispose()
        {
        }
    }
    /// <summary>
    /// シーンのインターフェイス
    /// </summary>
    public class SceneInterface:IDisposable
    {
        public List<int> UseGraphNum;//使われるグラフの番号
        public List<IntarfaceSequence> Sequence;//インターフェイスシーケンス

        public SceneInterface(int intarface_taskprio)
        {
            UseGraphNum = new List<int>();
            Sequence = new List<IntarfaceSequence>();
            // Every SceneInterface created registers another controller task, at the given
            // priority.
            TaskManager.Add(new IntarfaceController(),TaskType.SYSTEM, intarface_taskprio);
        }
        
        public void Dispose()
        {
            
        }
    }
    //シーンインターフェイス全てを管理する
    public class IntarfaceController:Task
    {
        Tex2D tex;

        public IntarfaceController()
        {
            //メイン関数
            MainFunc = new taskMainFunc[1];
            // Main_0 is the controller's only main step.
            MainFunc[0] = new taskMainFunc(Main_0);
            //テクスチャの張り直し
            IsRewriteTexture = 1;
            tex = new Tex2D(0, 1, 0.0f, 0.0f, 512, 512);
            // UV entry 0 covers a 1024-by-1024 region starting at the origin.
            tex.SetTexUV(0, 0, 0, 1024, 1024);
        }
        public void Main_0()
        {
            // Draws only while GV.Script_V.Tex has at least one entry.
            if (GV.Script_V.Tex.Count != 0)
            {
                tex.Draw();
            }
        }
        public override void End()
        {
            // Adds no cleanup of its own beyond the base Task's End.
            base.End();
        }
    }
    //インターフェイスのシーケンス
    public class IntarfaceSequence:IDisposable
    {
        public void Dispose()
        {

        }
    }
}
