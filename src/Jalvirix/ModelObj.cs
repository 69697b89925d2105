/*
 * Builds and draws a model from line-based text data read through EG's tokenizer, and keeps
 * keyframe effect animation. AnimBone parses a frame hierarchy recursively into a
 * first-child/next-sibling tree. Mesh parses vertex, index, UV and (for skinned meshes) bone and
 * blend data into Direct3D buffers on GV.VARIABLE.GraphicDevice, and its render methods set the
 * camera, stream, format and indices before each indexed draw. Animation and KeyData parse
 * per-frame rotation, scale and translation keys into quaternion and matrix arrays. ModelEffect
 * stores twelve sparse keyframe channels, bakes them into 60 per-frame values with
 * SetMatrixFromKey, and blends two neighbouring frames into one transform in GetEffectMatrix. The
 * loaders consume lines in a fixed order, so each must start exactly where the block it expects
 * begins.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Device = Microsoft.DirectX.Direct3D.Device;

namespace Jalvirix
{
    /// <summary>
    /// フレームの構造体
    /// </summary>
    public class AnimBone : IDisposable
    {
        /// <summary>
        /// Set by LoadAnimBone: false for an ANIMATION header, true for a BONE header.
        /// </summary>
        public bool IsBone;                  //フレームが骨格データであるならばtrue
        public Matrix MatTrans;          //回転、平行移動など変換情報の行列
        /// <summary>
        /// Filled only for BONE frames, from the second matrix after the header; ANIMATION frames
        /// leave it at its default.
        /// </summary>
        public Matrix MatOffset;
        /// <summary>
        /// Parsed from the third token of the BONE header line; left unset for ANIMATION frames.
        /// </summary>
        public int BoneNum;                //骨格データならば、骨格番号を記録する
        /// <summary>
        /// Child and sibling links form a first-child/next-sibling tree: LoadAnimBone builds it and
        /// End walks it depth first.
        /// </summary>
        public AnimBone ChildBone;           //子供のフレームを指定

        public AnimBone SibBone;             //フレームデータの兄弟を指定

        /// <summary>
        /// フレームの破棄
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// フレームをファイルから読み込む
        /// </summary>
        public void LoadAnimBone()
        {
            // Reads the header line, whose tokens are checked through EG.CharSet; EG.NextCharSet
            // is checked afterwards to decide whether a child or sibling follows.
            EG.GetNextLineCharSet(" ");

            if (EG.CharSet[0] == "ANIMATION")   //最初の文字列がアニメーションだったら
            {
                IsBone = false;                   //骨格ではない
                MatTrans = EG.GetTransformMatrix();//行列読み込み
            }
            else if (EG.CharSet[0] == "BONE")  //ボーンだったら
            {
                IsBone = true;                    //骨格である
                BoneNum = int.Parse(EG.CharSet[2]);
          
                // Order matters: the first matrix after a BONE header is the frame transform, the
                // second the offset.
                MatTrans = EG.GetTransformMatrix();
                MatOffset = EG.GetTransformMatrix();
            }
            else
            {
                // An unknown header only shows a message; parsing goes on to the child and sibling
                // checks with this frame's fields unset.
                MessageBox.Show("LoadAnimBone:アニメーションフレームの宣言が異常です");
            }

            // A BONE right after this frame's data is nested inside it, so the whole child subtree
            // is loaded, recursively, before this frame's closing brace is looked for.
            if (EG.NextCharSet[0] == "BONE")    //次のやつが骨格宣言なら
            {
                ChildBone = new AnimBone(); //子供をつくる
                ChildBone.LoadAnimBone();    //子供ロード
            }

            // Once any child subtree is done, the frame must close with a brace; a missing brace
            // shows a message and no sibling is read.
            if (EG.NextCharSet[0] == "}") //閉じカッコがあったら、兄弟はいないということである
            {
                // Consumes the closing-brace line so a following BONE is taken as the next frame
                // at the same level.
                EG.GetNextLineCharSet(" ");
                if (EG.NextCharSet[0] == "BONE")  //兄弟が存在したら
                {
                    // Siblings are chained, not listed: each sibling loads its own next sibling,
                    // so recursion depth grows with both nesting depth and the number of siblings.
                    SibBone = new AnimBone(); //兄弟もっかいつくる

                    SibBone.LoadAnimBone();              //兄弟もっかい読み込む
                
                }
            }
            else
            {
                MessageBox.Show("LoadAnimBone:}がありません");
            }
        }

        /// <summary>
        ///  最終処分
        /// </summary>
        public void End()
        {
            // Releases the child chain before the sibling chain, then this frame; Dispose itself
            // does nothing here.
            if (ChildBone != null)
            {
                ChildBone.End();
            }

            if (SibBone != null)
            {
                SibBone.End();
            }
            Dispose();
        }
    }



    /// <summary>
    /// メッシュ(モデルの中の1つの骨格だけが持つりメッシュ)
    /// </summary>
    public class Mesh : IDisposable
    {
        /// <summary>
        /// RenderMesh uses it to choose SkinnedMesh.Format over NormalMesh.Format, so it has to
        /// match the vertex type the buffer was filled with.
        /// </summary>
        public bool IsSkin;           //スキンモデルであるならば、true
        public string TexName = "";          //使うテクスチャファイル名
        public string Name;          //メッシュの固有名称

        public Vector3[] Vertices;
        /// <summary>
        /// Vertex and triangle counts from the file; both render methods pass them to
        /// DrawIndexedPrimitives.
        /// </summary>
        public int nVert;            //頂点数
        public int nFace;            //面数
        public int numBone;          //骨格
        /// <summary>
        /// Equals nFace * 3 after loading, the length of indexBuffer and of SeaFace.
        /// </summary>
        public int numIndex;         //下の配列の数
        public long[] Index;          //スキンメッシュに影響を受けるボーン番号
        /// <summary>
        /// For water meshes this buffer is disposed and replaced on every RenderMesh call.
        /// </summary>
        public VertexBuffer vertexBuffer;  
        /// <summary>
        /// Created only when LoadNormalMeshFromCOFile is called with istoon; RenderShadowMesh does
        /// nothing while it is null.
        /// </summary>
        public VertexBuffer vertexBufferForShadow;  //影用のバッファ
        public IndexBuffer indexBuffer;    //メッシュの中に板ポリを1枚ずつ持つ
        public float[,] TempBlendInfo;
        public long[] TempIndexInfo;
        public int[] TempBoneNum;      //骨格数
        /// <summary>
        /// CPU-side copies of the water mesh's vertices and indices, kept only when loaded with
        /// issea; a non-null SeaMesh is what makes RenderMesh scroll the UVs.
        /// </summary>
        public NormalMesh[] SeaMesh;      //水面用
        public short[] SeaFace;         
        /// <summary>
        /// SetWaterUV adds scaled frame time to it and lifts it to at least 1.
        /// </summary>
        public float WaterAnimTime;        //水面アニメーションの時間



        /// <summary>
        ///  スキンメッシュをcoファイルデータから読み込む
        /// </summary>
        public void LoadSkinnedMeshFromCOFile()
        {
            EG.GetNextLineCharSet(" ");    //MESHを取得
            EG.GetNextLineCharSet(" ");    //名前を取得
            // The vertex count is the first token of the second line read, the one after the MESH
            // line.
            nVert = int.Parse(EG.CharSet[0]);   //頂点数読み込み
            SkinnedMesh[] v = new SkinnedMesh[nVert];  //頂点配列をつくる

            for (int i = 0; i < nVert; i++)       //　頂点数分ループ
            {
                // One line per vertex with X, Y and Z as its first three tokens; a non-number
                // makes float.Parse throw and ends the load.
                EG.GetNextLineCharSet(" ");  //XYZを入れる
                v[i].p.X = float.Parse(EG.CharSet[0]);
                v[i].p.Y = float.Parse(EG.CharSet[1]);
                v[i].p.Z = float.Parse(EG.CharSet[2]);
            }

            EG.GetNextLineCharSet(" ");   //INDEXを取得
            nFace = int.Parse(EG.CharSet[0]); //板ポリ数代入

            // Each face is one triangle of three 16-bit indices; 100 faces give 300 indices.
            // short.Parse throws on an index above 32767.
            numIndex = nFace * 3;
            indexBuffer = new IndexBuffer(typeof(short), numIndex, GV.VARIABLE.GraphicDevice, Usage.None, Pool.Managed);

            short[] i2 = new short[numIndex];  //作る

            for (int i = 0; i < nFace; i++)   //板ポリ数分ループ
            {
                EG.GetNextLineCharSet(" ");
                // Token 0 of a face line is skipped; the three vertex indices are tokens 1 to 3.
                i2[i * 3] = short.Parse(EG.CharSet[1]); //インデックスバッファに
                i2[i * 3 + 1] = short.Parse(EG.CharSet[2]);
                i2[i * 3 + 2] = short.Parse(EG.CharSet[3]);
            }

            indexBuffer.SetData(i2, 0, LockFlags.None); //格納

            // Normals are not kept for skinned meshes, but their lines are still consumed (two
            // lines, nVert lines, one line, nFace lines) so the reader stays in step.
            EG.GetNextLineCharSet(" ");    //MeshNormalを取得
            EG.GetNextLineCharSet(" ");

            for (int i = 0; i < nVert; i++)   //頂点数分ループ
            {
                EG.GetNextLineCharSet(" ");  //法線は飛ばす
            }
            EG.GetNextLineCharSet(" ");    //MeshFaceNormalを取得

            for (int i = 0; i < nFace; i++)  //板ポリ分ループ
            {
                EG.GetNextLineCharSet(" ");  //法線は飛ばす
            }

            //TextureUV情報取得開始
            EG.GetNextLineCharSet(" ");      //MeshTexture
            // After the texture header lines, one U V pair is read per vertex, so the file must
            // list exactly nVert coordinates.
            EG.GetNextLineCharSet(" ");      //MeshTextureCoord
            EG.GetNextLineCharSet(" ");      //nTextureUV
            for (int i = 0; i < nVert; i++)    //1頂点に1UV情報がある
            {
                EG.GetNextLineCharSet(" ");  //UV情報取得
                v[i].tex1.X = float.Parse(EG.CharSet[0]);
                v[i].tex1.Y = float.Parse(EG.CharSet[1]);
            }
            
            // Three more lines are passed over before the per-vertex bone index block.
            EG.GetNextLineCharSet(" ");

            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            for (int i = 0; i < nVert; i++)
            {
                EG.GetNextLineCharSet(" ");
                // Bone indices are written in hexadecimal; "1A" becomes 26.
                v[i].index = Convert.ToInt32(EG.CharSet[0], 16);

            }

            // The three weight blocks follow in the same vertex order, one value per line: all
            // blend1 values, then all blend2, then all blend3.
            for (int i = 0; i < nVert; i++)
            {
                EG.GetNextLineCharSet(" ");
                v[i].blend1 = float.Parse(EG.CharSet[0]);
            }

            for (int i = 0; i < nVert; i++)
            {
                EG.GetNextLineCharSet(" ");
                v[i].blend2 = float.Parse(EG.CharSet[0]);
            }

            for (int i = 0; i < nVert; i++)
            {
                EG.GetNextLineCharSet(" ");
                v[i].blend3 = float.Parse(EG.CharSet[0]);
            }

            for (int i = 0; i < nVert; i++)
            {
                // Every skinned vertex gets opaque white as its colour.
                v[i].col = Color.FromArgb(255, 255, 255, 255).ToArgb();
            }

            // The vertex buffer is created only after all data is parsed, so a parse error leaves
            // vertexBuffer as it was.
            vertexBuffer = new VertexBuffer(typeof(SkinnedMesh), nVert, GV.VARIABLE.GraphicDevice, Usage.None, SkinnedMesh.Format, Pool.Managed);

            //頂点バッファの作成
            using (GraphicsStream g = vertexBuffer.Lock(0, 0, LockFlags.None))
            {
                // Locking with offset 0 and size 0 covers the whole buffer, so the full array is
                // written in one call.
                g.Write(v);
                vertexBuffer.Unlock();
            }

            
            // Consumes the two closing lines so the next loader starts at its own header.
            EG.GetNextLineCharSet(" ");//終了
            EG.GetNextLineCharSet(" ");
        }

        /// <summary>
        /// Same layout as the skinned loader up to the UVs, but it keeps normals, stops after the
        /// UVs and fills the buffer while it is locked; issea keeps CPU copies for UV scrolling and
        /// istoon adds a black shadow buffer with the same positions and normals.
        /// </summary>
        public void LoadNormalMeshFromCOFile(bool issea, bool istoon)     //水面用ならissea、トゥーン用ならistoon
        {
            EG.GetNextLineCharSet(" ");    //MESHを取得
            EG.GetNextLineCharSet(" ");    //名前を取得
            nVert = int.Parse(EG.CharSet[0]);   //頂点数読み込み

            // Created and locked before parsing; the lock is released only after every vertex
            // field has been filled.
            vertexBuffer = new VertexBuffer(typeof(NormalMesh), nVert, GV.VARIABLE.GraphicDevice, Usage.None, NormalMesh.Format, Pool.Managed);

            NormalMesh[] v;

            using (GraphicsStream g = vertexBuffer.Lock(0, 0, LockFlags.None))
            {
                v = new NormalMesh[nVert];  //頂点配列をつくる
                
                for (int i = 0; i < nVert; i++)       //　頂点数分ループ
                {
                    EG.GetNextLineCharSet(" ");  //XYZを入れる
                    v[i].p.X = float.Parse(EG.CharSet[0]);
                    v[i].p.Y = float.Parse(EG.CharSet[1]);
                    v[i].p.Z = float.Parse(EG.CharSet[2]);
                }


                EG.GetNextLineCharSet(" ");   //INDEXを取得
                nFace = int.Parse(EG.CharSet[0]); //板ポリ数代入

                numIndex = nFace * 3;
                indexBuffer = new IndexBuffer(typeof(short), numIndex, GV.VARIABLE.GraphicDevice, Usage.None, Pool.Managed);

                short[] i2 = new short[numIndex];  //作る

                // SeaFace mirrors the index buffer because SetWaterUV recreates indexBuffer from
                // it on every frame.
                if (issea)
                {
                    SeaFace = new short[numIndex];
                }

                for (int i = 0; i < nFace; i++)   //板ポリ数分ループ
                {
                    EG.GetNextLineCharSet(" ");
                    i2[i * 3] = short.Parse(EG.CharSet[1]); //インデックスバッファに
                    i2[i * 3 + 1] = short.Parse(EG.CharSet[2]);
                    i2[i * 3 + 2] = short.Parse(EG.CharSet[3]);

                    if (issea)
                    {
                        SeaFace[i * 3] = short.Parse(EG.CharSet[1]);
                        SeaFace[i * 3 + 1] = short.Parse(EG.CharSet[2]);
                        SeaFace[i * 3 + 2] = short.Parse(EG.CharSet[3]);
                    }
                }

                indexBuffer.SetData(i2, 0, LockFlags.None);

                EG.GetNextLineCharSet(" ");    //MeshNormalを取得
                EG.GetNextLineCharSet(" ");



                // The normal count comes from the line just read, not from nVert: extra normals
                // are read and dropped, and missing ones leave the remaining vertices with zero
                // normals. With nVert 4 and a count of 6, the fifth and sixth normals are consumed
                // but ignored.
                for (int i = 0, m = (int.Parse(EG.CharSet[0])); i < m; i++)   //頂点数分ループ
                {
                    EG.GetNextLineCharSet(" ");
                    if (i < v.Length)
                    {
                        v[i].n.X = float.Parse(EG.CharSet[0]);
                        v[i].n.Y = float.Parse(EG.CharSet[1]);
                        v[i].n.Z = float.Parse(EG.CharSet[2]);
                    }
                }

                EG.GetNextLineCharSet(" ");    //MeshFaceNormalを取得


                // Each face-normal line holds three integers, parsed into k; reading them keeps
                // the reader positioned at the UV block.
                int[,] k = new int[nFace, 3];
                for (int i = 0; i < nFace; i++)  //板ポリ分ループ
                {
                    EG.GetNextLineCharSet(" ");
                    for (int m = 0; m < 3; m++)
                    {
                        k[i, m] = int.Parse(EG.CharSet[m]);
                    }
                }

                //TextureUV情報取得開始
                EG.GetNextLineCharSet(" ");      //MeshTexture
                EG.GetNextLineCharSet(" ");      //MeshTextureCoord
                EG.GetNextLineCharSet(" ");      //nTextureUV
                for (int i = 0; i < nVert; i++)    //1頂点に1UV情報がある
                {
                    EG.GetNextLineCharSet(" ");  //UV情報取得
                    v[i].tex1.X = float.Parse(EG.CharSet[0]);
                    v[i].tex1.Y = float.Parse(EG.CharSet[1]);
                }

                // Copies position, normal and UV only after all three are filled, so SetWaterUV
                // can rebuild the buffer from the unscrolled UVs.
                if (issea)
                {
                    SeaMesh = new NormalMesh[v.Length];
                    for (int i = 0; i < v.Length; i++)
                    {
                        SeaMesh[i] = new NormalMesh();
                        SeaMesh[i].tex1 = v[i].tex1;
                        SeaMesh[i].p = v[i].p;
                        SeaMesh[i].n = v[i].n;
                    }
                }

                g.Write(v);
                vertexBuffer.Unlock();
            }

            // Two closing lines are consumed whether or not a shadow buffer follows.
            EG.GetNextLineCharSet(" ");//終了
            EG.GetNextLineCharSet(" ");







            //ここから影用
            if (istoon)
            {
                // Same vertex count and order as the main buffer, so RenderShadowMesh can draw it
                // with the same indexBuffer.
                vertexBufferForShadow = new VertexBuffer(typeof(NormalMeshShadow), nVert, GV.VARIABLE.GraphicDevice, Usage.None, NormalMeshShadow.Format, Pool.Managed);
                using (GraphicsStream g = vertexBufferForShadow.Lock(0, 0, LockFlags.None))
                {
                    NormalMeshShadow[] shadow = new NormalMeshShadow[nVert];
                    for (int i = 0; i < nVert; i++)
                    {
                        shadow[i].p = v[i].p;
                        shadow[i].n = v[i].n;
                        // Shadow vertices are opaque black.
                        shadow[i].col = Color.FromArgb(255, 0, 0, 0).ToArgb();
                    }

                    g.Write(shadow);

                    vertexBufferForShadow.Unlock();

                }
            }
        }

        /// <summary>
        /// meshの水面用メソッド。uvスクロールさせて波を表現。
        /// </summary>
        private void SetWaterUV()
        {
            // Advances the scroll by the frame time from GV.P_System scaled by 0.02.
            WaterAnimTime += GV.P_System.GetDeltaTime(true) * 0.02f;

            // Values below 1 are raised to 1, so the first call starts the scroll at 1.
            if (WaterAnimTime < 1)
            {
                WaterAnimTime = 1;
            }

            // The vertex buffer is discarded and rebuilt on each call rather than locked and
            // overwritten.
            vertexBuffer.Dispose();
            vertexBuffer = null;

            vertexBuffer = new VertexBuffer(typeof(NormalMesh), nVert, GV.VARIABLE.GraphicDevice, Usage.None, NormalMesh.Format, Pool.Managed);

            using(GraphicsStream g = vertexBuffer.Lock(0,0,LockFlags.None))
            {
                NormalMesh[] temp = new NormalMesh[nVert];
                for(int i = 0; i<SeaMesh.Length; i++)
                {
                    temp[i] = SeaMesh[i];
                    // Shifts U by WaterAnimTime and wraps it back by at most one unit: with
                    // WaterAnimTime 1.25 and an original U of 0.5, the sum 1.75 becomes 0.75.
                    temp[i].tex1.X += WaterAnimTime;
                    if(temp[i].tex1.X >= 1)
                    {
                        temp[i].tex1.X -= 1;
                    }
                }

                // The index buffer is also recreated from SeaFace each call; the triangles
                // themselves stay the same.
                indexBuffer.Dispose();
                indexBuffer = new IndexBuffer(typeof(short), numIndex, GV.VARIABLE.GraphicDevice, Usage.None, Pool.Managed);
                indexBuffer.SetData(SeaFace, 0, LockFlags.None);
                

                g.Write(temp);
                vertexBuffer.Unlock();
            }
        }

        /// <summary>
        /// (影用)モデリングで作ったゲーム用のモデルデータをレンダリング
        /// </summary>
        public void RenderShadowMesh()
        {
            // Meshes loaded without istoon have no shadow buffer and draw nothing here.
            if (vertexBufferForShadow == null)
                return;

            GV.P_Graphic.SetCamera();//カメラセット

            GV.VARIABLE.GraphicDevice.SetStreamSource(0, this.vertexBufferForShadow, 0);
            GV.VARIABLE.GraphicDevice.VertexFormat = NormalMeshShadow.Format;
            GV.VARIABLE.GraphicDevice.Indices = indexBuffer;
            // Shares indexBuffer with the main mesh; nFace triangles are drawn from vertices 0 to
            // nVert - 1.
            GV.VARIABLE.GraphicDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, nVert, 0, nFace);
        }

        /// <summary>
        /// (全般用)モデリングで作ったゲーム用のモデルデータをレンダリング
        /// </summary>
        public void RenderMesh()
        {
            GV.P_Graphic.SetCamera();     //カメラセット

            // Water meshes rebuild their buffers before the stream is bound, so this draw uses the
            // newly scrolled UVs.
            if (SeaMesh != null)
            {
                SetWaterUV();
            }

            GV.VARIABLE.GraphicDevice.SetStreamSource(0, vertexBuffer, 0);    //ストリーム

            if (IsSkin)    //メッシュにスキン宣言があったなら
            {
                GV.VARIABLE.GraphicDevice.VertexFormat = SkinnedMesh.Format;  //テクスチャーに関して設定
            }
            else
            {
                GV.VARIABLE.GraphicDevice.VertexFormat = NormalMesh.Format;
            }

            GV.VARIABLE.GraphicDevice.Indices = indexBuffer;       //描画配列にインデックスバッファを指定

            GV.VARIABLE.GraphicDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, nVert, 0, nFace);  //描く


        }

        /// <summary>
        /// メッシュの終了処理
        /// </summary>
        public void End()
        {
            // Releases the main vertex buffer unconditionally and the shadow buffer only when it
            // exists.
            vertexBuffer.Dispose();
            vertexBuffer = null;

            if (vertexBufferForShadow != null)
            {
                vertexBufferForShadow.Dispose();
                vertexBufferForShadow = null;
            }
            Dispose();
        }

        /// <summary>
        /// メッシュの破棄
        /// </summary>
        public void Dispose()
        {

        }
    }


    



    /// <summary>
    /// Holds no state; its End and Dispose do nothing.
    /// </summary>
    public class MotionSystem : IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MotionSystem()
        {
        }
        /// <summary>
        /// 終了処理
        /// </summary>
        public void End()
        {

        }
        /// <summary>
        /// 破棄
        /// </summary>
        public void Dispose()
        {

        }
    }

    public class AnimationSet : IDisposable
    {
        /// <summary>
        /// One Animation per entry; End calls End on each and then drops the array.
        /// </summary>
        public Animation[] AnimData;               //2次元のAnimationクラス

        /// <summary>
        /// 1 means normal speed; the constructor sets this default.
        /// </summary>
        public float AnimSpeed;//アニメーションの速度設定用　1が通常

        public AnimationSet()
        {
            AnimSpeed = 1;
        }



        public void Dispose()
        {
        }
        /// <summary>
        /// アニメーションの終了処理
        /// </summary>
        public void End()
        {
            if (AnimData != null)
            {
                // Each element must be non-null, since End is called on all of them without a
                // check.
                for (int i = 0; i < AnimData.Length; i++)
                {
                    AnimData[i].End();
                }
                AnimData = null;
            }

            Dispose();
        }
    }

    public class Animation : IDisposable
    {

        public FrameType frameType;     //フレームの種類(骨格　カメラ　光源)
        public KeyData Key;             //アニメーションがもつキーを座標の個数分つくった配列

        /// <summary>
        /// Reads one fixed block of exactly 60 rotation, 60 scale and 60 translation keys; a
        /// missing RotaKey, ScaleKey or TransKey marker only shows a message, and the following
        /// lines are still parsed as values.
        /// </summary>
        public void LoadFrameDataForAnimation()
        {
            Key = new KeyData(); //アニメーションがもつキー（座標の数）

            EG.GetNextLineCharSet(" ");  //アニメーションと回転キーを取得
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");

            // The third line read must begin with RotaKey.
            if (EG.CharSet[0] != "RotaKey")
            {
                MessageBox.Show("LoadFrameDataForAnimation:RotaKeyの宣言が見つかりません");
            }

            Key.rotaKey = new Quaternion[60];      //60フレーム分の配列を作る
            for (int i = 0; i < 60; i++)           //60回
            {
                EG.GetNextLineCharSet(" ");
                // Each rotation line lists W first, then X, Y and Z.
                Key.rotaKey[i].W = float.Parse(EG.CharSet[0]);  //回転の値を入れる
                Key.rotaKey[i].X = float.Parse(EG.CharSet[1]);
                Key.rotaKey[i].Y = float.Parse(EG.CharSet[2]);
                Key.rotaKey[i].Z = float.Parse(EG.CharSet[3]);
            }

            //スケールキー　ここから
            EG.GetNextLineCharSet(" ");//閉じカッコと配列数をとる
            EG.GetNextLineCharSet(" ");

            // Of the two lines read between blocks, the second must start with ScaleKey.
            if (EG.CharSet[0] != "ScaleKey")
            {
                MessageBox.Show("LoadFrameDataForAnimation:ScaleKeyの宣言が見つかりません");
            }

            Vector3[] Scy = new Vector3[60];

            for (int i = 0; i < 60; i++)   //60フレーム分ループ
            {
                EG.GetNextLineCharSet(" "); //60フレーム文スケール値を取得
                Scy[i].X = float.Parse(EG.CharSet[0]);
                Scy[i].Y = float.Parse(EG.CharSet[1]);
                Scy[i].Z = float.Parse(EG.CharSet[2]);
            }

            // Scale values become scaling matrices up front, so each frame has a ready matrix.
            Key.scaleKey = new Matrix[60]; //60フレーム分のMatrix配列を作る
            for (int i = 0; i < 60; i++)   //60フレーム分ループ
            {
                //AnimationKey配列にmatrixを格納
                Key.scaleKey[i] = Matrix.Scaling(Scy[i].X, Scy[i].Y, Scy[i].Z);
            }


            //位置座標ここから
            EG.GetNextLineCharSet(" ");//閉じカッコと配列数を取る
            EG.GetNextLineCharSet(" ");

            if (EG.CharSet[0] != "TransKey")
            {
                MessageBox.Show("LoadFrameDataForAnimation:TransKeyの宣言が見つかりません");
            }


            Vector3[] tra = new Vector3[60];

            for (int i = 0; i < 60; i++)   //60フレーム分ループ
            {
                EG.GetNextLineCharSet(" "); //座標値を取る
                tra[i].X = float.Parse(EG.CharSet[0]);
                tra[i].Y = float.Parse(EG.CharSet[1]);
                tra[i].Z = float.Parse(EG.CharSet[2]);
            }

            // Positions likewise become one translation matrix per frame.
            Key.posiKey = new Matrix[60]; //60フレーム分のMatrix配列を作る
            for (int i = 0; i < 60; i++)
            {
                //Animation配列にmatrixを格納
                Key.posiKey[i] = Matrix.Translation(tra[i].X, tra[i].Y, tra[i].Z);
            }
            // Two closing lines end the block.
            EG.GetNextLineCharSet(" "); //閉じカッコ取る
            EG.GetNextLineCharSet(" ");
        }

        /// <summary>
        /// アニメーションを読み込んでいる骨格が終了する時に呼ばれるメソッド
        /// </summary>
        public void End()
        {
            // Key is created by LoadFrameDataForAnimation, so that must have run before End or
            // this call fails on null.
            Key.End();
        }
        public void Dispose()
        {
        }
    }

    public class KeyData : IDisposable
    {
        /// <summary>
        /// The default 60 matches the fixed block size Animation reads; SetKeyData overwrites it
        /// with the count from the data.
        /// </summary>
        public int NumKey = 60;            //60

        public Matrix[] scaleKey;       //スケールのキー配列
        public Quaternion[] rotaKey;       //回転のキー配列
        public Matrix[] posiKey;       //移動のキー配列

        /// <summary>
        /// キーデータクラスのセットデータ
        /// </summary>
        public void SetKeyData()
        {
            // One line is consumed through EG; the rest of the block is read through GV.P_Graphic,
            // whose tokens appear in GV.VARIABLE.Model_tempCharSet.
            EG.GetNextLineCharSet(" ");//1行解析
            GV.P_Graphic.GetNextLineCharSet(" ");    //キー数の取得
            NumKey = int.Parse(GV.VARIABLE.Model_tempCharSet[0]);
            GV.P_Graphic.GetNextLineCharSet(" ");    //Rと配列の数 取得

            if (GV.VARIABLE.Model_tempCharSet[0] != "R")
            {
                MessageBox.Show("Rがありません");
            }

            // All three arrays get NumKey entries, so the rotation, scale and translation blocks
            // must each list NumKey lines.
            rotaKey = new Quaternion[NumKey];
            posiKey = new Matrix[NumKey];
            scaleKey = new Matrix[NumKey];

            for (int i = 0; i < NumKey; i++)   //60フレーム分ループ//とったやつをQuat型のarrary。に格納
            {
                GV.P_Graphic.GetNextLineCharSet(" ");    //取得回転値を格納
                rotaKey[i].W = float.Parse(GV.VARIABLE.Model_tempCharSet[0]);
                rotaKey[i].X = float.Parse(GV.VARIABLE.Model_tempCharSet[1]);
                rotaKey[i].Y = float.Parse(GV.VARIABLE.Model_tempCharSet[2]);
                rotaKey[i].Z = float.Parse(GV.VARIABLE.Model_tempCharSet[3]);
            }

            //スケールのセットキー　ここから
            GV.P_Graphic.GetNextLineCharSet(" ");    //Sと配列数を取る

            if (GV.VARIABLE.Model_tempCharSet[0] != "S")
            {
                MessageBox.Show("Sがありません");
            }
            for (int i = 0; i < NumKey; i++)   //60フレーム分ループ
            {
                // Each scale key starts as identity before Scale is applied with the parsed X, Y
                // and Z.
                scaleKey[i] = Matrix.Identity;

                GV.P_Graphic.GetNextLineCharSet(" ");    //取得したスケール値を
                scaleKey[i].Scale(float.Parse(GV.VARIABLE.Model_tempCharSet[0]), float.Parse(GV.VARIABLE.Model_tempCharSet[1]), float.Parse(GV.VARIABLE.Model_tempCharSet[2]));
                //AnimationKey配列にmatrixを格納
            }

            //位置座標ここから
            GV.P_Graphic.GetNextLineCharSet(" ");   //Tと配列数をとる
           
            if (GV.VARIABLE.Model_tempCharSet[0] != "T")
            {
                MessageBox.Show("Tがありません");
            }

            for (int i = 0; i < NumKey; i++)    //60フレーム分ループ
            {
                // Translation keys are built the same way, from identity with Translate applied.
                posiKey[i] = Matrix.Identity;

                GV.P_Graphic.GetNextLineCharSet(" ");   //取得した位置を
                posiKey[i].Translate(float.Parse(GV.VARIABLE.Model_tempCharSet[0]), float.Parse(GV.VARIABLE.Model_tempCharSet[1]), float.Parse(GV.VARIABLE.Model_tempCharSet[2]));
                //Animation配列にmatrixを格納
            }
        }

        public void End()
        {

            this.Dispose();
        }

        public void Dispose()
        {
        }
    }


    public class ModelEffect
    {
        /// <summary>
        /// One animated channel as two parallel lists: KeyNum holds key frame numbers and Key the
        /// value at the same index; AddKeyData keeps KeyNum ascending and free of duplicates.
        /// </summary>
        public class EffectKey
        {
            public List<int> KeyNum;
            public List<float> Key;

            public EffectKey()
            {
                KeyNum = new List<int>();
                Key = new List<float>();
            }
            /// <summary>
            /// With keys at frames 0 and 59, adding frame 30 stops at index 1 (30 &lt; 59) and
            /// inserts there; adding frame 0 again only replaces its value.
            /// </summary>
            public void AddKeyData(int num, float data)
            {
                // The first key of an empty channel needs no ordering check.
                if (Key.Count == 0)
                {
                    KeyNum.Add(num);
                    Key.Add(data);
                    return;
                }

                for (int i = 0; i < KeyNum.Count; i++)
                {
                    if (KeyNum[i] == num)
                    {
                        Key[i] = data;
                        return;
                    }
                    if (num < KeyNum[i])
                    {
                        Key.Insert(i, data);
                        KeyNum.Insert(i, num);
                        return;
                    }
                }
                // Reached only when num is larger than every existing frame, so it is appended at
                // the end.
                KeyNum.Add(num);
                Key.Add(data);
                return;
            }

            public void DeleteKeyData(int num)
            {
                // Frames 0 and 59 are the channel's end points and are never removed here, so the
                // end points set by the constructor stay in place.
                if (num == 0 || num == 59)            //始点と終点は削除できない
                {
                    return;
                }
                for (int i = 0; i < KeyNum.Count; i++)
                {
                    if (KeyNum[i] == num)
                    {
                        KeyNum.RemoveAt(i);
                        Key.RemoveAt(i);
                    }
                }
            }

            /// <summary>
            /// Returns whether the frame has a key; on true data receives its value, on false data
            /// is left untouched.
            /// </summary>
            public bool IsTrueKey(int num, ref float data)
            {
                for (int i = 0; i < KeyNum.Count; i++)
                {
                    if (num == KeyNum[i])
                    {
                        data = Key[i];
                        return true;
                    }
                }
                return false;
            }
        }

        //////////////////////////////////////ここから始まる
        public EffectKey[] Key;

        /// <summary>
        /// Per-frame results of SetMatrixFromKey, 60 entries each, indexed by frame 0 to 59.
        /// </summary>
        public Quaternion[] RotaKey;
        public Matrix[] TransKey;
        public Matrix[] ScaleKey;
        public float[] AlphaKey;
        public int[] TexNum;
        public int[] IsDest;

        public float EffectSpeed;

        /// <summary>
        /// モデルエフェクト
        /// </summary>
        public ModelEffect()
        {
            // Twelve channels, each given keys at frames 0 and 59 so interpolation has end points.
            Key = new EffectKey[12];                    //格納配列を始める
            for (int i = 0; i < 12; i++)                //データ格納の配列をつくる
            {
                Key[i] = new EffectKey();
            }
            // Channels 0 to 2 start at 1 and channels 3 to 8 at 0.
            for (int i = 0; i < 3; i++)                 //スケールをはじめと終わりに1を入れて端点を作る
            {
                Key[i].AddKeyData(0, 1);
                Key[i].AddKeyData(59, 1);
            }
            for (int i = 3; i < 9; i++)                 //位置と角度
            {
                Key[i].AddKeyData(0, 0);
                Key[i].AddKeyData(59, 0);
            }

            Key[CO_CONST.ALPHA].AddKeyData(0, 255);      //アルファ
            Key[CO_CONST.ALPHA].AddKeyData(59, 255);

            Key[CO_CONST.TEXNUM].AddKeyData(0, 0);      //テクスチャのナンバー
            Key[CO_CONST.TEXNUM].AddKeyData(59, 0);

            Key[CO_CONST.ISDEST].AddKeyData(0, 0);      //エフェクトが消滅するかどうかを判断
            Key[CO_CONST.ISDEST].AddKeyData(59, 0);

            RotaKey = new Quaternion[60];               //計算結果を入れるための変数を格納
            TransKey = new Matrix[60];
            ScaleKey = new Matrix[60];
            AlphaKey = new float[60];
            TexNum = new int[60];
            IsDest = new int[60];



            // Bakes the default keys at once, so the per-frame arrays are valid before any file is
            // loaded.
            SetMatrixFromKey();
        }

        /// <summary>
        /// txtファイル読み込み
        /// </summary>
        public void LoadFile(string path)
        {
            FileInfo f = new FileInfo(path);
            StreamReader sr = f.OpenText();
            string s1 = "";
            string[] s2;
            int num = 0;

            // The file lists the twelve channels in order: a key-count line, then that many "frame
            // value" lines. Keys are merged into those already present, so the default end points
            // stay unless the file gives frame 0 or 59, which replaces them.
            for (int i = 0; i < 12; i++)
            {
                num = int.Parse(sr.ReadLine());
                for (int j = 0; j < num; j++)
                {
                    s1 = sr.ReadLine();
                    s2 = s1.Split(' ');
                    Key[i].AddKeyData(int.Parse(s2[0]), float.Parse(s2[1]));
                }
            }
            // One more line is read after the last channel.
            s1 = sr.ReadLine();

            sr.Close();
            sr.Dispose();

            // Re-bakes the per-frame arrays from the merged keys.
            SetMatrixFromKey();
        }

        /// <summary>
        /// txt書き出しメソッド
        /// </summary>
        /// <param name="path"></param>
        public void WriteFile(string path)
        {
            // Writes the layout LoadFile reads, in Shift_JIS, replacing any existing file.
            StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.GetEncoding("shift_jis"));

            for (int i = 0; i < 12; i++)
            {
                sw.WriteLine(Key[i].KeyNum.Count);
                for (int j = 0; j < Key[i].KeyNum.Count; j++)
                {
                    sw.WriteLine(Key[i].KeyNum[j].ToString() + " " + Key[i].Key[j].ToString());
                }
            }

            sw.Close();
            sw.Dispose();
        }

        public void SetMatrixFromKey()                 //レンダリング用アニメーションデータを作成する
        {
            // Dense table of one value per channel and frame; frames that no key range reaches
            // stay 0.
            float[,] temp = new float[12, 60];          //全フレームで回転行列に反映する数値
            int num = 0;                                //キー数
            int flame = 0;
            float data = 0;

            // Channels 0 to 9 are interpolated linearly between neighbouring keys.
            for (int i = 0; i < 10; i++)                  //スケールと移動と角度
            {
                num = Key[i].Key.Count;                         //キー数の取得
                for (int j = 0; j < num - 1; j++)               //kurikaesu
                {
                    // Frames between two keys and the step per frame: keys (10, 0) and (20, 5)
                    // give 10 frames and 0.5 per frame, so frame 14 gets 2.0. Keys from AddKeyData
                    // have distinct frames, so the divisor is not 0.
                    flame = Key[i].KeyNum[j + 1] - Key[i].KeyNum[j];            //キー間のフレーム数を求める
                    data = (Key[i].Key[j + 1] - Key[i].Key[j]) / flame;         //キー間のデータの変化量

                    // Both ends are written inclusively; the shared frame is written again by the
                    // next pair with the same value.
                    for (int m = 0; m < flame + 1; m++)
                    {
                        temp[i, Key[i].KeyNum[j] + m] = Key[i].Key[j] + data * m;     //数値を代入5
                    }
                }
            }

            // Channels 10 and 11 step instead of blend: each key's value holds from its frame up
            // to the next key's frame, which the next key then overwrites. Keys (0, 0), (20, 3),
            // (59, 3) give 0 for frames 0 to 19 and 3 from frame 20 on.
            for (int i = 10; i < 12; i++)               //定数
            {
                num = Key[i].Key.Count;                     //キー数の取得
                for (int j = 0; j < num; j++)
                {
                    // The last key writes only its own frame.
                    if (j == num - 1)
                    {
                        temp[i, Key[i].KeyNum[j]] = (Key[i].Key[j]);    //数値を代入
                        break;
                    }
                    flame = Key[i].KeyNum[j + 1] - Key[i].KeyNum[j];
                    for (int m = 0; m <= flame; m++)
                    {
                        temp[i, Key[i].KeyNum[j] + m] = Key[i].Key[j];
                    }
                }
            }


            for (int i = 0; i < 60; i++)    //計算した値を行列に反映させる
            {
                // The rotation channels go to Quaternion.RotationYawPitchRoll, which takes
                // radians.
                RotaKey[i] = Quaternion.RotationYawPitchRoll(temp[CO_CONST.ROTATE_YAW, i], temp[CO_CONST.ROTATE_PITCH, i], temp[CO_CONST.ROTATE_ROLL, i]);
                ScaleKey[i] = Matrix.Scaling(temp[CO_CONST.SIZE_X, i], temp[CO_CONST.SIZE_Y, i], temp[CO_CONST.SIZE_Z, i]);
                TransKey[i] = Matrix.Translation(temp[CO_CONST.POSI_X, i], temp[CO_CONST.POSI_Y, i], temp[CO_CONST.POSI_Z, i]);

                AlphaKey[i] = temp[CO_CONST.ALPHA, i];
                // Texture number and destroy flag are truncated to integers.
                TexNum[i] = (int)temp[CO_CONST.TEXNUM, i];
                IsDest[i] = (int)temp[CO_CONST.ISDEST, i];
            }
        }

        /// <summary>
        /// frame must be 0 to 59 and time is the weight toward the next frame: 0 gives this frame's
        /// transform, 1 the next frame's.
        /// </summary>
        public Matrix GetEffectMatrix(int frame, float time)       //フレーム取得から行列をつくるメソッド
        {
            Matrix mat, mat2, matPosi = new Matrix();
            Quaternion quat;
            Matrix temp = Matrix.Identity;

            // For frame 10 and time 0.25, translation and scale are 0.75 times frame 10 plus 0.25
            // times frame 11, weighted through GV.P_Graphic.MatrixMultipltWithFloat, and rotation
            // is slerped a quarter of the way.
            if (frame != 59)
            {
                mat = GV.P_Graphic.MatrixMultipltWithFloat(TransKey[frame], 1 - time) + GV.P_Graphic.MatrixMultipltWithFloat(TransKey[frame + 1], time);
                mat2 = GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[frame], 1 - time) + GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[frame + 1], time);
                quat = Quaternion.Slerp(RotaKey[frame], RotaKey[frame + 1], time);
            }
            else
            {
                // Frame 59 blends toward frame 0, so the effect loops.
                mat = GV.P_Graphic.MatrixMultipltWithFloat(TransKey[frame], 1 - time) + GV.P_Graphic.MatrixMultipltWithFloat(TransKey[0], time);
                mat2 = GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[frame], 1 - time) + GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[0], time);
                quat = Quaternion.Slerp(RotaKey[frame], RotaKey[0], time);
            }

            // Composes scale, then rotation, then translation, in Direct3D's row-vector order.
            matPosi = Matrix.RotationQuaternion(quat);
            temp = Matrix.Multiply(mat2, matPosi);
            temp = Matrix.Multiply(temp, mat);

            return temp;
        }
    }
}
