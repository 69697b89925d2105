/*
 * One area's point indices; GAMEDATA.Init creates one per area and fills it.
 */
using System.Collections.Generic;

namespace RendaVia
{
    public class AreaData
    {
        /// <summary>
        /// エリアで使われている拠点番号
        /// </summary>
        public List<int> PointNum;

        public AreaData()
        {
            PointNum = new List<int>();
        }
    }
}
