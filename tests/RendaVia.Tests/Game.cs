using System;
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
    /// </summary>
    public static class Game
    {
        public static readonly string[] Textures = {
            "cr0.png", "Map.png", "cr1.png", "ending.png", "cr2.png",
            "global/event_blank.png", "global/event_blank2.png", "global/event_blank3.png" };

        class Driver : Task
        {
            readonly Func<int, bool> step;
            int frame;

            public Driver(Func<int, bool> step)
            {
                this.step = step;
                MainFunc = new taskMainFunc[] { Frame };
            }

            void Frame()
            {
                if (frame == 0) new InitTaskSetTask().Init_0();
                else if (!step(frame)) GV.P_System.SetEndFlag();
                frame++;
            }
        }

        /// <summary>Runs the game until step returns false (or the game ends by itself); rethrows what the game threw.</summary>
        public static void Run(Func<int, bool> step, DEBUG.DEBUGMODE debug = DEBUG.DEBUGMODE.NO_DEBUG)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                    GV.GameStart(990, 660, true, new InitTaskParam(0, 5, 6, 8, 13, 20, 21, 25, 26, 27, 30, 31),
                        Textures, new Driver(step), 1, null, debug, "ほしぞらのマホウ");
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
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

        /// <summary>Moves the mouse to a client point and clicks there, as the player does.</summary>
        public static void Click(int x, int y, bool right = false)
        {
            MoveTo(x, y);
            var button = right ? MouseButtons.Right : MouseButtons.Left;
            Raise("OnMouseDown", new MouseEventArgs(button, 1, x, y, 0));
            Raise("OnMouseUp", new MouseEventArgs(button, 1, x, y, 0));
        }

        public static void Key(Keys key)
        {
            Raise("OnKeyDown", new KeyEventArgs(key));
            Raise("OnKeyUp", new KeyEventArgs(key));
        }
    }
}
