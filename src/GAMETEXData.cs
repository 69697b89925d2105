/*
 * Builds one 32×32 mark per unit type, 32 per row from y = 960, so unit 33 is at (32, 992); End
 * releases the texture that Init built.
 */
using Jalvirix;
using System.Windows.Forms;

namespace RendaVia
{
    public static class GAMETEXData
    {
        public static Tex2D UnitMarkTex;

        public static void Init()
        {
            UnitMarkTex = new Tex2D(2, MD.GetDataNum(DDT.UNIT), 0, 0, 32, 32);
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                int x = i % 32;
                int y = i / 32;

                UnitMarkTex.SetTexUV(i, 32 * x, 960 + (y * 32), 32, 32);
            }
        }

        public static void End()
        {
            UnitMarkTex.End();
        }
    }
}
