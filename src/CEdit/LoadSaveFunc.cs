/*
 * Reads a grid file in the layout DataGridView_Original.Save writes into an array of EditData, one
 * element per page, keeping only the data part of each page and tagging each cell as an integer or
 * as text. Load and LoadEditData share the static SR stream, so LoadEditData only works while Load
 * has it open.
 */
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace CEdit
{
    public class LoadSaveFunc
    {

        public static StreamReader SR;

        public static void Load(string path, EditData[] edit)
        {
            SR = new StreamReader(path, Encoding.GetEncoding("shift_jis"));

            // Skips the page count. The number of pages read is edit.Length, which the caller
            // sets.
            SR.ReadLine();

            for (int i = 0; i < edit.Length; i++)
            {
                edit[i] = new EditData();

                LoadEditData(ref edit[i]);
            }

            SR.Close();
            SR.Dispose();
        }

        public static void LoadEditData(ref EditData edit)
        {
            //列を読み飛ばす
            SR.ReadLine();

            int d;
            // The first number is the saved row count and the second the column count, so Data is
            // indexed [row, column] here.
            int columcount = int.Parse(SR.ReadLine());
            int rowcount = int.Parse (SR.ReadLine());

            edit.Data = new object[columcount, rowcount];
            edit.DataType = new int[columcount, rowcount];

            //行は4から、targetが2.0以前と行数がずれます。

            for (int i = 0; i < columcount; ++i)
            {
                for (int j = 0; j < rowcount; ++j)
                {
                    // Rows 0 to 2 and the last saved row are skipped with -1 in both arrays. Other
                    // cells become an int with type 1 or a string with type 0, so "12" gives 12
                    // and 1, and "abc" gives "abc" and 0.
                    if (i < 3 || i==columcount - 1)
                    {
                        edit.Data[i, j] = -1;
                        edit.DataType[i, j] = -1;
                        SR.ReadLine();
                        continue;
                    }

                    string str = SR.ReadLine();

                    if (int.TryParse(str, out d))
                    {
                        edit.Data[i, j] = d;
                        edit.DataType[i, j] = 1;
                    }
                    else
                    {
                        edit.Data[i, j] = str;
                        edit.DataType[i, j] = 0;
                    }
                }
            }
        }
    }
}
