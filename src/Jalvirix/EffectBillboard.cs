/*
 * Plays keyframed billboard effects that are loaded from a folder. The loading constructor reads a
 * Shift_JIS main.dat with three header lines: the texture count, the effect count and a dest flag.
 * It builds one BillBoard per numbered PNG, then fills EffectData with one EffectFrame per effect
 * through SetEffectData(int), which reads from the shared SR reader while it is still open. Each
 * effect is a set of parallel per-frame arrays: texture, vertex set, duration, alpha, scale, next
 * effect and offset. Draw runs once per rendered frame: it advances time, steps frames, follows
 * next-effect links, then interpolates alpha, scale and position toward the following frame and
 * draws one BillBoard. SaveData writes the same layout back, so the loader and the writer must
 * stay in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.IO;

namespace Jalvirix
{
    /// <summary>
    /// Holds the textures, the effect list and one playback cursor (CurrentEffectNum,
    /// CurrentEffectFrameNum, CurrentEffectTime), so an instance plays one effect at a time.
    /// </summary>
    public class EffectBillboard:IDisposable
    {
        /// <summary>
        /// Indexed by the texture numbers stored in UseTexNum. Texture i is loaded from i.png under
        /// Path, and each texture gets 16 UV entries laid out as a 4-by-4 grid of 64-pixel cells.
        /// </summary>
        public BillBoard[] EffectTex;//テクスチャ
        /// <summary>
        /// Open only while the loading constructor runs. SetEffectData(int) reads from it, so that
        /// overload can only be used from inside the constructor.
        /// </summary>
        protected StreamReader SR;
        
        public List<EffectFrame> EffectData;
		public int CurrentEffectNum;//現在のアニメーション番号
		public int CurrentEffectFrameNum;//現在のアニメーションフレーム
		public float CurrentEffectTime;//現在のアニメーション時間
        public string Path = "";//エフェクトのフォルダーへのパス
        /// <summary>
        /// Last alpha computed by Draw. It is stored as float, but GetCurrentAlpha produces it as
        /// an int and it is passed on as an int.
        /// </summary>
        public float CurrentAlpha = 255;
        public float CurrentScale = 1.0f;
        /// <summary>
        /// Overwritten by every Draw with the interpolated per-frame offset, so a value set from
        /// outside does not survive the next draw.
        /// </summary>
        public Vector3 CurrentPosition;//現在の位置。0,0,0を基本とした描画になっている。予め設定したパスを見て動かしたい時必要

        /// <summary>
        /// Set by SetPosition and moved by PlusPosition, including the attack tracking in Draw. The
        /// drawn position is this value plus CurrentPosition.
        /// </summary>
        private Vector3 BasePosition;//ベースポジション。Draw関数ではこれを見て移動する
        protected bool IsDest;//error,角度　出力に関する処理 X180Y-90Z0で使うと面白い感じになるテクスチャ( ﾟ∀。)
        /// <summary>
        /// Set by SetAttackTarget and read by Draw to decide whether to move toward the target.
        /// Nothing in this class sets it back to false.
        /// </summary>
        private bool IsAttack;//攻撃時モーションをしているか

        /// <summary>
        /// Draw only checks for 0; any other value plays. Draw sets it to 0 itself when a finished
        /// frame's next-effect number is -2.
        /// </summary>
        protected int EffectState = 1;//0:ストップ、1:再生中
        /// <summary>
        /// Unit direction from BasePosition to the target at the moment SetAttackTarget was called.
        /// It is not recomputed as the effect moves.
        /// </summary>
        private Vector3 AttackVecPosition;//ターゲットをしていた場合方向ベクトルの格納
        private Vector3 AttackTargetPosition = Vector3.Empty;//攻撃の目標
        
        /// <summary>
        /// Builds an instance with no textures and no effects, and reads no file. It only makes
        /// sure an "effect" subfolder exists under path; Path itself is set to path.
        /// </summary>
        public EffectBillboard(string path,bool isempty)
        {
            BasePosition.X = 0;
            BasePosition.Y = 0;
            BasePosition.Z = 0;
            CurrentPosition.X = 0;
            CurrentPosition.Y = 0;
            CurrentPosition.Z = 0;
            if (System.IO.Directory.Exists(path + "/effect") == false)
            {
                System.IO.Directory.CreateDirectory(path + "/effect");
            }
            Path = path;
            EffectTex = new BillBoard[0];
            EffectData = new List<EffectFrame>();
        }
        /// <summary>
        /// エフェクトのパスを指定して生成
        /// </summary>
        /// <param name="path">エフェクトへのフォルダのパス</param>
		public EffectBillboard(string path)
		{
            BasePosition.X = 0;
            BasePosition.Y = 0;
            BasePosition.Z = 0;
            CurrentPosition.X = 0;
            CurrentPosition.Y = 0;
            CurrentPosition.Z = 0;
            Path = path;
            // Uses the same encoding as SaveData, so effect names written there read back
            // unchanged.
            SR = new StreamReader(Path + "/main.dat", System.Text.Encoding.GetEncoding("shift_jis"));

            //テクスチャ作成
            int numtex = int.Parse(SR.ReadLine());//テクスチャの数
            EffectTex = new BillBoard[numtex];
            // Textures are loaded from 0.png up to (numtex-1).png, so the files must be numbered
            // without gaps.
            for (int i = 0; i < numtex; i++)
            {
                EffectTex[i] = new BillBoard(Path + "/" + i.ToString() + ".png", 256, 16, 0.0f, 2f, 0f, 2f, 2f, false, true);
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // Cell index k + j*4 runs row by row. For example, j=1 and k=2 give index
                        // 6, with its top-left corner at (128, 64).
                        EffectTex[i].SetTexUV(k + j * 4, 64 * k, 64 * j, 64, 64);
                    }
                }
            }

            //エフェクトの数
            int numeffect = int.Parse(SR.ReadLine());
            // Only the exact text "dest" on the third line turns dest mode on; SaveData writes
            // "not dest" otherwise. This runs after the textures exist, so SetIsDest reaches all
            // of them.
            if (SR.ReadLine() == "dest")
            {
                SetIsDest(true);
            }
            EffectData = new List<EffectFrame>();
            for (int i = 0; i < numeffect; i++)
            {
                // A placeholder is added first so that index i exists. SetEffectData(i) then
                // replaces it with a newly read frame.
                EffectData.Add(new EffectFrame());
                SetEffectData(i);
            }
            // Once SR is closed here, SetEffectData(int) can no longer read.
            SR.Close();
            SR.Dispose();
        }

        /// <summary>
        /// エフェクトの状態を設定する
        /// </summary>
        /// <param name="state">1で再生中、0でストップ</param>
        public void SetEffectState(int state)
        {
            EffectState = state;
        }
        /// <summary>
        /// テクスチャを追加する
        /// </summary>
        /// <param name="path">追加するテクスチャのパス</param>
        public void AddTexture(string path)
        {
            // The new texture takes the next number: with 3 textures it is copied to 3.png,
            // overwriting any file of that name. This keeps file names in step with array indexes,
            // as the loader expects.
            int num = GetNumTex();
            System.IO.File.Copy(path, Path + "/" + num+".png", true);
            // The array grows by one by copying into a new array; the existing BillBoard objects
            // are kept, not recreated.
            BillBoard[] lebil = EffectTex;
            EffectTex = new BillBoard[lebil.Length + 1];
            for(int i = 0; i < lebil.Length; i++)
            {
                EffectTex[i] = lebil[i];
            }
            // The new BillBoard is built from the given source path, with the same arguments and
            // 4-by-4 UV grid as in the loading constructor.
            EffectTex[lebil.Length] = new BillBoard(path, 256, 16, 0.0f, 2f, 0f, 2f, 2f, false, true);
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    EffectTex[lebil.Length].SetTexUV(j + i * 4, 64 * j, 64 * i, 64, 64);
                }
            }
        }

        /// <summary>
        /// 指定した数値からタイムで補完した現在の透明度を返す
        /// </summary>
        /// <param name="effectnum">再生を始めた効果番号</param>
        /// <param name="framenum">現在のフレーム</param>
        /// <param name="time">タイマー</param>
        /// <param name="isroop">ループするか</param>
        /// <returns>現在の透明度</returns>
        public int GetCurrentAlpha(int effectnum,int framenum,float time, bool isroop)
        {
            // Interpolates linearly from this frame's alpha toward the next frame's by the
            // fraction time / frame duration. Example: alphas 255 then 0, duration 0.5, time 0.25
            // give 255 + (-255 * 0.5) = 127.5, truncated to 127.
            int current_a = 0;
            // The last frame has no frame+1, so it is handled separately. Looping blends toward
            // frame 0; not looping returns the last value unchanged.
            if (framenum == EffectData[effectnum].NumFrame - 1)
            {
                //最後フレームでは初期に設定した値を出す。ループで無ければそのまま出す
                if (isroop == false)
                {
                    current_a = EffectData[effectnum].UseAlpha[framenum];
                }
                else
                {
                    /*求め方
                     * 滑らかにつなげるなとらば配列の最初と最後を参照する必要があるので、1000からの360まで動かすならば1000-1360=360が増える変化量になる。
                     * またこの変化量を一フレームが持つ時間で割り現在のタイマーの値をかけることによって接続が滑らかになる(戒め・あんまりいじらないで)
                     */
                    int a1 = EffectData[effectnum].UseAlpha[0] - EffectData[effectnum].UseAlpha[framenum];
                    float frametime = EffectData[effectnum].UseFrameTime[framenum];
                    float d = time / frametime;
                    current_a = (int)(EffectData[effectnum].UseAlpha[framenum] + a1 * d);
                }
            }
            else
            {
                int a1 = EffectData[effectnum].UseAlpha[framenum + 1] - EffectData[effectnum].UseAlpha[framenum];
                float frametime = EffectData[effectnum].UseFrameTime[framenum];
                // d is 0 at the start of a frame and stays below 1 when called from Draw, because
                // Draw resets the time once it reaches the duration.
                float d = time / frametime;
                current_a = (int)(EffectData[effectnum].UseAlpha[framenum] + a1 * d);
            }
            return current_a;
        }
        /// <summary>
        /// 指定した数値からタイムで補完した現在の拡縮量を返す
        /// </summary>
        /// <param name="effectnum">再生を始めた効果番号</param>
		/// <param name="framenum">現在のフレーム</param>
		/// <param name="time">現在の時間</param>
        /// <param name="isroop">ループするかどうか</param>
		/// <returns>現在の拡縮量</returns>
        public float GetCurretScale(int effectnum, int framenum, float time, bool isroop)
        {
            // Same interpolation as GetCurrentAlpha, but kept in float with no truncation. Scales
            // 1.0 then 2.0 with duration 1.0 at time 0.25 give 1.25. The initial 1.0 is
            // overwritten on every branch.
            float current = 1.0f;
            if (framenum == EffectData[effectnum].NumFrame - 1)
            {
                //最後フレームでは初期に設定した値を出す。ループで無ければそのまま出す
                if (isroop == false)
                {
                    current = EffectData[effectnum].UseScale[framenum];
                }
                else
                {
                    /*求め方
                     * 滑らかにつなげるなとらば配列の最初と最後を参照する必要があるので、1000からの360まで動かすならば1000-1360=360が増える変化量になる。
                     * またこの変化量を一フレームが持つ時間で割り現在のタイマーの値をかけることによって接続が滑らかになる(戒め・あんまりいじらないで)
                     */
                    float a1 = EffectData[effectnum].UseScale[0] - EffectData[effectnum].UseScale[framenum];
                    float frametime = EffectData[effectnum].UseFrameTime[framenum];
                    float d = time / frametime;
                    current = EffectData[effectnum].UseScale[framenum] + a1 * d; ;
                }
            }
            else
            {
                float a1 = EffectData[effectnum].UseScale[framenum + 1] - EffectData[effectnum].UseScale[framenum];
                float frametime = EffectData[effectnum].UseFrameTime[framenum];
                float d = time / frametime;
                current = EffectData[effectnum].UseScale[framenum] + a1 * d; ;
            }
            return current;
        }
        /// <summary>
        /// 指定した数値からタイムで補完した現在の位置を返す
        /// </summary>
        /// <param name="effectnum">どのエフェクトの動きか</param>
        /// <param name="framenum">現在のフレーム</param>
        /// <param name="time">現在の時間</param>
        /// <param name="isroop">ループするかどうか</param>
        /// <returns>現在の位置</returns>
        public Vector3 GetCurrentPosition(int effectnum,int framenum, float time, bool isroop)
        {
            // Same scheme applied per component. Offsets (0,0,0) then (4,0,2) with duration 2 at
            // time 1 give (2,0,1). The result is an offset that Draw adds to BasePosition.
            Vector3 current = new Vector3();
            if (framenum == EffectData[effectnum].NumFrame - 1)
            {
                //最後フレームでは初期に設定した値を出す。ループで無ければそのまま出す
                if (isroop == false)
                {
                    current = EffectData[effectnum].UsePosition[framenum];
                }
                else
                {
                    /*求め方
                     * 滑らかにつなげるなとらば配列の最初と最後を参照する必要があるので、1000からの360まで動かすならば1000-1360=360が増える変化量になる。
                     * またこの変化量を一フレームが持つ時間で割り現在のタイマーの値をかけることによって接続が滑らかになる(戒め・あんまりいじらないで)
                     */
                    Vector3 p1 = EffectData[effectnum].UsePosition[0] - EffectData[effectnum].UsePosition[framenum];
                    float frametime = EffectData[effectnum].UseFrameTime[framenum];
                    p1.X = p1.X * (time / frametime);
                    p1.Y = p1.Y * (time / frametime);
                    p1.Z = p1.Z * (time / frametime);
                    current = EffectData[effectnum].UsePosition[framenum] + p1;
                }
            }
            else
            {
                Vector3 p1 = EffectData[effectnum].UsePosition[framenum + 1] - EffectData[effectnum].UsePosition[framenum];
                float frametime = EffectData[effectnum].UseFrameTime[framenum];
                p1.X = p1.X * (time / frametime);
                p1.Y = p1.Y * (time / frametime);
                p1.Z = p1.Z * (time / frametime);
                current = EffectData[effectnum].UsePosition[framenum] + p1;
            }
            return current;
        }
        /// <summary>
        /// 攻撃時などに使うターゲットを設定し動かす
        /// </summary>
        /// <param name="target">ターゲットの場所</param>
        public void SetAttackTarget(Vector3 target)
        {
            IsAttack = true;
            // Uses BasePosition as it is now, so SetPosition must be called before this for the
            // direction to start from the effect's real position.
            AttackVecPosition = target - BasePosition;
            AttackVecPosition.Normalize();
        }
        /// <summary>
        /// Raw lookup of a frame's next-effect entry. In Draw, -1 means carry on, -2 means stop,
        /// and any other value switches to that effect.
        /// </summary>
        public int GetNextEffectNum(int effectnum,int framenum)
        {
            return EffectData[effectnum].UseNextEffectNum[framenum];
        }
        public void AddNewEffectData()
        {
            EffectFrame ef = new EffectFrame();
            // The new effect has zero frames, so Draw returns -1 for it until frames are supplied
            // through SetEffectData.
            ef.MakeEmptyFrameData();
            EffectData.Add(ef);
        }
		/// <summary>
		/// エフェクトの番号の切り替え,アニメーションフレームとアニメーション時間を0にしている
		/// </summary>
		/// <param name="animnum">切り替えエフェクト</param>
		public void ChangeAnimNum(int animnum)
		{
			// animnum must be a valid index into EffectData, because Draw indexes with it directly
			// on its next call.
			CurrentEffectNum = animnum;
			CurrentEffectFrameNum = 0;
			CurrentEffectTime = 0;
		}
        /// <summary>
        /// エフェクトデータを設定をする
        /// </summary>
        /// <param name="effectnum"></param>
        /// <param name="type"></param>
        /// <param name="texnum"></param>
        /// <param name="vertnum"></param>
        /// <param name="frametime"></param>
        /// <param name="alpha"></param>
        /// <param name="scale"></param>
        /// <param name="next"></param>
        /// <param name="position"></param>
        public void SetEffectData(int effectnum, int type, int[] texnum, int[] vertnum, float[] frametime, int[] alpha, float[] scale, int[] next, Vector3[] position)
        {
            // The frame count comes from texnum's length, so every other array must be at least
            // that long. The arrays are stored by reference, so later changes to them by the
            // caller show up here.
            EffectData[effectnum].NumFrame = texnum.Length;
            EffectData[effectnum].EffectType = (EffectFrame.EFFECT_TYPE)type;
            EffectData[effectnum].UseTexNum.Initialize();
            EffectData[effectnum].UseVertNum.Initialize();
            EffectData[effectnum].UseFrameTime.Initialize();
            EffectData[effectnum].UseTexNum = texnum;
            EffectData[effectnum].UseVertNum = vertnum;
            EffectData[effectnum].UseFrameTime = frametime;
            EffectData[effectnum].UseAlpha = alpha;
            EffectData[effectnum].UseScale = scale;
            EffectData[effectnum].UseNextEffectNum = next;
            EffectData[effectnum].UsePosition = position;
        }
        /// <summary>
        /// 回転をしない板ポリにする事
        /// </summary>
        /// <param name="isdest">回転をしない板ポリにするか</param>
        public void SetIsDest(bool isdest)
        {
            // Reaches only the textures present now. A texture added later through AddTexture is
            // created without this setting.
            IsDest = isdest;
            for(int i = 0; i < EffectTex.Length; i++)
            {
                EffectTex[i].SetIsDest(isdest);
            }
        }
        public bool GetIsDest()
        {
            return IsDest;
        }
        /// <summary>
        /// データの保存
        /// </summary>
        public void SaveData()
        {
            // Overwrites main.dat (append is false) in the layout the loading constructor reads:
            // the two counts, the dest line, then for each effect its name, type, frame count and
            // seven lines per frame.
            StreamWriter sw = new StreamWriter(Path + "/main.dat",false, System.Text.Encoding.GetEncoding("shift_jis"));
			//テクスチャの量とエフェクト量
            sw.WriteLine(EffectTex.Length);
			sw.WriteLine(EffectData.Count);
            //サイズ、回転の形
            if (IsDest)
            {
                sw.WriteLine("dest");
            }
            else
            {
                sw.WriteLine("not dest");
            }
            //本体
            for (int i = 0; i < EffectData.Count; i++)
            {
                sw.WriteLine(EffectData[i].EffectName);
                sw.WriteLine((int)EffectData[i].EffectType);
                sw.WriteLine(EffectData[i].NumFrame);
                for (int j = 0; j < EffectData[i].NumFrame; j++)
                {
                    sw.WriteLine(EffectData[i].UseTexNum[j].ToString());
                    sw.WriteLine(EffectData[i].UseVertNum[j].ToString());
                    sw.WriteLine(EffectData[i].UseFrameTime[j].ToString());
                    sw.WriteLine(EffectData[i].UseAlpha[j].ToString());
                    sw.WriteLine(EffectData[i].UseScale[j].ToString());
                    sw.WriteLine(EffectData[i].UseNextEffectNum[j].ToString());
                    // The position goes on one space-separated line, matching the Split(' ') in
                    // SetEffectData(int).
                    sw.WriteLine(EffectData[i].UsePosition[j].X.ToString() + " " +
                        EffectData[i].UsePosition[j].Y.ToString() + " " +
                        EffectData[i].UsePosition[j].Z.ToString());
                }
            }
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// エフェクトが収まっているか
        /// </summary>
        /// <returns>収まっていたらtrue</returns>
        public bool GetIsEffectOutOfWindow()
        {
            return true;
        }
        /// <summary>
        /// 次のフレームを描く
        /// </summary>
        public int Draw()
        {
            // An effect with no frames draws nothing and returns -1, the same value returned when
            // playback is stopped.
            if (EffectData[CurrentEffectNum].NumFrame == 0)
            {
                return -1;
            }

            if(EffectState == 0)
            {
                return -1;
            }
            //タイマ加算
            CurrentEffectTime += GV.P_System.GetDeltaTime(true);
            //タイマーマックス値なら変更
            if (EffectData[CurrentEffectNum].UseFrameTime[CurrentEffectFrameNum] <= CurrentEffectTime)
            {
                // Time restarts at 0 instead of carrying over the overshoot, so a long delta
                // advances at most one frame per call.
                CurrentEffectTime = 0f;
                // endframe keeps the frame that just finished, because its next-effect entry
                // decides what follows. -2 stops playback from the next call on (this call still
                // draws), -1 keeps the current effect, and any other value restarts at frame 0 of
                // that effect.
                int endframe = CurrentEffectFrameNum;
                CurrentEffectFrameNum ++;
                //フレーム番号更新
                if (CurrentEffectFrameNum >= EffectData[CurrentEffectNum].NumFrame)
                {
                    // Wrapping to frame 0 makes an effect whose last frame holds -1 loop.
                    CurrentEffectFrameNum = 0;
                }
                //エフェクト番号更新（描き終わったフレームの値で）
                if (EffectData[CurrentEffectNum].UseNextEffectNum[endframe] == -2)
                {
                    //停止して終了
                    SetEffectState(0);
                }
                else if (EffectData[CurrentEffectNum].UseNextEffectNum[endframe] != -1)
                {
                    //-2以上の数字が有ればアニメーション変更
                    ChangeAnimNum(EffectData[CurrentEffectNum].UseNextEffectNum[endframe]);
                }
            }
            // Read after any frame or effect change, so these values belong to the frame about to
            // be shown.
            int texnum = EffectData[CurrentEffectNum].UseTexNum[CurrentEffectFrameNum];
            int vertnum = EffectData[CurrentEffectNum].UseVertNum[CurrentEffectFrameNum];
            //透明度
            CurrentAlpha = GetCurrentAlpha(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            EffectTex[texnum].SetAlpha((int)CurrentAlpha);
            //拡縮量
            CurrentScale = GetCurretScale(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            EffectTex[texnum].SetScale(CurrentScale);
            //座標
            //追尾するならここで
            if (EffectData[CurrentEffectNum].EffectType == EffectFrame.EFFECT_TYPE.ATTACK_WEAPON && IsAttack == true)
            {
                /*attacktargetvecposition計算
                 * 1.持っているモーションのターゲット量を計算する-ずれ幅を求める(現モーションの終了ターゲット位置)
				 * 2.モーション有りモデルは敵のベクトルを単位化する(方向だけを求める)
				 * 3.攻撃時モーションターゲット量は60で固定、ターゲットのずれ幅/60をして30frame後に攻撃モーションターゲットと被ている状態になる
                 * wldmatに加える時は入れずに別の変数として保存しておく事
                 */
                PlusPosition(AttackVecPosition.X / 60, AttackVecPosition.Y / 60, AttackVecPosition.Z / 60);
            }
			// Just before this, an ATTACK_WEAPON effect with a target moves BasePosition by one
			// sixtieth of the unit direction on each call. After 60 calls it has moved one unit
			// along that direction.
			CurrentPosition = GetCurrentPosition(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            // The drawn position is BasePosition plus the interpolated offset, so UsePosition
            // values are relative to where the effect was placed.
            EffectTex[texnum].ChangePosition(BasePosition.X + CurrentPosition.X,
                BasePosition.Y + CurrentPosition.Y, BasePosition.Z + CurrentPosition.Z);
            EffectTex[texnum].ChangeUseVertexNum(vertnum);
            EffectTex[texnum].Draw();
            // Returns the frame number just drawn, which lets a caller notice the wrap back to 0.
            return CurrentEffectFrameNum;
        }
        /// <summary>
        /// エフェクトの位置を設定する
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public void SetPosition(float x, float y, float z)
        {
            BasePosition.X = x;
            BasePosition.Y = y;
            BasePosition.Z = z;
        }
        /// <summary>
        /// エフェクトの位置を加算する
        /// </summary>
        /// <param name="dx">加算するX</param>
        /// <param name="dy">加算するY</param>
        /// <param name="dz">加算するZ</param>
        public void PlusPosition(float dx, float dy, float dz)
        {
            // Draw also calls this for attack tracking, so both movements add up on BasePosition.
            BasePosition.X += dx;
            BasePosition.Y += dy;
            BasePosition.Z += dz;
        }
        /// <summary>
        /// エフェクトデータの設定
        /// </summary>
        /// <param name="effectnum">エフェクトの番号</param>
        public void SetEffectData(int effectnum)
        {
            // Each field is one line, in order. int.Parse and float.Parse throw on a malformed
            // line, and also on the null that ReadLine returns at end of file.
            EffectData[effectnum] = new EffectFrame();
            EffectData[effectnum].EffectName = SR.ReadLine();
            EffectData[effectnum].EffectType = (EffectFrame.EFFECT_TYPE)int.Parse(SR.ReadLine());
            EffectData[effectnum].NumFrame = int.Parse(SR.ReadLine());
            // All seven per-frame arrays get NumFrame entries, which keeps them parallel.
            EffectData[effectnum].UseTexNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseVertNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseFrameTime = new float[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseAlpha = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseScale = new float[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseNextEffectNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UsePosition = new Vector3[EffectData[effectnum].NumFrame];
            

            for (int i = 0; i < EffectData[effectnum].NumFrame; i++)
            {
                EffectData[effectnum].UseTexNum[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseVertNum[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseFrameTime[i] = float.Parse(SR.ReadLine());
                EffectData[effectnum].UseAlpha[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseScale[i] = float.Parse(SR.ReadLine());
                EffectData[effectnum].UseNextEffectNum[i] = int.Parse(SR.ReadLine());
                // The line must hold three numbers separated by single spaces; a doubled space
                // produces an empty part and float.Parse throws.
                string[] p = SR.ReadLine().Split(' ');
                EffectData[effectnum].UsePosition[i].X = float.Parse(p[0]);
                EffectData[effectnum].UsePosition[i].Y = float.Parse(p[1]);
                EffectData[effectnum].UsePosition[i].Z = float.Parse(p[2]);
            }
        }
        /// <summary>
        /// テクスチャの量を返す
        /// </summary>
        /// <returns></returns>
        public int GetNumTex()
        {
            return EffectTex.Length;
        }
        public int GetNumEffect()
        {
            return EffectData.Count;
        }
		public EffectFrame.EFFECT_TYPE GetEffectType(int num)
		{
            return EffectData[num].EffectType;
        }
        public int GetUseFrameNum(int num)
        {
            return EffectData[num].NumFrame;
        }
        public void SetEffectName(int num,string name)
        {
            EffectData[num].EffectName = name;
        }
        public string GetEffectName(int num)
        {
            return EffectData[num].EffectName;
        }
        /// <summary>
        /// 使われているテクスチャの番号
        /// </summary>
        /// <param name="effectnum"></param>
        /// <param name="framenum"></param>
        /// <returns></returns>
        public int GetUseTexNum(int effectnum,int framenum)
        {
            return EffectData[effectnum].UseTexNum[framenum];
        }
        /// <summary>
        /// 使われている頂点数
        /// </summary>
        /// <param name="effectnum"></param>
        /// <param name="framenum"></param>
        /// <returns></returns>
        public int GetUseVertNum(int effectnum,int framenum)
        {
            return EffectData[effectnum].UseVertNum[framenum];
        }
        public float GetUseFrameTime(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseFrameTime[framenum];
        }
        public int GetUseAlpha(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseAlpha[framenum];
        }
        public float GetUseScale(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseScale[framenum];
        }
        public int GetUseNextEffectNum(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseNextEffectNum[framenum];
        }
        /// <summary>
        /// xyz 0, 1 and 2 select X, Y and Z; any other value returns -1.
        /// </summary>
        public float GetUsePosition(int effectnum, int framenum,int xyz)
        {
            switch (xyz)
            {
                case 0:return EffectData[effectnum].UsePosition[framenum].X;
                case 1:return EffectData[effectnum].UsePosition[framenum].Y;
                case 2: return EffectData[effectnum].UsePosition[framenum].Z;
            }
            return -1;
        }
        public void ChangeEffectPosition(int num1,int num2)
        {
            // Whichever index is larger, the effect there moves to the smaller index and the ones
            // in between shift up by one: [A,B,C,D] with (1,3) or (3,1) becomes [A,D,B,C]. Equal
            // indexes leave the list as it was. Next-effect numbers stored in frames keep their
            // old values.
            EffectFrame tmpeffect = null;
            if (num1 < num2)
            {
                tmpeffect = EffectData[num2];
                // Remove finds the frame by reference, which is the object just taken from that
                // index.
                EffectData.Remove(tmpeffect);
                EffectData.Insert(num1, tmpeffect);
                return;
            }
            tmpeffect = EffectData[num1];
            EffectData.Remove(tmpeffect);
            EffectData.Insert(num2, tmpeffect);
        }
		public void DeleteEffectData(int num)
		{
            // Playback is reset to effect 0 before removal so Draw stops indexing an entry that is
            // removed or shifted.
            CurrentEffectFrameNum = 0;
            CurrentEffectNum = 0;
            CurrentEffectTime = 0;
            EffectData.RemoveAt(num);
		}

        public void Dispose()
        {
            
        }

        /// <summary>
        /// 1フレーム単位で使ったエフェクトの番号,座標など
        /// </summary>
        public class EffectFrame : IDisposable
        {
            /// <summary>
            /// Of these, only ATTACK_WEAPON changes Draw's behaviour, by turning on target
            /// tracking.
            /// </summary>
            public enum EFFECT_TYPE
            {
                NORMAL,
                ATTACK_WEAPON,
                AFTERHIT
            }
            public string EffectName = "";
            /// <summary>
            /// Must equal the length of every Use* array; Draw, SaveData and the loader all loop or
            /// index by it.
            /// </summary>
            public int NumFrame;//モーションのフレーム数
            public EFFECT_TYPE EffectType;//エフェクトタイプの取得、アタックか通常など
            public int[] UseTexNum;//使われているテクスチャの配列番号
            public int[] UseVertNum;//使われている頂点データの配列番号
            public float[] UseFrameTime;//Nフレーム目を何秒見せるか
            public int[] UseAlpha;//そのフレームの透明度
            public Vector3[] UsePosition;//Xフレーム目で初期値からどれだけ動いたか
            public float[] UseScale;//Nフレーム目の拡縮量
            public int[] UseNextEffectNum;//Nフレーム目が終わったら次に再生するエフェクト番号

            /// <summary>
            /// Starts with zero frames and empty arrays, so Draw returns -1 for it until frame data
            /// is set.
            /// </summary>
            public EffectFrame()
            {
                NumFrame = 0;
                UseTexNum = new int[0];
                UseVertNum = new int[0];
                UseFrameTime = new float[0];
                UseAlpha = new int[0];
                UsePosition = new Vector3[0];
                UseScale = new float[0];
                UseNextEffectNum = new int[0];
            }
            /// <summary>
            /// Writes five of the per-frame arrays and leaves alpha and next-effect as they are.
            /// framenum must already be inside the arrays, because nothing here resizes them.
            /// </summary>
            public void SetData(int framenum, int texnum, int vertneum, float time, Vector3 positon, float scale)
            {
                UseTexNum[framenum] = texnum;
                UseVertNum[framenum] = vertneum;
                UseFrameTime[framenum] = time;
                UsePosition[framenum] = positon;
                UseScale[framenum] = scale;
            }
            /// <summary>
            /// フレームのデータを開けて初期化をする
            /// </summary>
            public void MakeEmptyFrameData()
            {
                // AddNewEffectData calls this on a new frame, so in practice it only adds the name
                // NoName and swaps in fresh empty arrays.
                EffectName = "NoName";
                UseTexNum = new int[0];
                UseVertNum = new int[0];
                UseFrameTime = new float[0];
                UsePosition = new Vector3[0];
                UseScale = new float[0];
                UseNextEffectNum = new int[0];
            }
            public void End()
            {
                UseTexNum.Initialize();
                UseVertNum.Initialize();
                UseFrameTime.Initialize();
            }
            public void Dispose()
            {
                
            }
        }
    }
    
}
