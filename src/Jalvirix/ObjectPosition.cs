/*
 * Keyframe animation for one object across NumFlame frames. AddFrame marks per-frame, per-axis
 * values in the Rotate, Size and Position grids, and GetCalcDataSet finds the nearest marked
 * frames around a given frame. PosiData keeps sorted keys for one axis and fills a table with one
 * linearly interpolated value per frame. CalcMat turns these tables into per-frame translation and
 * scaling matrices and yaw-pitch-roll quaternions, and GetEffectMatrix blends a frame with the
 * next one. CalcMat must run after keys change and before GetEffectMatrix, otherwise the arrays
 * still hold default all-zero values.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;


namespace Jalvirix
{
    /// <summary>
    /// オブジェクトの座標系を管理するクラス以下はアフィン変換マトリックスを剃り合わせる順番
    /// １．移動行列クォータニオンに割り上げ
    /// ２．回転行列
    /// ３．大きさ
    /// 
    /// </summary>
    public class ObjectPosition
    {
        /// <summary>
        /// 回転量を記録する配列
        /// </summary>
        public FlameCalcData[,] Rotate;
        /// <summary>
        /// The grids are indexed [frame, axis], with the axis column taken from a DATAVEC cast to
        /// int.
        /// </summary>
        public FlameCalcData[,] Size;
        public FlameCalcData[,] Position;

        /// <summary>
        /// 各フレーム番号の情報を保存していく
        /// </summary>
        public PosiData[] TransKey;
        /// <summary>
        /// Each holds one PosiData per axis. For translation and scale the order is x, y, z; for
        /// rotation it is yaw, pitch, roll, as CalcMat reads them.
        /// </summary>
        public PosiData[] ScaleKey;
        public PosiData[] RotaKey;

        /// <summary>
        /// 最終的にマトリックスで渡す配列
        /// </summary>
        public Matrix[] TransMat;
        public Matrix[] ScaleMat;
        public Quaternion[] RotaQuat;

        /// <summary>
        /// 姿勢制御用マトリックス
        /// </summary>
        public Matrix Mat = Matrix.Identity;


        /// <summary>
        /// readfileクラスから呼ばれる1フレーム分の配列を用意して制御する
        /// </summary>
        /// <param name="numflame"></param>
        private int NumFlame;
        public ObjectPosition(int numflame)
        {
            // A numflame of zero fails in the scale setup, where the last key index becomes -1.
            NumFlame = numflame;
            Rotate = new FlameCalcData[NumFlame,3];
            Size = new FlameCalcData[NumFlame,3];
            Position = new FlameCalcData[NumFlame, 3];

            for (int i = 0; i < NumFlame; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Rotate[i, j] = new FlameCalcData();
                    Size[i, j] = new FlameCalcData();
                    Position[i, j] = new FlameCalcData();
                }
            }

            TransKey = new PosiData[3];
            ScaleKey = new PosiData[3];
            RotaKey = new PosiData[3];

            for (int i = 0; i < 3;i++ )
            {
                this.TransKey[i] = new PosiData(numflame);
                this.ScaleKey[i] = new PosiData(numflame);
                // With both end keys at 1, every scale value interpolates to 1. Translation and
                // rotation keys start at 0 at both ends.
                this.ScaleKey[i].Add(0, 1);                 //拡大は始点と終点を1にする
                this.ScaleKey[i].Add(numflame - 1, 1);
                this.RotaKey[i] = new PosiData(numflame); 
            }

            TransMat = new Matrix[numflame];
            ScaleMat = new Matrix[numflame];
            RotaQuat = new Quaternion[numflame];

        }

        /// <summary>
        /// 指定フレームと次のフレームの移動・拡大・回転を補間してマトリックスで返す
        /// </summary>
        public Matrix GetEffectMatrix(int frame,float time)
        {
            Matrix Dest;
            Matrix RotaDest;
            Matrix ScaleDest;
            Quaternion RDest;
            Matrix mResult = Matrix.Identity;
            // The frame must be in 0..NumFlame-1, and time weights the next frame. At time 0.25,
            // the current frame gets 0.75 and the next gets 0.25.
            if(frame != NumFlame - 1)
            {
            Dest =GV.P_Graphic.MatrixMultipltWithFloat(TransMat[frame], (1.0f - time)) //frameの移動行列
                + GV.P_Graphic.MatrixMultipltWithFloat(TransMat[frame + 1], time);     //nextframeの移動行列
            ScaleDest = GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[frame], (1.0f - time))//frameの拡大行列
                + GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[frame + 1],time);     //nextframeの拡大行列
            RDest =Quaternion.Slerp(RotaQuat[frame],RotaQuat[frame + 1], time);
            }
            else
            {
                // The last frame has no next frame, so it blends toward frame 0.
                Dest = GV.P_Graphic.MatrixMultipltWithFloat(TransMat[frame], (1.0f - time)) //frameの移動行列
                   + GV.P_Graphic.MatrixMultipltWithFloat(TransMat[0], time);     //0frameの移動行列
                ScaleDest = GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[frame], (1.0f - time))//frameの拡大行列
                    + GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[0], time);     //0frameの拡大行列
                RDest = Quaternion.Slerp(RotaQuat[frame], RotaQuat[0], time);
            }

                RotaDest = Matrix.RotationQuaternion(RDest);

                // The result is composed as scale, then rotation, then translation.
                mResult = Matrix.Multiply(ScaleDest, RotaDest);
                mResult = Matrix.Multiply(mResult, Dest);

                return mResult;
        }

        /// <summary>
        /// マトリックスに変換してやる用
        /// </summary>
        public void CalcMat()
        {
            for (int i = 0; i < NumFlame; i++)
            {
                TransMat[i] = Matrix.Translation(TransKey[0].CalcedKeyData[i],
                                            TransKey[1].CalcedKeyData[i],
                                            TransKey[2].CalcedKeyData[i]);

                ScaleMat[i] = Matrix.Scaling(ScaleKey[0].CalcedKeyData[i],
                                            ScaleKey[1].CalcedKeyData[i],
                                            ScaleKey[2].CalcedKeyData[i]);
                // RotationYawPitchRoll takes angles in radians.
                RotaQuat[i] = Quaternion.RotationYawPitchRoll(RotaKey[0].CalcedKeyData[i],
                                            RotaKey[1].CalcedKeyData[i],
                                            RotaKey[2].CalcedKeyData[i]);
            }
        }

        public void AddFrame(int flamenum,DATATYPE type,DATAVEC vec, float param)
        {
            switch (type)
            {
                case DATATYPE.ROTE :
                    // Only the grids change here; the PosiData keys and matrix arrays are not
                    // updated.
                    this.Rotate[flamenum,(int)vec].param = param;
                    this.Rotate[flamenum, (int)vec].isenable = true;
                    break;

                case DATATYPE.SIZE :
                    this.Size[flamenum, (int)vec].param = param;
                    this.Size[flamenum, (int)vec].isenable = true;
                    break;

                case DATATYPE.POSI :
                    this.Position[flamenum, (int)vec].param = param;
                    this.Position[flamenum, (int)vec].isenable = true;
                    break;

                default : MessageBox.Show("入力した値に未対応です ObjectPosition::AddFrame()");
                    break;
            }
        }

        public void DeleteFrame(int flamenum)
        {

        }

        public IntSet GetCalcDataSet(DATATYPE type,DATAVEC vec,int keynum)
        {
            IntSet I;
            I.Low = 0;
            I.High = 0;
            // Any other type leaves this empty array, and indexing it below throws.
            FlameCalcData[,] A = new FlameCalcData[0,0];
            switch(type)
            {
                case DATATYPE.POSI :
                    A = Position;
                    break;
                case DATATYPE.ROTE :
                    A = Rotate;
                    break;
                case DATATYPE.SIZE :
                    A = Size;
                    break;
            }
            // Low is the last marked frame before keynum, and High is the first marked frame at or
            // after it; either stays 0 if none exists. With marks at 2, 5 and 9, keynum 6 gives
            // Low 5 and High 9, and keynum 5 gives 2 and 5.
            for(int i = 0;i < this.NumFlame;i++)
            {
                if (A[i, (int)vec].isenable)
                {
                    if (i < keynum)
                    {
                        I.Low = i;
                        continue;
                    }
                    else break;
                }
            }
            for (int i = keynum; i < this.NumFlame; i++)
            {
                if (A[i, (int)vec].isenable)
                {
                    I.High = i;
                    break;
                }
                else continue;
            }
            return I;
        }

        public struct IntSet
        {
            public int Low;
            public int High;
        }

        public class PosiData : IDisposable
        {
            /// <summary>
            /// KeyNum stays sorted ascending, with Data holding the value for each key at the same
            /// position.
            /// </summary>
            public List<int> KeyNum;
            public List<float> Data;
            public float[] CalcedKeyData;

            public PosiData(int numkey)
            {
                CalcedKeyData = new float[numkey];
                for(int i = 0; i < numkey;i++)
                {
                    CalcedKeyData[i] = 0;
                }
                KeyNum = new List<int>();
                Data = new List<float>();
                // Seeding keys at both ends gives every later Add a place to insert. A keynum past
                // the last key is then silently dropped.
                KeyNum.Add(0);
                Data.Add(0);
                KeyNum.Add(numkey - 1);
                Data.Add(0);
            }

            public void  Add(int keynum,float param)
            {
                // The list is empty only after End, and then the new key becomes the only one.
                if (KeyNum.Count == 0)
                {
                    KeyNum.Add(keynum);
                    Data.Add(param);
                }
                else
                {
                    for (int i = 0; i < KeyNum.Count; i++)
                    {
                        // An existing frame has its value replaced; otherwise the key is inserted
                        // before the first larger one, keeping the list sorted.
                        if (KeyNum[i] == keynum)
                        {
                            Data[i] = param;
                            break;
                        }
                        else if (KeyNum[i] > keynum)
                        {
                            KeyNum.Insert(i, keynum);
                            Data.Insert(i, param);
                            break;
                        }
                    }
                }
                this.CalcKeyData();
            }

            public void CalcKeyData()
            {
                for (int i = 0; i < KeyNum.Count - 1; i++)
                {
                    // Keys (0, 0) and (4, 2) give a = 0.5, so frames 0 to 3 get 0, 0.5, 1 and 1.5.
                    // The line after the loop then sets frame 4 to 2.
                    float a = (Data[i + 1] - Data[i]) / (KeyNum[i + 1] - KeyNum[i]);
                    int keyflame = 0;
                    for (int j = KeyNum[i]; j < KeyNum[i + 1]; j++)
                    {
                        CalcedKeyData[j] = Data[i] + a * keyflame;
                        keyflame++;
                    }
                }
                CalcedKeyData[KeyNum[KeyNum.Count - 1]] = Data[Data.Count - 1];     //最後のキー
            }

            public void GetKeyData(int numkey,float time)
            { 
            
            }


            public void Dispose()
            {
            }

            public void End()
            {
                // After clearing, CalcKeyData would fail on the empty lists until Add supplies a
                // key.
                KeyNum.Clear();
                Data.Clear();
            }
        }

    }





}
