/*
 * Turns an X file into the program's converted form through a chain of numbered temporary files in
 * a scratch folder. A first pass writes each source line through CG.Writer, appending a nesting
 * depth to lines that open a block and a depth plus a marker letter to each closing brace; Henkan
 * then runs once per separator, handing CG.OpenFile the pair tempN.tct and tempN+1.tct.
 * ConvertRokdeboneXFile also cuts one frame's block, types the frames, packs skin weights per
 * vertex and rebuilds animation data. Both pass the last temp number to
 * CG.LastDirectoryMakeFromXFile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;


using PELRILIO;

using Jalvirix;



namespace Jalvirix
{
    public class ModelConvert
    {
        //////////=====メタセコイアから出力したXファイルをTCXファイルへ変換
        public static bool ConvertMetasequoiaXFile(string xfilepath, string temppath, string texpath, string convertfilepath)
        {
            // Relative to the executable's folder; an existing folder is deleted with all its
            // contents and recreated, so files from an earlier conversion never mix into this one.
            string filepath = Application.StartupPath + "/" + temppath + "/";

            //一時的な置き場作り
            if (System.IO.Directory.Exists(filepath) == false)
            {
                System.IO.Directory.CreateDirectory(filepath);
            }
            else
            {
                System.IO.Directory.Delete(filepath,true);
                System.IO.Directory.CreateDirectory(filepath);
            }

            CG.OpenFile(xfilepath, filepath + "temp1.tct");
            CG.SearchTag("Mesh");

            // A literal Mesh line is written before the loop writes any source lines.
            CG.Writer.WriteLine("Mesh");
            // Block depth: -1 outside any block, incremented for each opening line and decremented
            // for each lone closing brace; it indexes CG.TagType to remember which tag opened each
            // level.
            int TagTypeNo = -1;
            // These are static members of CG and keep values from an earlier conversion, so they
            // are reset before every run.
            CG.IsSkinnedMesh = false;
            CG.IsAnim = false;
            CG.numMesh = 0;
            CG.FrameName = new List<string>();
            CG.SkinWeightsName = new List<string>();
            CG.SkinWeight_OffsetMat = new List<string>();

            while (CG.tempString != null)
            {
                //このままだと"Mesh"を認識できなかったのでMesh a {という形にした
                if (CG.CharSet[0] == "Mesh")
                {
                    // CG.CharSet was taken before this replacement, so the switch below still
                    // counts the original tokens.
                    CG.tempString = "Mesh a {";
                }

                //すじ状の n がついてるので消します
                if (CG.CharSet[0] == "MeshMaterialList")
                {
                    CG.RemoveTag();
                }


                // Lines of two or three tokens ending in { push a level, a lone } pops one, and
                // lines of other token counts are written unchanged. Example: at depth -1, "Frame
                // body {" stores TagType[0] = "Frame" and becomes "Frame body { 0"; its closing
                // brace becomes "} 0 s" when CG.NextCharSet starts with Frame, "} 0 e" when it
                // starts with }, "} 0 f" when CG.NextCharSet is null and "} 0 n" otherwise.
                switch (CG.CharSet.Length)
                {
                    case 1:
                        if (CG.CharSet[0] == "}")
                        {
                            if (CG.NextCharSet == null)
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " f";
                            }
                            else if (CG.NextCharSet[0] == CG.TagType[TagTypeNo])
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " s";
                            }
                            else if (CG.NextCharSet[0] == "}")
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " e";
                            }
                            else 
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " n";
                            }

                            TagTypeNo--;
                        }

                        break;
                    case 2:
                        if (CG.CharSet[1] == "{")
                        {
                            TagTypeNo++;
                            CG.TagType[TagTypeNo] = CG.CharSet[0];
                            
                           CG.tempString = CG.tempString + " " + TagTypeNo ;
                        }

                        break;
                    case 3:
                        if (CG.CharSet[2] == "{")
                        {
                            TagTypeNo++;
                            CG.TagType[TagTypeNo] = CG.CharSet[0];
                            
                            CG.tempString = CG.tempString + " " + TagTypeNo ;
                        }

                        break;
                }

                CG.Writer.WriteLine(CG.tempString);
                CG.GetNextLineCharSet(" ");

            }
            CG.Writer.WriteLine("END");
            CG.SWeightsBefore = new CG.SkinWeightsBeforeCalc[CG.SkinWeightsName.Count];


            //temp1番の情報は分析に有用
            CG.CloseFile();

            // Henkan(path, n, sep) names tempn.tct and temp(n+1).tct, so these calls run 1 to 2 on
            // spaces, 2 to 3 on semicolons, 3 to 4 on commas and 4 to 5 on double quotes; the 5
            // passed below is the last file in that chain.
            Henkan(filepath + "temp", 1, " ");//名前と括弧を分離
            Henkan(filepath + "temp", 2, ";");//セミコロンを分離
            Henkan(filepath + "temp", 3, ",");//カンマ
            Henkan(filepath + "temp", 4, "\"");//相対パス対策

            CG.CloseFile();


            //どういうデータなのか判別し、違うファイルに分けて記入
            CG.LastDirectoryMakeFromXFile(convertfilepath, filepath, texpath, 5);

            return true;


        }

        //////////=====RDBで出力したXファイルをTCXファイルへ変換
        public static bool ConvertRokdeboneXFile(string xfilepath, string temppath, string texpath, string convertfilepath)
        {
            // Same scratch-folder reset as in ConvertMetasequoiaXFile.
            string filepath = Application.StartupPath + "/" + temppath + "/";

            //一時的な置き場作り
            if (System.IO.Directory.Exists(filepath) == false)
            {
                System.IO.Directory.CreateDirectory(filepath);
            }
            else
            {
                System.IO.Directory.Delete(filepath, true);
                System.IO.Directory.CreateDirectory(filepath);
            }


            CG.OpenFile(xfilepath, filepath + "temp1.tct");
            CG.SearchTag("Frame");

            // mframe receives the name of the frame that was current when a second Mesh appeared,
            // and that frame's block is cut out in the second pass; lastframe tracks the most
            // recent Frame name.
            int TagTypeNo = -1;
            string mframe="";
            string lastframe = "";
            
            
            //VertexDuplicationIndicesに辿りつかなくてもSkinWeigthsのループをしていたので見栄えが悪い
            //RDBのせいかは不明だが、最後のフレームとSkinWeigthsが同時に読み込まれているようだ
            //メッシュが読み込まれたら以降のSkinWeightsのセットを無視する

            CG.IsSkinnedMesh = false;
            CG.IsAnim = false;
            CG.numMesh = 0;
            


            CG.FrameName = new List<string>();
            CG.SkinWeightsName = new List<string>();
            CG.SkinWeight_OffsetMat = new List<string>();



            // Set once a second Mesh is seen; from then on SkinWeights names are no longer
            // collected, so only bone names before it count.
            bool IsAfterFirstMesh = false;//Mesh分はデータをちょん切ります
            int i;
            



            
            while (CG.tempString != null)
            {



                if (CG.CharSet[0] == "Mesh")
                {
                    // The first Mesh leaves mframe empty; the second records the last Frame seen,
                    // and a third or later also shows a warning while conversion continues.
                    if (CG.numMesh != 0)
                    {
                        IsAfterFirstMesh = true;
                        mframe = lastframe;
                    }


                    if (CG.numMesh >= 2)
                    {
                        MessageBox.Show("このデータに含まれるMeshの数が多すぎます。プログラムを書き換えるか、元データのチェックをしてください");

                    }



                    // Needs at least one Frame line before the first Mesh, since with an empty
                    // FrameName the index is -1 and the List indexer throws. Each Mesh overwrites
                    // it, so after the loop it holds the frame last seen before the final Mesh.
                    CG.MeshFrameName = CG.FrameName[CG.FrameName.Count-1];
                    CG.numMesh++;
                }

                if (CG.CharSet[0] == "RDB2ExtInfo1")
                {
                    // No continue follows, so the line fetched here still passes through the
                    // checks below in this same iteration.
                    CG.SearchTag("}");
                    CG.GetNextLineCharSet(" ");
                }

                if (CG.CharSet[0] == "XSkinMeshHeader")
                {
                    CG.SearchTag("}");
                    CG.GetNextLineCharSet(" ");
                }

                //すじ状の n がついてるので消します
                if (CG.CharSet[0] == "MeshMaterialList")
                {
                    CG.RemoveTag();
                }

                if (CG.CharSet[0] == "VertexDuplicationIndices")
                {
                    CG.SearchTag("}");
                    CG.GetNextLineCharSet(" ");
                    // Unlike the two tags above, continue restarts the loop on the fetched line,
                    // so the VertexDuplicationIndices line itself is not written.
                    continue;
                }
                if (CG.CharSet[0] == "AnimationSet")
                {
                    CG.IsAnim = true;
                    CG.AnimationName = new List<string>();
                }



                if (CG.CharSet[0] == "SkinWeights" && (IsAfterFirstMesh == false))
                {

                    //ネーム をとる
                    char[] charArray;

                    // Takes the first token of CG.NextCharSet, trims trailing spaces, NUL
                    // characters, double quotes and semicolons, and drops the first character. For
                    // the 9-character token "Bone01"; the scan stops after two characters, x is 2,
                    // and indices 1 to 6 give Bone01. A token made only of trimmed characters
                    // drives the index below zero and throws.
                    charArray = CG.NextCharSet[0].ToCharArray();


                    string name = "";
                    int x = 0;
                    while (true)
                    {
                        if (charArray[charArray.Length - x - 1] != ' ')
                            if (charArray[charArray.Length - x - 1] != 0)
                                if (charArray[charArray.Length - x - 1] != '"')
                                    if (charArray[charArray.Length - x - 1] != ';')
                                    {
                                        break;
                                    }
                        x++;
                    }
                    for (int i2 = 1; i2 < charArray.Length - x; i2++)
                    {
                        name = name + charArray[i2];

                    }

                    CG.SkinWeightsName.Add(name);
                    // Any collected SkinWeights entry marks the mesh as skinned.
                    CG.IsSkinnedMesh = true;
                }



                if (CG.CharSet[0] == "Frame")
                {
                    // FrameName keeps frames in file order, duplicates included; the typing loop
                    // below walks it in that order.
                    CG.FrameName.Add(CG.CharSet[1]);
                    lastframe = CG.CharSet[1];
                }

                // After an AnimationSet line, every line whose first token is { adds its second
                // token to AnimationName.
                if (CG.IsAnim == true && CG.CharSet[0] == "{")
                {
                    CG.AnimationName.Add(CG.CharSet[1]);
                }





                // Same depth marking as in ConvertMetasequoiaXFile; the appended numbers are what
                // the block-cutting pass below counts on.
                switch (CG.CharSet.Length)
                {
                    case 1:
                        if (CG.CharSet[0] == "}")
                        {
                            if (CG.NextCharSet == null)
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " f";
                            }
                            else if (CG.NextCharSet[0] == CG.TagType[TagTypeNo])
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " s";
                            }
                            else if (CG.NextCharSet[0] == "}")
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " e";
                            }
                            else
                            {
                                CG.tempString = CG.tempString + " " + TagTypeNo + " n";
                            }

                            TagTypeNo--;
                        }

                        break;
                    case 2:
                        if (CG.CharSet[1] == "{")
                        {
                            TagTypeNo++;
                            CG.TagType[TagTypeNo] = CG.CharSet[0];

                            CG.tempString = CG.tempString + " " + TagTypeNo;
                        }

                        break;
                    case 3:
                        if (CG.CharSet[2] == "{")
                        {
                            TagTypeNo++;
                            CG.TagType[TagTypeNo] = CG.CharSet[0];

                            CG.tempString = CG.tempString + " " + TagTypeNo;
                        }

                        break;
                }

                CG.Writer.WriteLine(CG.tempString);
                CG.GetNextLineCharSet(" ");

            }
            CG.SWeightsBefore = new CG.SkinWeightsBeforeCalc[CG.SkinWeightsName.Count];


            CG.CloseFile();


            // Second pass: every line reached is written through CG.Writer except the block of the
            // Frame named mframe.
            CG.OpenFile(filepath + "temp1.tct", filepath + "temp2.tct");
            CG.GetNextLineCharSet(" ");

            while (CG.tempString != null)
            {
                if (CG.CharSet[0] == "Frame" && CG.CharSet[1] == mframe)
                {
                    //Meshデータのみorくっつけてずっと中略

                    int semi = 1;
                    CG.GetNextLineCharSet(" ");

                    // semi counts open levels inside the skipped Frame. Because the first pass
                    // appended depths, a closing line like "} 2 e" has three tokens with } first,
                    // "Mesh { 3" has three with { second, and "Frame name { 2" has four with {
                    // third. The loop stops after the Frame's own closing brace, so the header and
                    // everything up to that brace are not written, and the next line is written
                    // below.
                    while (semi != 0)
                    {
                        switch (CG.CharSet.Length)
                        {
                            case 3:
                                if (CG.CharSet[0] == "}") semi--;
                                if (CG.CharSet[1] == "{") semi++;

                                break;
                            case 4:
                                if (CG.CharSet[2] == "{")
                                {
                                    semi++;
                                    
                                }
                                break;
                        }
                        CG.GetNextLineCharSet(" ");
                    }
                }


                CG.Writer.WriteLine(CG.tempString);
                CG.GetNextLineCharSet(" ");
            }

            CG.CloseFile();


            ////////////////

            Henkan(filepath + "temp", 2, " ");//名前と括弧を分離
            // With the calls around it the chain runs 2 to 3 on spaces, 3 to 4 on semicolons, 4 to
            // 5 on commas and 5 to 6 on double quotes, one step later than in
            // ConvertMetasequoiaXFile because temp2.tct holds the block-cut output.
            Henkan(filepath + "temp", 3, ";");//セミコロンを分離
            Henkan(filepath + "temp", 4, ",");//カンマ
            Henkan(filepath + "temp", 5, "\"");//相対パス対策

            //スキンウェイトで使ってるか判別+メッシュのフレームかどうか

            CG.FrameType = new List<string>();

            // Records whether the current frame has received a type yet inside the animation
            // branch.
            bool isuntyped = true;

            for (int i1 = 0; i1 < CG.FrameName.Count; i1++)
            {
                isuntyped = true;


                // The mesh frame is always MESH. With animation, a frame named in both
                // AnimationName and SkinWeightsName becomes BONE, one only in AnimationName
                // becomes ANIMATION, and any other becomes NOUSE; each matching pair adds an
                // entry, so a duplicated name can add more than one.
                if (CG.MeshFrameName == CG.FrameName[i1])
                {
                    CG.FrameType.Add("MESH");
                }


                else if (!CG.IsAnim)
                {
                    // Without animation no type is added for non-mesh frames, and on the first
                    // such frame a single skin weight set is dropped: the list becomes null and
                    // the mesh unskinned, which is why the check tests for null on later frames.
                    if (CG.SkinWeightsName != null && CG.SkinWeightsName.Count == 1)
                    {
                        CG.SkinWeightsName.Clear();
                        CG.SkinWeightsName = null;
                        CG.IsSkinnedMesh = false;
                    }
                }
                else
                {
                    for (int i2 = 0; i2 < CG.AnimationName.Count; i2++)
                    {
                        if (CG.FrameName[i1] == CG.AnimationName[i2])
                        {
                            for (int i3 = 0; i3 < CG.SkinWeightsName.Count; i3++)
                            {
                                if (CG.FrameName[i1] == CG.SkinWeightsName[i3])
                                {
                                    CG.FrameType.Add("BONE");
                                    isuntyped = false;
                                }
                            }
                            if (isuntyped == true)
                            {
                                CG.FrameType.Add("ANIMATION");
                                isuntyped = false;
                            }
                        }
                    }
                    if (isuntyped == true)
                    {
                        CG.FrameType.Add("NOUSE");
                    }

                }




            }





            ////////////////////////////スキンウェイトの処理
            
            CG.OpenFile(filepath + "temp6.tct", filepath + "temp7.tct");
            // Loaded only when the first line fetched after opening starts with Frame; otherwise
            // the empty FRAMEDATA is what WriteBoneFrame uses later.
            CG.FRAMEDATA myFrameData = new CG.FRAMEDATA();
            CG.GetNextLineCharSet(" ");

            List<string> animation = new List<string>();
            List<string> namename = new List<string>();

            if (CG.CharSet[0] == "Frame")
            {
                myFrameData = new CG.FRAMEDATA();
                myFrameData.Load();
                
            }

           //=================アニメーションデータ
            if (CG.CharSet[0] == "AnimationSet")
            {
                // Every line from AnimationSet until CG.CharSet becomes null is kept verbatim, to
                // be written into temp1.tcm below.
                animation.Add(CG.tempString);
                while (true)
                {
                    //ファイルを読み込んだ時に".."←こんなのが最後に入ってた
                    CG.GetNextLineCharSet(" ");
                    if (CG.CharSet == null)
                    {
                        break;
                    }

                    if (CG.CharSet[0] == "{")
                    {
                        namename.Add(CG.CharSet[1]);
                    }

                    animation.Add(CG.tempString);
                }

            }

            if (CG.IsAnim && CG.IsSkinnedMesh)
            {
                CG.SetAnimNumber();
            }
           



            //=================アニメーションデータここまで

            if (CG.IsSkinnedMesh == true)
            {
                // Packs up to four influences per vertex: CG.SW.Count gives the next free slot,
                // bone index ii goes into byte slot n of Index (ii, ii*256, ii*65536, ii*16777216)
                // and the weight into Blend[vertex, n]. Example: a vertex hit by bone 2 then bone
                // 5 gets Index 2 | 1280 = 1282 with weights in Blend slots 0 and 1. Bone indices
                // must stay below 256 for slots not to overlap.
                CG.SW = new CG.SkinWeightsAfterCalc(CG.MeshData.NumVert);

                for (int ii = 0; ii < CG.SWeightsBefore.Length; ii++)
                {

                    if (CG.SWeightsBefore[ii] == null)
                    {
                        // A missing entry at position 0 is skipped silently; other missing entries
                        // show a message.
                        if (ii == 0)
                        {
                            continue;
                        }
                        else
                        {
                            MessageBox.Show("無効なSkinWeightsの位置に問題があります。コードの修正を行ってください");
                        }
                    }
                    for (int weightnum = 0; weightnum < CG.SWeightsBefore[ii].Vert.Length; weightnum++)
                    {
                        int vertnum = CG.SWeightsBefore[ii].Vert[weightnum];



                        switch (CG.SW.Count[vertnum])
                        {
                            case 0:
                                {
                                    CG.SW.Index[vertnum] = CG.SW.Index[vertnum] | ii;

                                    CG.SW.Blend[vertnum, 0] = CG.SWeightsBefore[ii].Weights[weightnum];
                                    break;
                                }
                            case 1:
                                {
                                    CG.SW.Index[vertnum] = CG.SW.Index[vertnum] | (ii * 256);

                                    CG.SW.Blend[vertnum, 1] = CG.SWeightsBefore[ii].Weights[weightnum];
                                    break;
                                }
                            case 2:
                                {
                                    CG.SW.Index[vertnum] = CG.SW.Index[vertnum] | (ii * 256 * 256);

                                    CG.SW.Blend[vertnum, 2] = CG.SWeightsBefore[ii].Weights[weightnum];
                                    break;
                                }
                            case 3:
                                {
                                    // The long cast keeps ii * 16777216 from overflowing int once
                                    // ii reaches 128.
                                    CG.SW.Index[vertnum] = CG.SW.Index[vertnum] | ((long)ii * 256 * 256 * 256);

                                    CG.SW.Blend[vertnum, 3] = CG.SWeightsBefore[ii].Weights[weightnum];
                                    break;
                                }
                            default:
                                {
                                    // A fifth influence is not stored, but Count still increments
                                    // below.
                                    MessageBox.Show("Blendの値に異常があります");
                                    break;
                                }
                        }



                        CG.SW.Count[vertnum]++;

                    }
                }
            }


            CG.MeshData.WriteMeshData(CG.IsSkinnedMesh);
            // Without animation the output ends here: END is written and the final step receives
            // 7, the last temp number in the chain.
            if (CG.IsAnim == false)
            {
                CG.Writer.WriteLine("END");
                CG.CloseFile();

                CG.LastDirectoryMakeFromXFile(convertfilepath, filepath, texpath, 7);

                return true;
            }

            if (CG.IsSkinnedMesh == true)
            {
                myFrameData.WriteBoneFrame();
            }


            CG.Writer.WriteLine("END");



            //===アニメーション再編
            System.IO.StreamWriter sw = new StreamWriter(filepath + "temp1.tcm", false, System.Text.Encoding.GetEncoding("shift_jis"));


            // temp1.tcm is written in Shift_JIS: the animation count first, then the saved
            // AnimationSet lines, then an AnimationNumber line followed by one skin weight number
            // per animation, with -1 written as 0.
            sw.WriteLine(CG.AnimationName.Count.ToString());
            for (i = 0; i < animation.Count; i++)
            {
                sw.WriteLine(animation[i]);
            }
            
            sw.WriteLine("AnimationNumber");

            for (i = 0; i < CG.AnimationName.Count; i++)
            {
                int anim = CG.GetSkinWeightsNumber(CG.AnimationName[i]);
                if (anim == -1)
                {
                    sw.WriteLine("0");
                }
                else
                {
                    sw.WriteLine(anim.ToString());
                }

            }


            sw.Close();
            sw.Dispose();


            //============アニメーションデータ作成
            CG.CloseFile();
            CG.OpenFileForAnimation(filepath + "temp1.tcm", filepath + "temp2.tcm");
            CG.GetNextLineCharSet(" ");
            // The first token read back is the count written first into temp1.tcm, so animlen
            // equals CG.AnimationName.Count and sizes CG.Key.
            int animlen = int.Parse(CG.CharSet[0]);
            CG.GetNextLineCharSet(" ");

            CG.Key = new CG.KeyData[animlen];
            CG.Writer.WriteLine("AnimationSet");
            CG.Writer.WriteLine(animlen.ToString());

            for (int keynum = 0; keynum < animlen; keynum++)
            {
                CG.CalcAndWriteAnimData(keynum);
            }
            //============アニメーションデータ作成ここまで

            CG.CloseFile();


            // Same final step with 7 as in the non-animated return above; both converters return
            // true whenever they return.
            CG.LastDirectoryMakeFromXFile(convertfilepath, filepath, texpath, 7);

            return true;


        }



        /// <summary>
        /// Keeps each CG.CharSet entry that is neither empty nor a single space and joins kept
        /// entries with one space, so with separator ";" the pieces "a", "", "b" become "a b". A
        /// space is added before any kept entry after position 0, so pieces "", "a" give " a" with
        /// a leading space. The file pair is path + num and path + num + 1 with .tct, which is how
        /// the converters chain numbered temp files.
        /// </summary>
        public static void Henkan(string path, int num, string kugiri)
        {
            CG.OpenFile(path + num.ToString() + ".tct", path + (num + 1).ToString() + ".tct");

            string temp = "";
            CG.GetNextLineCharSet(kugiri);

            while (CG.tempString != null)
            {
                temp = "";

                for (int j = 0; j < CG.CharSet.Length; j++)
                {
                    if (j != 0 && CG.CharSet[j] != "" && CG.CharSet[j] != " ")
                    {
                        temp = temp + " ";
                    }

                    if (CG.CharSet[j] != "" && CG.CharSet[j] != " ")
                    {
                        temp = temp + CG.CharSet[j];
                    }
                }

                CG.Writer.WriteLine(temp);
                CG.GetNextLineCharSet(kugiri);

            }
            CG.CloseFile();
        }
    }
}
