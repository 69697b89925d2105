/*
 * Reads a text model file line by line through one shared static reader. A three-line window
 * (BeforeCharSet, CharSet, NextCharSet) holds each line split into tokens. FRAMEDATA,
 * TRANSFORMATIONMATRIX, MESHDATA and SkinWeightsBeforeCalc each parse their own section and then
 * leave CharSet on the line after it, so they can be chained and nested recursively. Raw lines are
 * kept in Mojidata lists and written back out through a shift_jis writer, with bone frames and
 * computed skin weights added. All state is static, so only one file can be processed at a time.
 * One of the Open methods must run before any read, and CloseFile clears the window again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Windows.Forms;

namespace Jalvirix
{
    public class EG
    {
        public static KeyData[] Key;

        /// <summary>
        /// Shared by every parsing method; each read moves the whole window forward.
        /// </summary>
        public static StreamReader Reader = null;

        public static StreamWriter Writer = null;

        /// <summary>
        /// Raw text of the current line (CharSet); nextTempString is the raw text of the look-ahead
        /// line.
        /// </summary>
        public static string tempString = "";
        public static string nextTempString = "";

        /// <summary>
        /// Tokens of the look-ahead line; CharSet is the current line and BeforeCharSet the
        /// previous one.
        /// </summary>
        public static string[] NextCharSet = null;

        public static string[] CharSet = null;

        public static string[] BeforeCharSet = null;

        /// <summary>
        /// Given 50 empty slots by OpenFile and set to null by CloseFile and OpenFileForLoadModel.
        /// </summary>
        public static string[] TagType = null;

        /// <summary>
        /// Counts SkinWeights sections whose vertex count is zero; each one also adds an empty
        /// entry to SkinWeight_OffsetMat.
        /// </summary>
        public static int numDisableSkinWeights = 0;

        public static bool IsAnim = false;
        public static bool IsSkinnedMesh = false;

        /// <summary>
        /// FrameName and FrameType are read as parallel lists in WriteBoneFrame, so an index in one
        /// must describe the same frame in the other.
        /// </summary>
        public static List<string> AnimationName = null; 
        public static int[] AnimationNumber = null;
        public static List<string> FrameName = null;
        public static int[] FrameNumber = null;
        public static List<string> FrameType = null;

        public static List<string> SkinWeightsName = null;
        /// <summary>
        /// One raw offset-matrix line per SkinWeights section, in file order, with an empty string
        /// for zero-weight sections. It must be non-null before MESHDATA.Load runs.
        /// </summary>
        public static List<string> SkinWeight_OffsetMat = null;

        public static string MeshFrameName = "";

        //貯蔵庫
        public static MESHDATA MeshData = null;

        /// <summary>
        /// Set by FRAMEDATA.Load whenever it meets a Mesh section, so a later mesh replaces an
        /// earlier one.
        /// </summary>
        public static int numMesh = 0;

        /// <summary>
        /// Filled by MESHDATA.Load in SkinWeights order. It must be allocated large enough before
        /// loading, and zero-weight sections leave their slot null.
        /// </summary>
        public static SkinWeightsBeforeCalc[] SWeightsBefore = null;

        /// <summary>
        /// Per-vertex results that WriteAfterCalc prints inside the mesh output.
        /// </summary>
        public static SkinWeightsAfterCalc SW = null;

        #region バイナリ読み込み　
        // ファイルオープン。
        public static void OpenFile(string readpath, string writepath)
        {
            // The folder is created under the application's startup path only when it is missing.
            if (!Directory.Exists(Application.StartupPath + "/tyuukan"))
            {
                Directory.CreateDirectory(Application.StartupPath + "/tyuukan");
            }
            FileInfo fi = new FileInfo(readpath);
            Reader = fi.OpenText();
            // Always overwrites the output (append is false), adding the .tco extension to
            // writepath.
            Writer = new StreamWriter(writepath + ".tco", false, Encoding.GetEncoding("shift_jis"));
            TagType = new string[50];
        }
        #endregion

        #region アニメーションモデルファイル読み込み系
        //アニメーションモデル用のファイルを開く
        public static void OpenFileForAnimation(string readpath, string writepath)
        {
            // Unlike OpenFile, this creates no folder and leaves TagType alone, and the output
            // gets the .tcm extension.
            FileInfo fi = new FileInfo(readpath);
            Reader = fi.OpenText();
            Writer = new StreamWriter(writepath + ".tcm" , false, Encoding.GetEncoding("shift_jis"));
        }

        //大容量アニメーションモデル用のファイル読み込み
        public static void OpenFileForLoadModel(string path)
        {
            // Opens only a reader and leaves Writer as it was. The window is cleared so that the
            // first GetNextLineCharSet call starts from the top of the file.
            FileInfo fi = new FileInfo(path);
            Reader = fi.OpenText();
            tempString = null;
            nextTempString = null;
            NextCharSet = null;
            CharSet = null;
            BeforeCharSet = null;
            TagType = null;
        }

        #endregion

        #region //スキンウェイト計算用
        public static Matrix GetTransformMatrix()
        {
            // Needs the next line to hold at least 16 tokens in row order M11 to M44. Fewer tokens
            // throw, and each token is parsed with float.Parse under the current culture.
            EG.GetNextLineCharSet(" ");
            Matrix mat;
            mat.M11 = float.Parse(EG.CharSet[0]);
            mat.M12 = float.Parse(EG.CharSet[1]);
            mat.M13 = float.Parse(EG.CharSet[2]);
            mat.M14 = float.Parse(EG.CharSet[3]);

            mat.M21 = float.Parse(EG.CharSet[4]);
            mat.M22 = float.Parse(EG.CharSet[5]);
            mat.M23 = float.Parse(EG.CharSet[6]);
            mat.M24 = float.Parse(EG.CharSet[7]);

            mat.M31 = float.Parse(EG.CharSet[8]);
            mat.M32 = float.Parse(EG.CharSet[9]);
            mat.M33 = float.Parse(EG.CharSet[10]);
            mat.M34 = float.Parse(EG.CharSet[11]);

            mat.M41 = float.Parse(EG.CharSet[12]);
            mat.M42 = float.Parse(EG.CharSet[13]);
            mat.M43 = float.Parse(EG.CharSet[14]);
            mat.M44 = float.Parse(EG.CharSet[15]);

            return mat;
        }
        #endregion

        #region Frame処理系


        //アニメーション設定所
        public static void SetAnimNumber()
        {
            // Both arrays take the length of SWeightsBefore, so that array must already be
            // allocated.
            AnimationNumber = new int[EG.SWeightsBefore.Length];
            FrameNumber = new int[EG.SWeightsBefore.Length];
        }

        #endregion


        #region 便利メソッド
        //スキンウェイトを記録した配列からスキンウェイト名を検索し、
        //名前がマッチした場合インデックス番号を、マッチしなければ-1が返ってくる
        public static int GetSkinWeightsNumber(string name)
        {
            // A linear scan that skips null slots (zero-weight sections) and returns the first
            // index whose Name matches.
            for (int i = 0; i < SWeightsBefore.Length; i++)
            {
                if (SWeightsBefore[i] != null)
                {
                    if (SWeightsBefore[i].Name == name)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        //名前を読み込まずに、上限のカッコまで読み飛ばす。
        public static void RemoveTag()
        {
            // Counts nesting starting from the current line and stops after reading past the line
            // that brings the count back to zero. For "Name {", "a", "}" the count goes 1, 1, 0,
            // and CharSet ends on the line after "}". If the current line opens nothing, only one
            // line is skipped.
            Int16 tag=0;
            while(true)
            {
                //要素数１の時
                if (CharSet.Length == 1)
                {
                    //文字列が"}"と一致する時
                    if (CharSet[0] == "}")
                    {
                        tag--;
                    }
                }
                //要素数２の時
                else if (CharSet.Length == 2)
                {
                    //文字列が"{"と一致する時
                    if (CharSet[1] == "{")
                    {
                        tag++;
                    }
                }
                GetNextLineCharSet(" ");
                if (tag == 0)
                {
                    break;
                }
            }
        }
        //ファイルを終了する
        public static void CloseFile()
        {
            // The writer is closed but keeps its reference, so Writer stays non-null after this
            // call.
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

        //タグを探す
        public static void SearchTag(string tagname)
        {
            // Always moves at least one line. If the tag never appears, CharSet becomes null at
            // the end of the file and CharSet[0] throws.
            do
            {
                EG.GetNextLineCharSet(" ");
            } while (CharSet[0] != tagname);
        }
        //区切りをかならずつける
        //次の行を読み、区切ったもの区切る前のものを作る
        //次の行がNULLの場合 次次の行を読み込む--------------------------------
        public static void GetNextLineCharSet(string bunkatumoji)
        {
            // Shifts the window by one line, then Bunkatu reads a new look-ahead line. Right after
            // opening, the first shift brings in null, so a second shift runs. One call therefore
            // leaves CharSet on line one and NextCharSet on line two.
            EG.BeforeCharSet = EG.CharSet;
            EG.CharSet = EG.NextCharSet;
            EG.tempString = EG.nextTempString;
            Bunkatu(bunkatumoji);
            // CharSet is null only at the start of the file or after the end of the file.
            if (EG.CharSet != null)
                return;
            EG.CharSet = EG.NextCharSet;
            EG.tempString = EG.nextTempString;
            Bunkatu(bunkatumoji);
        }

        private static void Bunkatu(string bunkatumoji)
        {
            // At the end of the file, NextCharSet becomes null and the window drains on the
            // following shifts.
            EG.nextTempString = EG.Reader.ReadLine();
            if (EG.nextTempString == null)
            {
                EG.NextCharSet = null;
                return;

            }
            // Skips at most two consecutive lines that are empty or a single space. A third such
            // line is tokenized as it stands.
            if (EG.nextTempString == "" || EG.nextTempString == " ")
            {
                EG.nextTempString = EG.Reader.ReadLine();
                if (EG.nextTempString == "" || EG.nextTempString == " ")
                {
                    EG.nextTempString = EG.Reader.ReadLine();
                    if (EG.nextTempString == null)
                    {
                        EG.NextCharSet = null;
                        return;
                    }
                }
                if (EG.nextTempString == null)
                {
                    EG.NextCharSet = null;
                    return;
                }
            }

            // The separator is first replaced by "@" and the line is then split on '@', so a
            // literal "@" in the text also splits tokens.
            EG.NextCharSet = EG.nextTempString.Replace(bunkatumoji, "@").Split('@');

            //最初の文字が“@”だったり、" "だったりしたら とばす
            while (EG.NextCharSet[0] == "@" || EG.NextCharSet[0] == "" || EG.NextCharSet[0] == " ")
            {
                // A line that is only an empty token is left as a single empty string.
                if (EG.NextCharSet.GetLength(0) == 1)
                {
                    return;
                }

                List<string> temparray = new List<string>();

                for (int i = 0; i < EG.NextCharSet.GetLength(0) - 1; i++)
                {
                    if (EG.NextCharSet[i + 1] != " ") 
                    {
                        temparray.Add(EG.NextCharSet[i + 1]);
                    }
                }
                EG.NextCharSet = new string[temparray.Count];
                for (int i = 0; i < temparray.Count; i++)
                {
                    EG.NextCharSet[i] = temparray[i];
                }
            }
        }
        #endregion

        public class MESHDATA
        {
            public List<string> Mojidata;
            public int NumVert;
            public bool isSkinned;

            /// <summary>
            /// 読み込み終了地点　Read{}
            /// 　台帳のカッコ条件
            /// 　台帳count２
            /// 　retu１
            /// 　hou 0
            ///
            /// 空白＋MeshData書いてください　基本データ読み出し済み
            /// </summary>
            public void Load()
            {             
                // Expects CharSet to be the Mesh header with the frame number in its fourth token,
                // and the next line to start with the vertex count.
                int bangou = int.Parse(CharSet[3]);//フレーム番号を取る
                NumVert = int.Parse(NextCharSet[0]);//頂点数を読み込む
                Mojidata = new List<string>();

                bool read = true;
                int skinweightsnum = 0;//スキンウェイトの数を数えるための数字
                while (true)
                {
                    // Copies the raw text of each line into Mojidata, except after a SkinWeights
                    // section.
                    if (read)
                    {
                        Mojidata.Add(tempString);//台帳count６１
                    }
                    EG.GetNextLineCharSet(" ");
                    read = true;
                    //台帳　カッコ条件
                    //台帳count３
                    //retu１
                    //hou-N
                    if (EG.CharSet[0] == "}")
                    {
                        // Only a closing line whose second token equals this mesh's frame number
                        // ends the section. That line is stored, and the reader moves one line
                        // past it.
                        if (int.Parse(EG.CharSet[1]) == bangou)//フレーム番号を比較して、ここで終わりか決める
                        {
                            Mojidata.Add(tempString);//台帳count６４
                            EG.GetNextLineCharSet(" ");//台帳　空白条件　台帳count０　hou+１
                            break;
                        }
                    }
                    else if (EG.CharSet[0] == "SkinWeights")
                    {
                        EG.GetNextLineCharSet(" ");
                        // The vertex count is on the line after the name line. A zero count stores
                        // an empty offset matrix and skips the three remaining lines.
                        if (int.Parse(EG.NextCharSet[0]) == 0)
                        {
                            EG.SkinWeight_OffsetMat.Add("");
                            EG.numDisableSkinWeights++;
                            for (int i = 0; i < 3; i++)
                            {
                                EG.GetNextLineCharSet(" ");
                            }
                            // The section header and the line left current afterwards are never
                            // copied, so SkinWeights blocks are left out of Mojidata.
                            read = false;
                        }
                        else
                        {
                            EG.SWeightsBefore[skinweightsnum] = new SkinWeightsBeforeCalc();
                            EG.SWeightsBefore[skinweightsnum].Load(EG.CharSet[0], skinweightsnum);
                            read = false;
                        }
                        skinweightsnum++;
                    }
                    // Runs on each pass that does not end the section, so the flag stays false
                    // only if the closing line comes first.
                    this.isSkinned = true;
                }
            }

            public void WriteMeshData(bool isskinned)
            {
                if (isskinned)
                {
                    EG.Writer.WriteLine("SkinnedMesh");
                }
                else
                {
                    EG.Writer.WriteLine("Mesh");
                }
                for (int i = 0; i < Mojidata.Count; i++)
                {
                    // The weight block goes just before the last stored line. Whether it is
                    // written depends on the static IsSkinnedMesh, not on isskinned.
                    if (i == Mojidata.Count - 1 && IsSkinnedMesh)
                    {
                        SW.WriteAfterCalc();
                    }
                    EG.Writer.WriteLine(Mojidata[i]);
                }
            }
        }

        public class KeyData
        {
            /// <summary>
            /// Rotation keys use four components; scale and translation keys use three.
            /// </summary>
            public Vector4[] RotateKey;
            public Vector3[] ScaleKey;
            public Vector3[] TransKey;
        }

        public class SkinWeightsBeforeCalc
        {
            public string Name;
            public int[] Vert;
            public float[] Weights;

            /// <summary>
            /// Expects, one per line, a count, that many vertex indices, that many weights, and
            /// then the offset matrix line. Only the first token of each line is read, and the
            /// offset matrix is kept as raw text.
            /// </summary>
            public void Load(string name, int skinweightsnum)
            {
                Name = name;
                EG.GetNextLineCharSet(" ");
                int vertnum = int.Parse(EG.CharSet[0]);
                Vert = new int[vertnum];
                Weights = new float[vertnum];

                for (int i = 0; i < vertnum;i++ )
                {
                    EG.GetNextLineCharSet(" ");
                    Vert[i] = int.Parse(EG.CharSet[0]);
                }
                for (int i = 0; i < vertnum; i++)
                {
                    EG.GetNextLineCharSet(" ");
                    Weights[i] = float.Parse(EG.CharSet[0]);
                }

                //オフセットマトリックスを作る
                EG.GetNextLineCharSet(" ");//台帳　カッコ条件　台帳count２　hou0
                EG.SkinWeight_OffsetMat.Add(EG.tempString);
                // Leaves CharSet on the line after the offset matrix, which MESHDATA.Load then
                // skips.
                EG.GetNextLineCharSet(" ");//台帳　空白条件　台帳count１　hou+１　
            }

        }
        public class SkinWeightsAfterCalc
        {
            public long[] Index;
            public float[,] Blend;
            public int[] Count;

            public SkinWeightsAfterCalc(int numvert)
            {
                Index = new long[numvert];
                Blend = new float[numvert, 3];
                Count = new int[numvert];

                for (int i = 0; i < numvert;i++ )
                {
                    Count[i] = 0;
                    Index[i] = 0;
                    Blend[i, 0] = 0;
                    Blend[i, 1] = 0;
                    Blend[i, 2] = 0;
                }
            }

            /// <summary>
            /// Always prints the static EG.SW rather than this instance. The layout is a header,
            /// then one hex index per vertex, then the three blend columns one after another. An
            /// index of 258 prints as "102".
            /// </summary>
            public void WriteAfterCalc()
            {
                EG.Writer.WriteLine("SkinWeight");
                EG.Writer.WriteLine("{");
                for (int j = 0; j < EG.SW.Index.Length; j++)
                {
                    EG.Writer.WriteLine(Convert.ToString(EG.SW.Index[j], 16));
                }
                for (int j = 0; j < EG.SW.Index.Length; j++)
                {
                    EG.Writer.WriteLine(EG.SW.Blend[j, 0]);
                }
                for (int j = 0; j < EG.SW.Index.Length; j++)
                {
                    EG.Writer.WriteLine(EG.SW.Blend[j, 1]);
                }
                for (int j = 0; j < EG.SW.Index.Length; j++)
                {
                    EG.Writer.WriteLine(EG.SW.Blend[j, 2]);
                }
                EG.Writer.WriteLine("}");
            }
        }


        public class TRANSFORMATIONMATRIX
        {
            //セットの管理用
            public List<string> Mojidata;

            /// <summary>
            /// 読み込み終了地点　}
            /// 
            /// 台帳　カッコ条件　台帳count : 2で }　
            /// 台帳　空白条件　台帳count :0 次の文字列｛
            /// 
            /// 空白　次の文字列分解済み　Frameを読み込む
            /// </summary>
            public void Load()
            {
                // Expects CharSet to be the FrameTransformMatrix header. The second stored line,
                // the matrix, is what WriteBoneFrame prints.
                Mojidata = new List<string>();
                Mojidata.Add(tempString);
                EG.GetNextLineCharSet(" ");
                Mojidata.Add(tempString);
                EG.GetNextLineCharSet(" ");//台帳　空白条件　台帳count０　hou+１
                if (EG.CharSet[0] != "}")
                {
                    // Reports a missing closing brace but still stores that line and carries on.
                    MessageBox.Show("TransformationMatrixで}がありません");
                }
                Mojidata.Add(tempString);//台帳　空白条件　台帳count０　hou+１
            }

        }
        public class FRAMEDATA
        {
            public bool mesh = false;
            public bool Bone = false;
            /// <summary>
            /// Nesting number read from the Frame header. It is compared with the second token of
            /// the closing line to find this frame's end.
            /// </summary>
            public int kaisou;
            public string framename = "";
            public TRANSFORMATIONMATRIX transmat;
            public MESHDATA meshdata;

            public FRAMEDATA sibframe;
            public FRAMEDATA childframe;
            /// <summary>
            /// 読み込み終了条件　Read{}文
            /// 　台帳がカッコ条件
            /// 　台帳count : 2
            /// 　retu : 0
            /// 　hou : 0
            /// 
            /// 次の行には何も書かない見つかったら保存
            /// </summary>
            private List<string> Mojidata;

            public void Load()
            {
                // Expects CharSet to be a Frame header with the name in the second token and the
                // level in the fourth.
                this.framename = CharSet[1];
                kaisou = int.Parse(CharSet[3]);
                Mojidata = new List<string>();
                Mojidata.Add(tempString);
                GetNextLineCharSet(" ");

                if (CharSet[0] != "FrameTransformMatrix")
                {
                    MessageBox.Show("FrameTransformationMatrixがありません。異常です:" + framename);
                }
                transmat = new TRANSFORMATIONMATRIX();
                // Runs even after the missing-matrix message, so parsing continues either way.
                transmat.Load();

                GetNextLineCharSet(" ");

                //メッシュを見つけたとき
                if (CharSet[0] == "Mesh")
                {
                    this.mesh = true;
                    MeshData = new MESHDATA();
                    // The result goes to the static MeshData, not this frame's meshdata field.
                    MeshData.Load();
                }
                //子フレームを見つけたとき
                if (CharSet[0] == "Frame")
                {
                    childframe = new FRAMEDATA();
                    // The child loads its own siblings too, so on return CharSet should be this
                    // frame's closing line.
                    childframe.Load();
                }

                if (CharSet[0] == "}" && int.Parse(CharSet[1]) == this.kaisou)
                {
                    Mojidata.Add(EG.tempString);
                    // A third token of "f" ends loading here without reading further, so no
                    // sibling is read. The closing line must have at least three tokens.
                    if (CharSet[2] == "f")
                    {
                        IsAnim = false;
                        return;
                    }

                    GetNextLineCharSet(" ");
                }
                else
                {
                    MessageBox.Show("Frameの終了時の宣言が異常です:"+framename);
                }

                //兄弟フレームを見つける
                if(CharSet[0] == "Frame")
                {
                    sibframe = new FRAMEDATA();
                    // Siblings are loaded recursively, so a long sibling chain deepens the call
                    // stack.
                    sibframe.Load();
                }
            }

            public void WriteBoneFrame()
            {
                int framenamenum = 0;
                int skinnamenum = 0;
                // A name that is not found leaves index 0, so the first entry's type and offset
                // matrix are used.
                for(int i = 0;i < FrameName.Count;i++)
                {
                    if (framename == FrameName[i])
                    {
                        framenamenum = i;
                        break;
                    }
                }
                for (int i = 0; i < SkinWeightsName.Count; i++)
                {
                    if (framename == SkinWeightsName[i])
                    {
                        skinnamenum = i;
                        break;
                    }
                }
                switch(FrameType[framenamenum])
                {
                    case "ANIMATION":
                        EG.Writer.WriteLine("ANIMATION {");
                        EG.Writer.WriteLine(transmat.Mojidata[1]);
                        break;
                    case "BONE":
                        int weightnum = GetSkinWeightsNumber(framename);
                        // The number is the frame's slot in SWeightsBefore, or -1 when no
                        // SkinWeights section has this name. The offset matrix is picked by its
                        // position in SkinWeightsName, so that list must line up with
                        // SkinWeight_OffsetMat.
                        EG.Writer.WriteLine("BONE { " + weightnum.ToString());
                        EG.Writer.WriteLine(transmat.Mojidata[1]);
                        EG.Writer.WriteLine(SkinWeight_OffsetMat[skinnamenum]);
                        break;

                }

                if (childframe != null)
                {
                    // Children are written before the closing brace, so they nest inside this
                    // frame's block; siblings come after it.
                    childframe.WriteBoneFrame();
                }

                if (FrameType[framenamenum] == "ANIMATION" || FrameType[framenamenum] == "BONE")
                    EG.Writer.WriteLine("}");
                if (Bone)
                {
                    EG.Writer.WriteLine(Mojidata[Mojidata.Count - 1]);
                }

                if (sibframe != null)
                {
                    sibframe.WriteBoneFrame();
                }
            }
        }
    }

}
