/*
 * Placeholder task with a single step that does nothing each time Proc runs it.
 */
using Jalvirix;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;

namespace RendaVia
{
    public class TaskFirst : Task
    {
        public TaskFirst()
        {
            this.MainFunc = new taskMainFunc[1];
            this.MainFunc[0] = MainFunc_0;
        }

        public void MainFunc_0()
        {

        }
    }
}
