/*
 * Startup task whose only step loads parameter data, registers the first game tasks with their
 * type and priority, loads interface and edit resources, initializes game state with the next mode
 * set to SELECT/INIT, and finally removes itself through TaskManager.TargetKill.
 */
using Jalvirix;

namespace RendaVia
{
    public class InitTaskSetTask : Task
    {
        public InitTaskSetTask()
        {
            // One-element step table, so Proc, with FuncNumber left at 0, runs Init_0.
            this.MainFunc = new taskMainFunc[1];
            this.MainFunc[0] = Init_0;
        }

        public void Init_0()
        {
            MD.Load_cd3("data/obj/Param.cd3");

            TaskFirst firstTask = new TaskFirst();
            TaskManager.Add(firstTask, TaskType.SYSTEM, (int)TaskPrio.SYSTEM_INITTASK);

            //ここに初期タスクを登録
            Jalvirix.DEBUG.DebugTask debugTask = new Jalvirix.DEBUG.DebugTask();
            Jalvirix.TaskManager.Add(debugTask, TaskType.SYSTEM, (int)TaskPrio.SYSTEM_DEBUG);

            CL7SaveAndLoad saveAndLoad = new CL7SaveAndLoad();
            TaskManager.Add(saveAndLoad, TaskType.GAMEPARTS, (int)TaskPrio.PRIO_SAVEANDLOAD);

            Main mainTask = new Main();
            TaskManager.Add(mainTask, TaskType.GAMEPARTS, (int)TaskPrio.PRIO_MAIN);

            OpeningEndingController openingEndingMain = new OpeningEndingController();
            TaskManager.Add(openingEndingMain, TaskType.GAMEPARTS, (int)TaskPrio.PRIO_CONTROLLER_OPENING);

            TaskManager.Add(new GallaryTask(), TaskType.GAMEPARTS, (int)TaskPrio.PRIO_EVENT_GALLARY);

            GV.P_Graphic.LoadInterfaceFile("obj/Interface.txt");

            //////ゲームの初期化//////
            CL7GG.Init();
            CL8GG.Init();
            CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
            GAMEDATA.Init();
            CL8G.ResetForDataLoad();


            // The edit texture is requested at 512 by 512 pixels, after all game state is
            // initialized and just before the task removes itself.
            GV.P_Graphic.LoadEditTexture("edit/edittex.png",512, 512);
            //初期タスクを削除
            TaskManager.TargetKill(this);
        }//Init_0
    }
}
