/*
 * Holds one channel value for a frame and whether that frame sets it.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;


namespace Jalvirix
{
    public class FlameCalcData
    {
        public float param;

        public bool isenable;
    }
}
