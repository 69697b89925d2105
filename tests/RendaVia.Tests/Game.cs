using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Jalvirix;

namespace RendaVia.Tests
{
    /// <summary>
    /// Starts the game through its own GV.GameStart, with the arguments of Program.Main. The first task is a
    /// driver that runs the game's own start task (InitTaskSetTask) and then hands every frame to the test,
    /// before the game's tasks, until the test returns false or the game sets its end flag.
    /// Clicks go through the game window's own mouse events, as a player's do: the mouse moves first and
    /// the button goes down and up a few frames later.
    /// </summary>
    public static class Game
    {
        public static readonly string[] Textures = {
            "cr0.png", "Map.png", "cr1.png", "ending.png", "cr2.png",
            "global/event_blank.png", "global/event_blank2.png", "global/event_blank3.png" };

        /// <summary>
        /// These are static, so only one game can run at a time; [Collection("game")] keeps the
        /// test classes from running in parallel.
        /// </summary>
        static int frame;
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();

        class Driver : Task
        {
            readonly Func<int, bool> step;

            public Driver(Func<int, bool> step)
            {
                this.step = step;
                MainFunc = new taskMainFunc[] { Frame };
            }

            void Frame()
            {
                // FindAll copies the due actions, so one that schedules more does not change the
                // list being walked.
                foreach (var action in later.FindAll(a => a.Key == frame)) action.Value();
                // Entries of past frames go too. An action keyed to the current frame and added
                // while the loop runs would be dropped without running; Click and Drag always
                // schedule at least five frames ahead.
                later.RemoveAll(a => a.Key <= frame);
                // Frame 0 starts the game's own tasks, so step first sees frame 1.
                if (frame == 0) new InitTaskSetTask().Init_0();
                else if (!step(frame)) GV.P_System.SetEndFlag();
                // The count goes up after step, so a Click made in step at frame n goes down and
                // up at frame n + 5.
                frame++;
            }
        }

        /// <summary>Runs the game until step returns false (or the game ends by itself); rethrows what the game threw.</summary>
        public static void Run(Func<int, bool> step, DEBUG.DEBUGMODE debug = DEBUG.DEBUGMODE.NO_DEBUG, JalvirixDialog dialog = null)
        {
            Exception error = null;
            frame = 0;
            later.Clear();
            var thread = new Thread(() =>
            {
                try
                {
                    // Relative paths such as the texture names then resolve against the test
                    // output folder, whatever folder the runner started in.
                    Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                    GV.GameStart(990, 660, true, new InitTaskParam(0, 5, 6, 8, 13, 20, 21, 25, 26, 27, 30, 31),
                        Textures, new Driver(step), 1, dialog, debug, "ほしぞらのマホウ");
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            // Windows Forms wants an STA thread, and a new Thread is MTA unless set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // An exception of the game thread would otherwise be lost; the one it threw is the
            // inner exception.
            if (error != null) throw new Exception("the game threw", error);
        }

        static void Raise(string name, EventArgs e)
        {
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(GV.VARIABLE.Window, new object[] { e });
        }

        /// <summary>Moves the mouse to a client point of the game window.</summary>
        public static void MoveTo(int x, int y)
        {
            Cursor.Position = GV.VARIABLE.Window.PointToScreen(new Point(x, y));
        }

        /// <summary>A task of the game's task list.</summary>
        public static T Find<T>() where T : Task
        {
            // TopTask is a private static of TaskManager; the first task of type T along NextTask
            // wins.
            var task = (Task)typeof(TaskManager).GetField("TopTask", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            for (; task != null; task = task.NextTask)
                if (task is T found) return found;
            return null;
        }

        /// <summary>A button of the mouse goes down or up at a client point, as the window's own event.</summary>
        public static void Button(string name, int x, int y, bool right)
        {
            Raise(name, new MouseEventArgs(right ? MouseButtons.Right : MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>Moves the mouse to a client point now and clicks there five frames later.</summary>
        public static void Click(int x, int y, bool right = false)
        {
            MoveTo(x, y);
            later.Add(new KeyValuePair<int, Action>(frame + 5, () => { Button("OnMouseDown", x, y, right); Button("OnMouseUp", x, y, right); }));
        }

        /// <summary>Presses the button at one point, moves to another with it held and lets go there (over 30 frames).</summary>
        public static void Drag(int x1, int y1, int x2, int y2, bool right = false)
        {
            MoveTo(x1, y1);
            later.Add(new KeyValuePair<int, Action>(frame + 5, () => Button("OnMouseDown", x1, y1, right)));
            // The midpoint uses integer division: from (100, 40) to (301, 40) it passes (200, 40).
            later.Add(new KeyValuePair<int, Action>(frame + 15, () => MoveTo((x1 + x2) / 2, (y1 + y2) / 2)));
            later.Add(new KeyValuePair<int, Action>(frame + 25, () => MoveTo(x2, y2)));
            later.Add(new KeyValuePair<int, Action>(frame + 30, () => Button("OnMouseUp", x2, y2, right)));
        }

        public static void Key(Keys key)
        {
            Raise("OnKeyDown", new KeyEventArgs(key));
            Raise("OnKeyUp", new KeyEventArgs(key));
        }
    }
}
