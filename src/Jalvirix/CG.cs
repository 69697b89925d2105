/*
 * Reads a text model file laid out as tagged brace blocks (Frame, FrameTransformMatrix, Mesh,
 * SkinWeights, Animation, AnimationKey) and writes it back out in the program's own format, with
 * all state held in static fields shared by every method and nested class. OpenFile opens a reader
 * and a Shift-JIS writer, and GetNextLineCharSet moves a window of split lines forward for every
 * loader to read from. FRAMEDATA, TRANSFORMATIONMATRIX, MESHDATA and SkinWeightsBeforeCalc parse
 * blocks recursively and keep raw lines, while WriteBoneFrame, WriteMeshData, WriteAfterCalc and
 * CalcAndWriteAnimData write results. CloseFile resets the window, and LastDirectoryMakeFromXFile
 * copies finished files into a fresh directory. Since the state is static, only one file can be
 * processed at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.DirectX;
using System.IO;
using System.Windows.Forms;

namespace Jalvirix
{
    public class CG
    {
        /// <summary>
        /// BeforeCharSet, CharSet and NextCharSet hold the tokens of the previous, current and next
        /// non-blank lines; every parser reads CharSet and may peek at NextCharSet.
        /// </summary>
        public static string[] NextCharSet = null;
        public static string[] CharSet = null;
        public static string[] BeforeCharSet = null;
        /// <summary>
        /// tempString is the raw text of the current line and nextTempString that of the next one;
        /// loaders store these raw strings so lines can be written back unchanged.
        /// </summary>
        public static string tempString = "";
        public static string nextTempString = "";
        public static StreamReader Reader = null;
        public static StreamWriter Writer = null;
        public static string[] TagType = null;                   //タグの型を入れる

        /// <summary>
        /// Gets one raw line per SkinWeights block in block order, with an empty string for blocks
        /// of zero vertices, so its indexes line up with SWeightsBefore; it must be created before
        /// MESHDATA.Load runs.
        /// </summary>
        public static List<string> SkinWeight_OffsetMat = null;     //ソフトウエアスキンイング用
        /// <summary>
        /// Indexed by SkinWeights block order; slots for zero-vertex blocks stay null, and the
        /// array must be allocated before MESHDATA.Load fills it.
        /// </summary>
        public static SkinWeightsBeforeCalc[] SWeightsBefore = null;      //スキンウェイト変換ようのSkinWeightsを入れる（ファイルの最後に統合）

        /// <summary>
        /// FrameName, FrameType and SkinWeightsName are looked up by WriteBoneFrame; FrameType
        /// holds the type string for the frame at the same index in FrameName.
        /// </summary>
        public static List<string> FrameName = null;
        public static bool IsAnim = false;
        public static bool IsSkinnedMesh = false;
        public static int numMesh = 0;
        public static List<string> SkinWeightsName = null;
        public static string MeshFrameName = "";
        public static List<string> AnimationName = null;
        public static List<string> FrameType = null;

        /// <summary>
        /// WriteAfterCalc writes from this static instance, not from the object it is called on.
        /// </summary>
        public static SkinWeightsAfterCalc SW = null;               //スキンウェイトの変換結果
        public static MESHDATA MeshData = null;

        public static int[] AnimationNumber = null;
        public static int[] FrameNumber = null;

        /// <summary>
        /// Counts SkinWeights blocks skipped by MESHDATA.Load because they have zero vertices.
        /// </summary>
        public static int numDisableSkinWeights = 0;

        /// <summary>
        /// One entry per animation index; the array must be allocated before CalcAndWriteAnimData
        /// stores into it.
        /// </summary>
        public static KeyData[] Key;

        //*************************************************ここから*************************************************
        public static void OpenFile(string readpath, string writepath)
        {
            // The reader uses OpenText's default encoding, while the writer always writes
            // Shift-JIS and overwrites any existing file.
            FileInfo fi = new FileInfo(readpath);
            Reader = fi.OpenText();
            Writer = new StreamWriter(writepath, false, Encoding.GetEncoding("shift_jis"));
            TagType = new string[50];
        }

        public static void GetNextLineCharSet(string bunkatumoji)//ファイルを1行ずつ見ていく
        {
            // The window slides one line: previous takes current, current takes next, and Bunkatu
            // reads a fresh next line.
            BeforeCharSet = CharSet;
            CharSet = NextCharSet;
            tempString = nextTempString;
            Bunkatu(bunkatumoji);
            // CharSet is null only on the first call after opening, when the window is still
            // empty, or at end of input; the second slide primes the window so the first call
            // leaves CharSet on the first line and NextCharSet on the second.
            if (CharSet != null) return;
            CharSet = NextCharSet;
            tempString = nextTempString;
            Bunkatu(bunkatumoji);
        }

        private static void Bunkatu(string bunkatumoji)
        {
            // At end of input NextCharSet becomes null, and one slide later CharSet does too, so
            // callers that index CharSet need the expected lines to be present.
            nextTempString = Reader.ReadLine();
            if (nextTempString == null)
            {
                NextCharSet = null; return;
            }
            // Up to two lines that are empty or a single space are skipped; a third such line in a
            // row is kept and splits to a lone empty token.
            if (nextTempString == "" || nextTempString == " ")
            {
                nextTempString = Reader.ReadLine();
                if (nextTempString == "" || nextTempString == " ")
                {
                    nextTempString = Reader.ReadLine();
                    if (nextTempString == null)
                    {
                        NextCharSet = null; return;
                    }
                }
                if (nextTempString == null)
                {
                    NextCharSet = null; return;
                }
            }
            // The separator is swapped for '@' before splitting, so any '@' already in the line
            // also splits it.
            NextCharSet = nextTempString.Replace(bunkatumoji, "@").Split('@');

            // Leading empty tokens are stripped one at a time, and later tokens equal to a single
            // space are dropped too. With a space separator, "  Frame Body {" splits to "", "",
            // "Frame", "Body", "{" and ends as "Frame", "Body", "{". Empty tokens from doubled
            // spaces in the middle stay.
            while (NextCharSet[0] == "@" || NextCharSet[0] == "" || NextCharSet[0] == " ")
            {
                // A line made only of separators shrinks to one empty token and stops here.
                if (NextCharSet.GetLength(0) == 1) return;
                List<string> tate = new List<string>();
                for (int i = 0; i < NextCharSet.GetLength(0) - 1; i++)
                {
                    if (NextCharSet[i + 1] != " ")
                    {
                        tate.Add(NextCharSet[i + 1]);
                    }
                }
                NextCharSet = new string[tate.Count];
                for (int i = 0; i < tate.Count; i++)
                {
                    NextCharSet[i] = tate[i];
                }
            }
        }

        public static void SearchTag(string tagname)
        {
            do
            {
                // Always moves at least one line, so a tag on the current line is not matched;
                // CharSet is left on the matching line.
                GetNextLineCharSet(" ");
            } while (CharSet[0] != tagname);
        }

        public static void RemoveTag()
        {
            // Must start on the block's opening line. A two-token line ending in "{" adds one and
            // a lone "}" subtracts one; other lines, such as three tokens ending in "{", change
            // nothing. For "Mesh {", "3;", "}" the count goes 1, 1, 0 and the loop ends with
            // CharSet on the line after "}".
            int ParentheseCount = 0;
            do
            {
                switch (CharSet.Length)
                {
                    case 1:
                        if (CharSet[0] == "}")
                        {
                            ParentheseCount--;
                        }
                        break;
                    case 2:
                        if (CharSet[1] == "{")
                        {
                            ParentheseCount++;
                        }
                        break;
                }
                GetNextLineCharSet(" ");
            } while (ParentheseCount != 0);
        }

        public static void SetAnimNumber()
        {
            // Both arrays take SWeightsBefore's length, so SWeightsBefore must already be
            // allocated.
            AnimationNumber = new int[SWeightsBefore.Length];
            FrameNumber = new int[SWeightsBefore.Length];
        }

        public static void OpenFileForAnimation(string readpath, string writepath)
        {
            FileInfo fi = new FileInfo(readpath);
            // Same as OpenFile except TagType is not allocated.
            Reader = fi.OpenText();
            Writer = new StreamWriter(writepath, false, Encoding.GetEncoding("shift_jis"));
        }

        public static void CloseFile()
        {
            // Reader must be open when this runs, while Writer may be null. Clearing the window
            // makes the next file's first GetNextLineCharSet prime it again; the lists and other
            // static fields are not reset.
            Reader.Close();
            Reader.Dispose();
            if (Writer != null)
            {
                Writer.Close();
                Writer.Dispose();
            }
            tempString = null;
            nextTempString = null;
            NextCharSet = null;
            CharSet = null;
            BeforeCharSet = null;
            TagType = null;
        }

        public static Matrix GetTransformMatrix()
        {
            Matrix result;
            // Expects the next line to hold 16 numbers in row order M11 to M44; each is parsed
            // with the current culture.
            GetNextLineCharSet(" ");
            result.M11 = float.Parse(CharSet[0]);
            result.M12 = float.Parse(CharSet[1]);
            result.M13 = float.Parse(CharSet[2]);
            result.M14 = float.Parse(CharSet[3]);
            result.M21 = float.Parse(CharSet[4]);
            result.M22 = float.Parse(CharSet[5]);
            result.M23 = float.Parse(CharSet[6]);
            result.M24 = float.Parse(CharSet[7]);
            result.M31 = float.Parse(CharSet[8]);
            result.M32 = float.Parse(CharSet[9]);
            result.M33 = float.Parse(CharSet[10]);
            result.M34 = float.Parse(CharSet[11]);
            result.M41 = float.Parse(CharSet[12]);
            result.M42 = float.Parse(CharSet[13]);
            result.M43 = float.Parse(CharSet[14]);
            result.M44 = float.Parse(CharSet[15]);
            return result;
        }

        public static void LastDirectoryMakeFromXFile(string writepath, string tempfilepath, string texpath, int numtempfile)
        {
            //できたファイルを決められたディレクトリkにコピーする
            if (Directory.Exists(writepath))
            {
                // Any existing output directory is deleted with its contents, so every run starts
                // from an empty one.
                Directory.Delete(writepath, true);
            }
            Directory.CreateDirectory(writepath);
            // The paths are joined by plain concatenation, so tempfilepath must end with a
            // separator; e.g. "work/" with numtempfile 3 reads "work/temp3.tct".
            File.Copy(tempfilepath + "temp" + numtempfile + ".tct", writepath + "/model.tco");
            int animexistflag = 0;
            // The animation file name is fixed, and its presence alone sets the animation count
            // written to all.ad to 1 instead of 0.
            if (File.Exists(tempfilepath + "temp2.tcm"))
            {
                File.Copy(tempfilepath + "temp2.tcm", writepath + "/model0.tcm");
                animexistflag = 1;
            }
            //TexをTexディレクトリにコピーする
            File.Copy(texpath, writepath + "/tex0.png", true);
            //alladfileを作成する
            MakeAllDataFile(writepath + "/all.ad", animexistflag);
        }
        #region

        public static void MakeAllDataFile(string path, int motionnum)
        {
            // Writes five fixed lines in Shift-JIS, overwriting any existing file; motionnum goes
            // on the AnimNum line.
            StreamWriter sw = new StreamWriter(path, false, Encoding.GetEncoding("shift_jis"));
            sw.WriteLine("TexNum 1");
            sw.WriteLine("AnimNum " + motionnum);
            sw.WriteLine("EffectNum 0");
            sw.WriteLine("AnimSpeed");
            sw.WriteLine("1");
            sw.Close();
            sw.Dispose();
        }

        #endregion

        public static int GetSkinWeightsNumber(string name)
        {
            // A linear search that returns the first matching index, skipping null slots left by
            // zero-vertex blocks, and -1 when no name matches.
            for (int i = 0; i < SWeightsBefore.Length; i++)
            {
                if (SWeightsBefore[i] == null) continue;
                if (SWeightsBefore[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        public static void CalcAndWriteAnimData(int keynum)
        {
            // Each channel has 60 frame slots; frames that no key range covers keep the zero
            // default.
            Key[keynum] = new KeyData();
            Key[keynum].RotateKey = new Microsoft.DirectX.Vector4[60];
            Key[keynum].ScaleKey = new Microsoft.DirectX.Vector3[60];
            Key[keynum].TransKey = new Microsoft.DirectX.Vector3[60];
            int keys = 0;
            GetNextLineCharSet(" ");
            if (CharSet[0] != "Animation")
            {
                MessageBox.Show("CalcAndWriteAnimData:Animationの宣言がありません");
            }
            GetNextLineCharSet(" ");
            if (CharSet[0] != "AnimationKey")
            {
                MessageBox.Show("CalcAndWriteAnimData:回転用AnimationKeyの宣言がありません");
            }
            // The AnimationKey line is followed by one skipped line, then a line whose first token
            // is the key count.
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            keys = int.Parse(CharSet[0]);
            int[] time = new int[keys];
            Microsoft.DirectX.Vector4[] rotakey = new Microsoft.DirectX.Vector4[keys];
            time = new int[keys];
            for (int k = 0; k < keys; k++)
            {
                // Each key line gives the time in token 0, skips token 1, and holds the values
                // from token 2 on; rotation is stored W then X, Y, Z with X, Y and Z negated.
                GetNextLineCharSet(" ");
                time[k] = int.Parse(CharSet[0]);
                rotakey[k].W = float.Parse(CharSet[2]);
                rotakey[k].X = -(float.Parse(CharSet[3]));
                rotakey[k].Y = -(float.Parse(CharSet[4]));
                rotakey[k].Z = -(float.Parse(CharSet[5]));
            }
            float step_x, step_y, step_z, step_w;
            int count = 0;
            int i, j;
            // Each pair of neighbouring keys is blended linearly per component, filling frames
            // from the first key's time through the second's inclusive and capping at frame 59.
            // With keys at times 0 and 10 and values 0 and 1 the step is 0.1, so frame 5 gets 0.5.
            // Key times must rise strictly, since equal times make the divisor zero. Rotation
            // components are blended separately and not renormalised.
            for (i = 0; i < keys - 1; i++)
            {
                step_x = (rotakey[i + 1].X - rotakey[i].X) / (time[i + 1] - time[i]);
                step_y = (rotakey[i + 1].Y - rotakey[i].Y) / (time[i + 1] - time[i]);
                step_z = (rotakey[i + 1].Z - rotakey[i].Z) / (time[i + 1] - time[i]);
                step_w = (rotakey[i + 1].W - rotakey[i].W) / (time[i + 1] - time[i]);
                for (j = time[i]; j < time[i + 1] + 1 && j < 60; j++)
                {
                    count = j - time[i];
                    Key[keynum].RotateKey[j].X = rotakey[i].X + count * step_x;
                    Key[keynum].RotateKey[j].Y = rotakey[i].Y + count * step_y;
                    Key[keynum].RotateKey[j].Z = rotakey[i].Z + count * step_z;
                    Key[keynum].RotateKey[j].W = rotakey[i].W + count * step_w;
                }
            }
            // scalekeyの宣言
            GetNextLineCharSet(" ");
            // Two slides pass the closing "}" of the previous key block and land on the next
            // AnimationKey line.
            GetNextLineCharSet(" ");
            if (CharSet[0] != "AnimationKey")
            {
                MessageBox.Show("CalcAndWriteAnimData:回転用AnimationKeyの宣言がありません");
            }
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            keys = int.Parse(CharSet[0]);
            Microsoft.DirectX.Vector3[] scalekey = new Microsoft.DirectX.Vector3[keys];
            time = new int[keys];
            for (int z = 0; z < keys; z++)
            {
                GetNextLineCharSet(" ");
                time[z] = int.Parse(CharSet[0]);
                scalekey[z].X = float.Parse(CharSet[2]);
                scalekey[z].Y = float.Parse(CharSet[3]);
                scalekey[z].Z = float.Parse(CharSet[4]);
            }

            for (i = 0; i < keys - 1; i++)
            {
                step_x = (scalekey[i + 1].X - scalekey[i].X) / (time[i + 1] - time[i]);
                step_y = (scalekey[i + 1].Y - scalekey[i].Y) / (time[i + 1] - time[i]);
                step_z = (scalekey[i + 1].Z - scalekey[i].Z) / (time[i + 1] - time[i]);
                for (j = time[i]; j < time[i + 1] + 1 && j < 60; j++)
                {
                    count = j - time[i];
                    Key[keynum].ScaleKey[j].X = scalekey[i].X + count * step_x;
                    Key[keynum].ScaleKey[j].Y = scalekey[i].Y + count * step_y;
                    Key[keynum].ScaleKey[j].Z = scalekey[i].Z + count * step_z;
                }
            }

            // positionkeyの宣言
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            if (CharSet[0] != "AnimationKey")
            {
                MessageBox.Show("CalcAndWriteAnimData:位置用AnimationKeyの宣言がありません");
            }
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            keys = int.Parse(CharSet[0]);
            Microsoft.DirectX.Vector3[] poskey = new Microsoft.DirectX.Vector3[keys];
            time = new int[keys];
            for (int z = 0; z < keys; z++)
            {
                GetNextLineCharSet(" ");
                time[z] = int.Parse(CharSet[0]);
                poskey[z].X = float.Parse(CharSet[2]);
                poskey[z].Y = float.Parse(CharSet[3]);
                poskey[z].Z = float.Parse(CharSet[4]);
            }

            for (i = 0; i < keys - 1; i++)
            {
                step_x = (poskey[i + 1].X - poskey[i].X) / (time[i + 1] - time[i]);
                step_y = (poskey[i + 1].Y - poskey[i].Y) / (time[i + 1] - time[i]);
                step_z = (poskey[i + 1].Z - poskey[i].Z) / (time[i + 1] - time[i]);
                for (j = time[i]; j < time[i + 1] + 1 && j < 60; j++)
                {
                    count = j - time[i];
                    Key[keynum].TransKey[j].X = poskey[i].X + count * step_x;
                    Key[keynum].TransKey[j].Y = poskey[i].Y + count * step_y;
                    Key[keynum].TransKey[j].Z = poskey[i].Z + count * step_z;
                }
            }
            // Passes the key block's "}", the Animation block's "}" and one more line, leaving the
            // window ready for the next call.
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");


            // Writes all 60 frames of each channel inside an Animation block, rotation as W X Y Z,
            // using the current culture's number format.
            string str = "";
            Writer.WriteLine("Animation");
            Writer.WriteLine("{");

            Writer.WriteLine("RotaKey {");
            for (int z = 0; z < 60; z++)
            {
                str = Key[keynum].RotateKey[z].W + " " + Key[keynum].RotateKey[z].X + " " + Key[keynum].RotateKey[z].Y + " " + Key[keynum].RotateKey[z].Z;
                Writer.WriteLine(str);
            }
            Writer.WriteLine("}");
            Writer.WriteLine("ScaleKey {");
            for (int z = 0; z < 60; z++)
            {
                str = Key[keynum].ScaleKey[z].X + " " + Key[keynum].ScaleKey[z].Y + " " + Key[keynum].ScaleKey[z].Z;
                Writer.WriteLine(str);
            }
            Writer.WriteLine("}");
            Writer.WriteLine("TransKey {");
            for (int z = 0; z < 60; z++)
            {
                str = Key[keynum].TransKey[z].X + " " + Key[keynum].TransKey[z].Y + " " + Key[keynum].TransKey[z].Z;
                Writer.WriteLine(str);
            }
            Writer.WriteLine("}");
            Writer.WriteLine("}");
        }
        public class KeyData
        {
            public Microsoft.DirectX.Vector4[] RotateKey = null;                      //回転用Key
            public Microsoft.DirectX.Vector3[] ScaleKey = null;
            public Microsoft.DirectX.Vector3[] TransKey = null;
        }

        #region スキンウェイトを変える際に使うクラス
        public class SkinWeightsBeforeCalc               //Xファイルのスキンウェイトから与えられた情報を書き込むクラス変換前
        {
            /// <summary>
            /// Expects CharSet on the block's name line. Reads a count line, that many vertex-index
            /// lines, the same number of weight lines, then keeps one raw line as the offset entry
            /// and moves one line further.
            /// </summary>
            public void Load(string name, int skinweightsnum)
            {
                Name = name;

                GetNextLineCharSet(" ");
                int y = int.Parse(CharSet[0]);
                Vert = new int[y];
                Weights = new float[y];

                #region
                for (int k = 0; k < y; k++)
                {
                    GetNextLineCharSet(" ");

                    Vert[k] = int.Parse(CharSet[0]);

                }
                #endregion

                #region
                for (int k = 0; k < y; k++)
                {
                    GetNextLineCharSet(" ");
                    Weights[k] = float.Parse(CharSet[0]);
                }
                #endregion

                #region
                GetNextLineCharSet(" ");
                // Appending here keeps SkinWeight_OffsetMat in SkinWeights block order.
                SkinWeight_OffsetMat.Add(tempString);
                GetNextLineCharSet(" ");
                #endregion

            }
            public string Name = null;     // SkinWeightsの名前
            public int[] Vert = null;      // 頂点の配列
            public float[] Weights = null; // 頂点ごとの重さの配列
        }

        public class SkinWeightsAfterCalc //Xファイルのスキンウェイトから与えられた情報を書き込むクラス変換後
        {
            public long[] Index;
            public float[,] Blend;
            public int[] Count;

            public SkinWeightsAfterCalc(int numvert)
            {
                // Each vertex gets a packed index, four blend slots and a count.
                Blend = new float[numvert, 4];
                Index = new long[numvert];
                Count = new int[numvert];
                for (int i = 0; i < numvert; i++)
                {
                    Count[i] = 0;
                    Index[i] = 0;
                    Blend[i, 0] = 0;
                    Blend[i, 1] = 0;
                    Blend[i, 2] = 0;
                }
            }

            public void WriteAfterCalc()
            {
                // Writes one hexadecimal index per vertex, e.g. 258 becomes "102", then blend
                // columns 0, 1 and 2, each as one line per vertex; column 3 is not written. The
                // vertex count is SW.Index.Length.
                Writer.WriteLine("SkinWeight");
                Writer.WriteLine("{");

                #region
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(Convert.ToString(SW.Index[i], 16));
                }
                #endregion

                #region
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(SW.Blend[i, 0]);
                }
                #endregion

                #region
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(SW.Blend[i, 1]);
                }
                #endregion

                #region
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(SW.Blend[i, 2]);
                }
                #endregion
                Writer.WriteLine("}");
            }
        }
        #endregion

        #region フレーム、行列、メッシュの構造体
        public class FRAMEDATA
        {
            public string framename = "";
            public int kaisou;
            public bool mesh = false;
            public bool Bone = false;
            public TRANSFORMATIONMATRIX transmat = null;
            public MESHDATA meshdata = null;

            private List<string> Mojidata = null;

            public FRAMEDATA sibframe = null;
            public FRAMEDATA childframe = null;

            public void Load()
            {
                // Expects CharSet on a Frame line whose token 1 is the name and token 3 the
                // nesting depth; the raw line is kept so it can be written back.
                framename = CG.CharSet[1];
                this.kaisou = int.Parse(CG.CharSet[3]);
                this.Mojidata = new List<string>();
                Mojidata.Add(CG.tempString);
                GetNextLineCharSet(" ");
                if (CG.CharSet[0] != "FrameTransformMatrix")
                {
                    System.Windows.Forms.MessageBox.Show("FrameTransformationMatrixがありません。異常です:" + this.framename);
                }
                this.transmat = new TRANSFORMATIONMATRIX();
                this.transmat.Load();
                GetNextLineCharSet(" ");
                // A Mesh is loaded into the static MeshData, not this frame's meshdata field;
                // since MESHDATA.Load moves past its own closing line, a child Frame can still
                // follow.
                if (CG.CharSet[0] == "Mesh")
                {
                    this.mesh = true;
                    MeshData = new MESHDATA();
                    MeshData.Load();

                }
                if (CG.CharSet[0] == "Frame")
                {
                    this.childframe = new FRAMEDATA();
                    this.childframe.Load();
                }

                // The closing line must read "}" followed by this frame's depth and a third token;
                // "f" there ends the recursion without looking for a sibling, while anything else
                // moves on one line so a following Frame is loaded as this frame's sibling.
                if (CG.CharSet[0] == "}" && int.Parse(CG.CharSet[1]) == this.kaisou)
                {
                    Mojidata.Add(CG.tempString);
                    if (CG.CharSet[2] == "f")
                    {
                        CG.IsAnim = false;
                        return;
                    }
                    else
                    {
                        GetNextLineCharSet(" ");
                    }
                }
                else System.Windows.Forms.MessageBox.Show("Frameの終了時の宣言が異常です:" + this.framename);

                if (CG.CharSet[0] == "Frame")
                {
                    this.sibframe = new FRAMEDATA();
                    this.sibframe.Load();
                }
            }

            public void WriteBoneFrame()
            {
                int framenumber = 0, skinweightsnum = 0;
                // If the name is not found, index 0 is used for both lookups, so an unmatched
                // frame takes the first frame's type.
                for (int i = 0; i < FrameName.Count; i++)
                {
                    if (this.framename == FrameName[i])
                    {
                        framenumber = i;
                        break;
                    }
                }
                for (int i = 0; i < SkinWeightsName.Count; i++)
                {
                    if (this.framename == SkinWeightsName[i])
                    {
                        skinweightsnum = i;
                        break;
                    }
                }
                // Mojidata[1] of the matrix is the raw line of matrix values; BONE also writes its
                // SkinWeights index, which is -1 when none matches, and its offset line. Other
                // types write no header.
                switch (FrameType[framenumber])
                {
                    case "ANIMATION":
                        Writer.WriteLine("ANIMATION {");
                        Writer.WriteLine(this.transmat.Mojidata[1]);
                        break;

                    case "BONE":
                        int bonenum = CG.GetSkinWeightsNumber(this.framename);
                        Writer.WriteLine("BONE { " + bonenum);
                        Writer.WriteLine(this.transmat.Mojidata[1]);
                        Writer.WriteLine(CG.SkinWeight_OffsetMat[skinweightsnum]);
                        break;
                }
                // The child is written before this frame's closing brace so it nests inside it,
                // while the sibling below is written after it at the same level.
                if (this.childframe != null)
                {
                    this.childframe.WriteBoneFrame();
                }
                if (CG.FrameType[framenumber] == "ANIMATION" || CG.FrameType[framenumber] == "BONE")
                {
                    Writer.WriteLine("}");
                }
                if (this.Bone) //boneにMeshが無い時用
                {
                    Writer.WriteLine(Mojidata[Mojidata.Count - 1]);
                }
                //ここに兄弟処理を入れる
                if (this.sibframe != null)
                {
                    this.sibframe.WriteBoneFrame();
                }
            }
        }

        public class TRANSFORMATIONMATRIX
        {
            public List<string> Mojidata = null;
            public void Load()
            {
                // Keeps three raw lines: the header, the values line and the closing "}", leaving
                // CharSet on the "}".
                Mojidata = new List<string>();
                Mojidata.Add(tempString);
                GetNextLineCharSet(" ");
                Mojidata.Add(tempString);
                GetNextLineCharSet(" ");
                if (CharSet[0] != "}")
                {
                    MessageBox.Show("TransformationMatrixで}がありません");
                }
                Mojidata.Add(tempString);
            }
        }

        public class MESHDATA
        {
            private bool isSkinned = false;
            public List<string> Mojidata = null;
            public int NumVert;

            public void Load()
            {
                // Expects CharSet on a Mesh line with the depth in token 3 and the vertex count as
                // the first token of the next line.
                int Kaisou = int.Parse(CharSet[3]);
                NumVert = int.Parse(NextCharSet[0]);
                Mojidata = new List<string>();
                bool only_mesh = true;
                int nSkimWeights = 0;
                // Stores each raw line until the "}" carrying this mesh's depth, which is stored
                // too and then passed. A SkinWeights block sets only_mesh to false, so neither its
                // lines nor the line it ends on are stored.
                while (true)
                {
                    if (only_mesh)
                    {
                        Mojidata.Add(tempString);
                    }

                    GetNextLineCharSet(" ");
                    only_mesh = true;
                    if (CharSet[0] == "}" && int.Parse(CharSet[1]) == Kaisou)
                    {
                        Mojidata.Add(tempString);
                        GetNextLineCharSet(" ");
                        break;
                    }
                    else if (CharSet[0] == "SkinWeights")
                    {
                        GetNextLineCharSet(" ");
                        //検出したSkinweightsが、次に検出したboneとリンクしていなくても、
                        //エラー吐かないようにするため数を合わせてる
                        if (int.Parse(NextCharSet[0]) == 0)
                        {
                            SkinWeight_OffsetMat.Add("");
                            numDisableSkinWeights++;
                            for (int j = 0; j < 3; j++)
                            {
                                GetNextLineCharSet(" ");
                            }
                            only_mesh = false;
                        }
                        else
                        {
                            SWeightsBefore[nSkimWeights] = new SkinWeightsBeforeCalc();
                            SWeightsBefore[nSkimWeights].Load(CharSet[0], nSkimWeights);
                            only_mesh = false;
                        }
                        nSkimWeights++;
                    }
                    this.isSkinned = true;
                }
            }

            public void WriteMeshData(bool isskinned)
            {
                #region
                // The header word comes from the argument and is written before the stored raw
                // lines, including the original Mesh line.
                if (isskinned)
                {
                    Writer.WriteLine("SkinnedMesh");
                }
                else
                {
                    Writer.WriteLine("Mesh");
                }
                #endregion

                #region
                for (int i = 0; i < this.Mojidata.Count; i++)
                {
                    // When IsSkinnedMesh is set, the skin weights go just before the last stored
                    // line, the mesh's closing "}", so they end up inside the mesh block.
                    if (i == this.Mojidata.Count - 1 && IsSkinnedMesh)
                    {
                        SW.WriteAfterCalc();
                    }
                    Writer.WriteLine(Mojidata[i]);
                }
                #endregion
            }
        }
        #endregion
    }
}
