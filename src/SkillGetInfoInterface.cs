/*
 * Shows a banner that slides down from the top edge, holds, and slides back up. SetSkillGetMessage
 * builds the text and sets Timer to 0, and Draw advances Timer by the delta time. During the first
 * unit Y goes from -32 to 0, it stays at 0 until 5, goes back to -32 by 6, and then Timer returns
 * to -1 and nothing is drawn until the next SetSkillGetMessage. When s_gekiha is true, the text
 * comes from the SEIRYOKU data at column CL8G.GameLevel + EXTRA_LAST_SKILL_EASY; otherwise tar_num
 * indexes the two arrays below.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Jalvirix;
using Jalvirix.Master;

namespace RendaVia
{
    public class SkillGetInfoInterface : IDisposable
    {
        /// <summary>
        /// This array and GetToshiSkillName have eleven entries each and are read with the same
        /// index, so entry i of one pairs with entry i of the other and tar_num must be 0 to 10.
        /// </summary>
        string[] GekihaToshi = new string[]{
                "ブラーメン", "パッセ", "ルーネ", "ドヴェイス", "南ドヴェイス" , "ベリュマール" ,
                "ウェルミス" , "ホーウェイ" , "ノマノス" , "アノイル" , "古都レイヴィン"};
        string[] GetToshiSkillName = new string[]{
                "侍&魔剣士:初期雇用可","屯田兵:初期雇用可","開拓民&砲兵:初期雇用可","狙撃手:初期雇用可","弓使い&狩人:初期雇用可","僧兵&重装兵:初期雇用可",
                "工作員:初期雇用可","魔術師&幻術師:初期雇用可","歩兵&援護兵:初期雇用可","魔女&補給部隊:初期雇用可","忍者&魔工匠:初期雇用可"};
        public Tex2D[] BackTex;
        float Timer = -1;
        public TextDraw MessageText;
        string TextData = "";
        int Y_Posi = 0;

        public SkillGetInfoInterface()
        {
            this.BackTex = new Tex2D[2];
            this.BackTex[0] = new Tex2D((int)TEXUP.PLAY_STATUS_TEX, 2, 1, 0, 0, 256, 64);
            this.BackTex[0].SetTexUV(0, 0, 199, 256, 64);
            this.BackTex[1] = new Tex2D((int)TEXUP.PLAY_STATUS_TEX, 2, 1, 256, 0, 128, 64);
            this.BackTex[1].SetTexUV(0, 256, 199, 128, 64);

            this.MessageText = new TextDraw(false, 12, System.Drawing.Color.Yellow, 3, 5, 100, false);
        }

        public void SetSkillGetMessage(bool s_gekiha, int tar_num)
        {
            this.Timer = 0;
            if (s_gekiha)
            {
                this.TextData = MD.GetName(DDT.SEIRYOKU, tar_num) + "の最終拠点を占拠！\n「" + GAMEDATA.DATA[(int)TEXT_LOAD.SEIRYOKU][tar_num, (int)TEXT_SEIRYOKU.NAME]
                    + GAMEDATA.DATA[(int)TEXT_LOAD.SEIRYOKU][tar_num, CL8G.GameLevel + (int)TEXT_SEIRYOKU.EXTRA_LAST_SKILL_EASY]
                    + "」が発動可能になりました";
            }
            else
            {
                this.TextData = GekihaToshi[tar_num] + "を占拠！\n「" + this.GetToshiSkillName[tar_num] + "」が発動可能になりました";

            }
        }

        public void Draw()
        {
            if (Timer == -1)
            {
                return;
            }
            this.Timer += GV.P_System.GetDeltaTime(false);
            if (Timer < 1)
            {
                // Example: at Timer 0.5, Y_Posi is -32 + 16 = -16, halfway down.
                this.Y_Posi = -32 + (int)(32.0f * (Timer) / 1.0f);
            }
            else if (Timer >= 1 && Timer < 5)
            {
                this.Y_Posi = 0;
            }
            else if (Timer >= 5 && Timer <= 6)
            {
                // Example: at Timer 5.5, Y_Posi is -16, halfway back up.
                this.Y_Posi = (int)(-32.0f * (Timer - 5) / 1.0f);
            }
            else if (Timer > 6)
            {
                this.Timer = -1;
                return;
            }


            for (int i = 0; i < this.BackTex.Length; i++)
            {
                // The 256-wide slice goes at x 0 and the 128-wide one at x 256, both 4 pixels
                // above Y_Posi, while the text sits 5 pixels below it.
                this.BackTex[i].ChangePosition(i * 256, this.Y_Posi - 4);
                this.BackTex[i].Draw();
            }
            this.MessageText.SetMessage(this.TextData, false);
            this.MessageText.ChangePosition(3, this.Y_Posi + 5);
            this.MessageText.Draw();

        }

        public void End()
        {
            if (this.BackTex != null)
            {
                for (int i = 0; i < this.BackTex.Length; i++)
                {
                    this.BackTex[i].End();
                }
            }
            if (this.MessageText != null)
            {
                this.MessageText.End();
            }
            Dispose();
        }

        public void Dispose()
        {

        }
    }
}
