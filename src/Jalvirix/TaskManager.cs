/*
 * Runs the program as a static chain of Task objects kept in ascending priority between a
 * hand-linked head (TopTask) and tail (TailTask). SetSystemPrioAndInit must run first: it takes
 * the system priorities, links head and tail, and adds the built-in system tasks. Each Loop call
 * is one frame: it runs every ON or SYSTEM task in chain order, promotes OFF tasks to ON, and then
 * unlinks KILL tasks, calling their End. The kill methods only mark tasks, and removal waits for
 * the end of Loop.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    /// <summary>
    /// Priorities for the system tasks; -1 marks one as not given. SYSTEM_SCRIPT_3D and
    /// SYSTEM_2DINTERFACE are carried here but not read by TaskManager.
    /// </summary>
    public class InitTaskParam
    {
        public int SYSTEM_TOP = -1;
        public int SYSTEM_MUSIC = -1;
        public int SYSTEM_RENDER3D = -1;
        public int SYSTEM_SCRIPT_3D = -1;
        public int SYSTEM_RENDER2D = -1;
        public int SYSTEM_2DINTERFACE = -1;
        public int SYSTEM_LOGO = -1;
        public int SYSTEM_MESSAGEBOX = -1;
        public int SYSTEM_FADEOUTIN = -1;
        public int SYSTEM_EDITMODE = -1;
        public int SYSTEM_CURSOLDRAW = -1;
        public int SYSTEM_TAIL = -1;

        /// <summary>
        /// The argument order differs from the field order: cursoldraw comes before edit, so
        /// swapping those two call arguments swaps their priorities.
        /// </summary>
        public InitTaskParam(int top, int music, int rend3d, int script_3d, int rend2d, int script_2d,
                            int logo, int messagebox, int fadeoutin, int cursoldraw, int edit, int tail)
        {
            SYSTEM_TOP = top;
            SYSTEM_MUSIC = music;
            SYSTEM_RENDER3D = rend3d;
            SYSTEM_SCRIPT_3D = script_3d;
            SYSTEM_RENDER2D = rend2d;
            SYSTEM_2DINTERFACE = script_2d;
            SYSTEM_LOGO = logo;
            SYSTEM_MESSAGEBOX = messagebox;
            SYSTEM_FADEOUTIN = fadeoutin;
            SYSTEM_CURSOLDRAW = cursoldraw;
            SYSTEM_EDITMODE = edit;
            SYSTEM_TAIL = tail;
        }
    }

    public class TaskManager
    {
        //プライオリティーの初期化
        public static bool SetSystemPrioAndInit(InitTaskParam param)
        {
            // The values are stored before they are checked, so a false return still leaves them
            // overwritten. No task is created unless all ten checked values differ from -1.
            SYSTEM_TOP = param.SYSTEM_TOP;
            SYSTEM_MUSIC = param.SYSTEM_MUSIC;
            SYSTEM_RENDER3D = param.SYSTEM_RENDER3D;
            SYSTEM_RENDER2D = param.SYSTEM_RENDER2D;
            SYSTEM_LOGO = param.SYSTEM_LOGO;
            SYSTEM_MESSAGEBOX = param.SYSTEM_MESSAGEBOX;
            SYSTEM_FADEOUTIN = param.SYSTEM_FADEOUTIN;
            SYSTEM_CURSOLDRAW = param.SYSTEM_CURSOLDRAW;
            SYSTEM_EDITMODE = param.SYSTEM_EDITMODE;
            SYSTEM_TAIL = param.SYSTEM_TAIL;

            if (SYSTEM_TOP == -1) return false;
            if (SYSTEM_MUSIC == -1) return false;
            if (SYSTEM_RENDER3D == -1) return false;
            if (SYSTEM_RENDER2D == -1) return false;
            if (SYSTEM_LOGO == -1) return false;
            if (SYSTEM_MESSAGEBOX == -1) return false;
            if (SYSTEM_FADEOUTIN == -1) return false;
            if (SYSTEM_CURSOLDRAW == -1) return false;
            if (SYSTEM_EDITMODE == -1) return false;
            if (SYSTEM_TAIL == -1) return false;

            // Head and tail are linked by hand because Add needs an existing chain to walk. Both
            // keep state SYSTEM, which Loop always runs and the kill methods never mark.
            TopTask = new TopTask();
            TopTask.Type = TaskType.SYSTEM;
            TopTask.State = TaskState.SYSTEM;
            TopTask.Prio = SYSTEM_TOP;
            TopTask.PrevTask = null;
            numTask++;


            TailTask = new TailTask();
            TailTask.Type = TaskType.SYSTEM;
            TailTask.State = TaskState.SYSTEM;
            TailTask.Prio = SYSTEM_TAIL;
            TailTask.PrevTask = TopTask;
            TailTask.NextTask = null;
            TopTask.NextTask = TailTask;
            numTask++;

            // Add orders these by their InitTaskParam priority, not by call order. They start OFF
            // and turn ON after the first Loop, so unlike head and tail they can be killed.
            Add(new Render2DTask(), TaskType.SYSTEM, SYSTEM_RENDER2D);

            Add(new MusicTask(), TaskType.SYSTEM, SYSTEM_MUSIC);

            Add(new FadeOutInTask(), TaskType.SYSTEM, SYSTEM_FADEOUTIN);

            Add(new EditModeTask(), TaskType.SYSTEM, SYSTEM_EDITMODE);

            return true;
        }

        /// <summary>
        /// Walks from the head and links the task just before the first one whose Prio is strictly
        /// greater, so equal priorities run in the order they were added. Example: with a chain of
        /// 0, 5, 100, adding prio 5 lands between the 5 and the 100. The task starts OFF and first
        /// runs on the next frame.
        /// </summary>
        public static void Add(Task task, TaskType type, int prio)
        {
            Task t_task = TopTask;
            task.State = TaskState.OFF;
            task.Type = type;
            task.Prio = prio;
            for (; t_task != null; t_task = t_task.NextTask)
            {
                if (t_task.Prio > prio)
                {
                    task.PrevTask = t_task.PrevTask;
                    task.NextTask = t_task;
                    t_task.PrevTask.NextTask = task;
                    t_task.PrevTask = task;
                    break;
                }
            }
            numTask++;
        }

        public static void Loop()
        {
            Task task = TopTask;
            for (; task != null; task = task.NextTask)
            {
                if (task.State == TaskState.ON || task.State == TaskState.SYSTEM)
                {
                    task.Proc();
                }
            }
            task = null;

            //テクスチャターゲット先で順番にループ
            RenderTextureLoop();

            task = TopTask;
            for (; task != null; task = task.NextTask)
            {
                if (task.State == TaskState.OFF)
                {
                    task.State = TaskState.ON;
                }
            }

            task = TopTask;
            Task next;
            for (; task != null; task = next)
            {
                // Next is read before unlinking, so the walk continues past a removed task.
                next = task.NextTask;
                if (task.State == TaskState.KILL)
                {
                    numTask--;
                    task.State = TaskState.OFF;
                    // Both neighbours exist here. The kill methods mark only ON tasks, and the
                    // head and tail stay SYSTEM, so a killed task always sits between them.
                    task.PrevTask.NextTask = task.NextTask;
                    task.NextTask.PrevTask = task.PrevTask;
                    task.End();
                    task = null;
                }
            }
        }

        //任意テクスチャにレンダリングされた映像でループ
        public static void RenderTextureLoop()
        {
            //後で答えレンダリングのため、現在描画先を保存
            Viewport currentViewPort = GV.VARIABLE.GraphicDevice.Viewport;
            // Render target 0 is set back to the surface it already held. The depth and target
            // Surface objects fetched here are then disposed.
            Surface currentSurface = GV.VARIABLE.GraphicDevice.DepthStencilSurface;
            Surface currentRendering = GV.VARIABLE.GraphicDevice.GetRenderTarget(0);
            Matrix currentProjection = GV.VARIABLE.GraphicDevice.Transform.Projection;

            //返す
            GV.VARIABLE.GraphicDevice.SetRenderTarget(0, currentRendering);
            currentSurface.Dispose();
            currentRendering.Dispose();
        }


        /// <summary>
        /// Marks only ON tasks with the given priority; OFF tasks added this frame and SYSTEM tasks
        /// are left alone.
        /// </summary>
        public static void PrioKill(int prio)
        {
            for (Task task = TopTask; task != null; task = task.NextTask)
            {
                if (task.State == TaskState.ON && task.Prio == prio)
                {
                    task.State = TaskState.KILL;
                }
            }
        }

        /// <summary>
        /// Same ON-only rule as PrioKill, matched by type; a SYSTEM-state task is spared even if
        /// its type matches.
        /// </summary>
        public static void TypeKill(TaskType type)
        {
            for (Task task = TopTask; task != null; task = task.NextTask)
            {
                if (task.State == TaskState.ON && task.Type == type)
                {
                    task.State = TaskState.KILL;
                }
            }
        }

        /// <summary>
        /// Marks the task only if it is ON; any other state is ignored.
        /// </summary>
        public static void TargetKill(Task task)
        {
            if (task.State == TaskState.ON)
            {
                task.State = TaskState.KILL;
            }
        }

        /// <summary>
        /// Selects by type GAMEPARTS, not by priority.
        /// </summary>
        public static void PrioKillAllGameTask()
        {
            for (Task task = TopTask; task != null; task = task.NextTask)
            {
                if (task.State == TaskState.ON && task.Type == TaskType.GAMEPARTS)
                {
                    task.State = TaskState.KILL;
                }
            }
        }

        /// <summary>
        /// Calls End on every task, head and tail included, but leaves the links, TopTask and
        /// numTask unchanged.
        /// </summary>
        public static void AllTaskKillAndDelete()
        {
            Task task = TopTask;
            task = TopTask;
            Task next;
            for (; task != null; task = null, task = next)
            {
                next = task.NextTask;
                task.End();
            }
        }

        private static Task TopTask = null;
        private static Task TailTask = null;
        /// <summary>
        /// Incremented for head, tail and each Add, and decremented for each unlinked KILL task.
        /// </summary>
        public static int numTask = 0;

        private static int SYSTEM_TOP = -1;
        private static int SYSTEM_MUSIC = -1;
        private static int SYSTEM_RENDER3D = -1;
        private static int SYSTEM_RENDER2D = -1;

        private static int SYSTEM_LOGO = -1;
        private static int SYSTEM_MESSAGEBOX = -1;
        private static int SYSTEM_FADEOUTIN = -1;
        private static int SYSTEM_EDITMODE = -1;
        private static int SYSTEM_CURSOLDRAW = -1;
        private static int SYSTEM_TAIL = -1;
    }
}
