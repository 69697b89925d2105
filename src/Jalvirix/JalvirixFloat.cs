/*
 * Animates a float along a keyframe list. SetData supplies a duration and a value for each
 * keyframe, and each Calc advances by the frame delta and linearly blends the current keyframe's
 * value toward the next one, with the last keyframe wrapping back to the first. SetRepeatNum sets
 * looping: -1, the default, loops forever, 0 stops after the first pass, and n runs n extra passes
 * before stopping. SetData must run before Calc, because Calc indexes its arrays.
 */
namespace Jalvirix
{
    /// <summary>
    /// Float型を可変にするクラス
    /// 指定した時間ごとの数値を記入し、Calcするごとにその数値に向かっていく。
    /// </summary>
    public class JalvirixFloat
    {
        private float Value = 0;

        /// <summary>
        /// Seconds elapsed inside the current keyframe. CurrentFrameNum indexes the keyframe, and
        /// CurrentRepeatFrameNum counts completed loops.
        /// </summary>
        private float CurrentTime = 0;
        private int CurrentFrameNum = 0;
        private int CurrentRepeatFrameNum = 0;

        private float[] FrameTime;
        private float[] FrameValue;

        private int NumFrameCount;
        private int NumRepaet = -1;

        private bool IsStop;

        // コンストラクタ－
        public JalvirixFloat()
        {
            this.FrameTime = new float[0]; 
            this.FrameValue = new float[0]; 
        }

       // 頻度数値/指定数値でデータを記入
        public void SetData(float[] frametime, float[] value)
        {
            // Both arrays take frametime's length, so value needs at least that many entries.
            this.NumFrameCount = frametime.Length;
            this.FrameTime = new float[this.NumFrameCount];
            this.FrameValue = new float[this.NumFrameCount];

            for(int i = 0; i < this.NumFrameCount ; ++i)
            {
              
                this.FrameTime[ i ] = frametime[ i ];
                this.FrameValue[ i ] = value[ i ];
            }
        }

        public void SetRepeatNum(int num)
        {
            this.NumRepaet = num;
        }

        // 現在の浮動小数（Float）を返す
        public float GetValue()
        {
            return this.Value;
        }

        // 現在の浮動小数（Float）を設定
        public void SetValue(float value)
        {
            this.Value = value;
        }

        /// <summary>
        /// 計測処理
        /// </summary>
        public void Calc()
        {
            if( this.IsStop == false)  this.CurrentTime += GV.P_System.GetDeltaTime(true);

            // Leftover time carries into the next keyframe so the timing does not drift; with a
            // 0.5 s keyframe and 0.52 s elapsed, 0.02 s carries over.
            if( this.CurrentTime >= this.FrameTime[ this.CurrentFrameNum ] ) 
            {
                this.CurrentTime -= this.FrameTime[ this.CurrentFrameNum ];
                ++this.CurrentFrameNum;

                if(this.CurrentFrameNum >= this.NumFrameCount) 
                {

                    // Stopping holds the last keyframe with its time at the full duration, so the
                    // held Value equals FrameValue[0], the end point of the wrap-around blend.
                    if (this.NumRepaet == 0 || (this.CurrentRepeatFrameNum == this.NumRepaet && this.NumRepaet != 0) )
                    {
                        this.IsStop = true;
                        this.CurrentFrameNum = this.NumFrameCount - 1;
                        this.CurrentTime = this.FrameTime[ this.CurrentFrameNum ];
                    }
                    else if( this.NumRepaet != -1 )
                    {
                        ++this.CurrentRepeatFrameNum;
                        this.CurrentFrameNum = 0;
                    }
                    else
                    {
                        this.CurrentFrameNum = 0;
                    }
                }
            }
            
            // time is the 0 to 1 fraction of the current keyframe; for example, 0.25 s into a 1 s
            // keyframe going from 10 to 30 gives 10*0.75 + 30*0.25 = 15.
            float time = this.CurrentTime / this.FrameTime[ this.CurrentFrameNum ];

            if( this.CurrentFrameNum != this.NumFrameCount - 1)
            {
                this.Value = this.FrameValue[ this.CurrentFrameNum ] * (1f - time) + this.FrameValue[ this.CurrentFrameNum + 1] * time;
            }
            else
            {
                // The last keyframe blends toward the first, which closes the loop.
                this.Value = this.FrameValue[ this.CurrentFrameNum ] * (1f - time) + this.FrameValue[ 0 ] * time;
            }
        }
    }
}
