/*
 * Keeps a two-dimensional grid of values next to a grid of type codes, and returns one cell as int
 * or string after checking that cell's code.
 */
using System;
using System.Windows.Forms;

namespace CEdit
{
    public class EditData
    {
        public object[,] Data;

        public int[,] DataType;//0:String, 1:int, 2:HaveInto...

        public int GetIntData(int num1,int num2)
        {
            // Code 1 marks an int cell. Any other code only shows a message box with both indices,
            // and the cast below still runs.
            if (this.DataType[num1, num2] != 1)
            {
                MessageBox.Show("このデータはInt型ではありません num:" + num1 + " "+num2);
            }

            return (int)this.Data[num1, num2];
        }

        public string GetStringData(int num1, int num2)
        {
            if (this.DataType[num1, num2] != 0)
            {
                MessageBox.Show("このデータはString型ではありません num:" + num1 + " " + num2);
            }
            return (string)this.Data[num1, num2];
        }
    }
}
