/*
 * Moves a float back and forth between MinNum and MaxNum at Speed units per second. Each Calc
 * moves Data by the frame delta times Speed, clamps it at a bound and reverses direction. Flag
 * starts false, so the first movement is down toward MinNum.
 */
using CEdit;
using System.Windows.Forms;
using System.Drawing;                       // ２D画像用

namespace Jalvirix
{
    public class JalvirixTimer
    {
        private bool Flag;
        private float Data;
        private float MaxNum;
        private float MinNum;

        private int Speed;


        public JalvirixTimer(float initnum, float maxnum, float minnum, int speed)
        {
            this.Data = initnum;
            this.MaxNum = maxnum;
            this.MinNum = minnum;
            this.Speed = speed;
        }

        public float Calc()
        {
            if (this.Flag == true)
            {
                // For a range of 0 to 1 at speed 2, a 0.016 s frame moves Data by 0.032, so a full
                // sweep takes about half a second.
                this.Data += GV.P_System.GetDeltaTime(true) * this.Speed;

                if (this.Data >= this.MaxNum)
                {
                    this.Data = this.MaxNum;
                    this.Flag = false;
                }
            }
            else
            {
                this.Data -= GV.P_System.GetDeltaTime(true) * this.Speed;

                if (this.Data <= this.MinNum)
                {
                    this.Data = this.MinNum;
                    this.Flag = true;
                }
            }

            return this.Data;
        }

        /// <summary>
        /// Reads Data without advancing it, unlike Calc.
        /// </summary>
        public float GetData()
        {
            return this.Data;
        }
    }
}
