/*
 * Collects the textures, effect sounds and music names a script creates, in lists made by the
 * constructor. End releases them: each texture and sound gets its own End call, then its slot is
 * nulled, and every list is emptied and set to null.
 */
using System.Collections.Generic;
using Microsoft.DirectX.DirectSound;

namespace Jalvirix
{
    /// <summary>
    /// スクリプト独自の変数を取り扱う
    /// </summary>
    public class Script_Varuable
    {

        /// <summary>
        /// インスタンス化したテクスチャを格納
        /// StartEventへの以降でListを解除
        /// </summary>
        public List<TexData> Tex;

        /// <summary>
        /// インスタンス化した効果音
        /// </summary>
        public List<Sound> EffectSound;

        /// <summary>
        /// 音楽
        /// MControllerで読み込んでいるので独自のやり方は不要だと思われる。
        /// 代わりにクリアするだけ
        /// </summary>
        public List<string> Music;

        /// <summary>
        /// 初期化
        /// </summary>
        public Script_Varuable()
        {
            this.Tex = new List<TexData>();
            this.EffectSound = new List<Sound>();
            this.Music = new List<string>();
        }

        /// <summary>
        /// End処理
        /// リストから削除する。
        /// </summary>
        public void End()
        {
            // Each list is nulled once handled, so these checks let a second End call pass without
            // touching a null list.
            if (this.Tex != null)
            {
                for (int i = 0; i < this.Tex.Count; i++)
                {
                    this.Tex[i].End();
                    // Drops the list's reference right after the texture's own End.
                    this.Tex[i] = null;

                }

                this.Tex.Clear();
                this.Tex = null;
            }

            if (this.EffectSound != null)
            {
                for (int i = 0; i < this.EffectSound.Count; i++)
                {
                    this.EffectSound[i].End();
                    this.EffectSound[i] = null;

                }

                this.EffectSound.Clear();
                this.EffectSound = null;
            }

            // Music holds only strings, so nothing is ended per item and the list is just cleared.
            if (this.Music != null)
            {
                this.Music.Clear();
                this.Music = null;
            }
        }
    }
}
