/*
 * A task whose only main function steps the fade and queued-track switch of GV.VARIABLE.MControl
 * each time it runs, discarding the result.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    public class MusicTask :Task
    {
        public MusicTask()
        {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = this.MainCalc_0;
        }
       
        public void MainCalc_0()
        {
            GV.VARIABLE.MControl.FadeOutCalc();
        }
        
       
        public override void End()
        {
        }
        
    }
}
