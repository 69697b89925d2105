/*
 * A Jalvirix.Task that runs the opening and ending scenes as a step machine. The constructor fills
 * MainFunc with seven steps, and each step moves to another by assigning FuncNumber. Wait_0 reads
 * the current main mode and sets things up: the opening goes through a fade-in (1), click-through
 * pages (2) and a fade-out (3) that requests GAMESTART. The ending is chosen from ScenarioNum and
 * AllGame_NumPlay: scenario 4 fades in (6) and then pages through several images in step 4; the
 * other endings show one page in step 4, and AllGame_NumPlay 4 goes straight to the title.
 * FadeOutAlpha, ChangePageTimer, CurOpeningBackTexNum, EndingType and the textures are shared by
 * all steps.
 */
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Jalvirix;
using Jalvirix.Master;

namespace RendaVia
{
    public class OpeningEndingController : Jalvirix.Task
    {
        public OpeningEndingController()
            : base()
        {
            //main_func の member　には　FuncNumber　を入力する
            this.MainFunc = new taskMainFunc[7];
            this.MainFunc[0] = this.Wait_0;
            this.MainFunc[1] = this.Opening_FadeIn_1;
            this.MainFunc[2] = this.Opening_2;
            this.MainFunc[3] = this.Opening_FadeOut_3;
            this.MainFunc[4] = this.Ending_4;
            this.MainFunc[5] = this.Select_5;
            this.MainFunc[6] = this.LastEndingFadeIn_6;
            // Stretches a 2 by 2 texel patch at (10, 40) over a 1024 square; Ending_4 fades it in
            // behind the ending image.
            this.WhiteBackTexture = new Tex2D((int)TEXUP.PLAY_STATUS_TEX, 1, 0, 0, 1024, 1024);
            this.WhiteBackTexture.SetTexUV(0, 10, 40, 2, 2);
        }
        public void Wait_0()
        {
            MAINMODE ma_mode = CL8MC.GetCurMMode();
            MAINMODE ma_mode_next = CL8MC.GetNextMMode();
            int s_mode = CL8MC.GetCurSMode();
            // CurEventTime keeps growing by the delta time but is held at 120.
            GAMEDATA.CurEventTime += GV.P_System.GetDeltaTime(true);
            if (GAMEDATA.CurEventTime > 120)
            {
                GAMEDATA.CurEventTime = 120;
            }
            if (ma_mode == MAINMODE.OP_ED_EVENT)
            {
                switch (s_mode)
                {
                    // Both opening images start at alpha 0. The negative ChangePageTimer starts a
                    // pause in step 1 before the fade begins.
                    case (int)SUBMODE.OPMODE_0:
                        this.CurOpeningBackTexNum = 0;
                        this.FadeOutAlpha = 0;
                        this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "setumei10.png", 1024, 1024, 190, 115, 1024, 1024);
                        this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                        this.EventTex_Back.ChangeAlpha((int)this.FadeOutAlpha);
                        this.EventTex = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "op.png", 512, 512, 540, 140, 512, 512);
                        this.EventTex.SetTexUV(0, 0, 0, 512, 512);
                        this.EventTex.ChangeAlpha((int)this.FadeOutAlpha);
                        this.ChangePageTimer = -0.5f;
                        this.FuncNumber = 1;
                        this.EventTex_Back.Draw();
                        this.EventTex.Draw();
                        break;
                    default:
                        MessageBox.Show("実装されていない処理番号です：" + s_mode.ToString());
                        break;
                }
            }
            else if (ma_mode == MAINMODE.ENDING && CL8G.ScenarioNum == 4) //真・ラスト//
            {
                GV.VARIABLE.MControl.SetDataAndPlay("data/sound/aruharetahinoumi.mp3", true);
                this.CurOpeningBackTexNum = 0;
                this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX,
                    DIRECTORY_DEF.EVENTTEX_PATH + "end0.png", 1024, 1024, 190, 115, 1024, 1024);
                this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                this.FadeOutAlpha = 0;
                // Step 6 fades the first image in from alpha 0, and EndingType 3 selects the
                // several-page path in Ending_4.
                this.FuncNumber = 6;
                this.EndingType = 3;
            }
            else if (ma_mode == MAINMODE.ENDING && GAMEDATA.AllGame_NumPlay == 4)
            {
                // With AllGame_NumPlay 4 no ending is shown: the title logo mode is requested and
                // the idle values are set back at once.
                this.FadeOutAlpha = 255;
                this.CurOpeningBackTexNum = -1;
                CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.TITLELOGO);
                this.FuncNumber = 0;
                this.ChangePageTimer = 0;
            }
            else if (ma_mode == MAINMODE.ENDING && GAMEDATA.AllGame_NumPlay == 3)
            {
                this.CurOpeningBackTexNum = 0;
                this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX,
                    DIRECTORY_DEF.EVENTTEX_PATH + "ending3-2.png", 1024, 1024, 190, 115, 1024, 1024);
                this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                // The single-page endings enter step 4 at the default FadeOutAlpha of 255, so the
                // image is shown at full opacity right away.
                this.FuncNumber = 4;
                this.EndingType = 2;
                this.EventTex_Back.Draw();
            }
            else if (ma_mode == MAINMODE.ENDING && GAMEDATA.AllGame_NumPlay == 0)
            {
                this.CurOpeningBackTexNum = 0;
                this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX,
                    DIRECTORY_DEF.EVENTTEX_PATH + "ending3.png", 1024, 1024, 190, 115, 1024, 1024);
                this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                this.FuncNumber = 4;
                this.EndingType = 0;
                this.EventTex_Back.Draw();
            }
            else if (ma_mode == MAINMODE.ENDING)
            {
                this.CurOpeningBackTexNum = 0;
                this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX,
                    DIRECTORY_DEF.EVENTTEX_PATH + "ending3-1.png", 1024, 1024, 190, 115, 1024, 1024);
                this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                this.FuncNumber = 4;
                this.EventTex_Back.Draw();
                this.EndingType = 1;
            }
        }

        /// <summary>
        /// Page index for the current scene; -1 is the idle value set when a scene ends.
        /// </summary>
        public int CurOpeningBackTexNum = -1;
        private Tex2D EventTex;
        private Tex2D EventTex_BackBefore;
        private Tex2D EventTex_Back;
        private Tex2D OpEventHukidasi;
        /// <summary>
        /// Kept as a float so that step 1's fractional increments add up; steps 4 and 6 truncate
        /// their steps to whole numbers.
        /// </summary>
        public float FadeOutAlpha = 255;
        private Tex2D WhiteBackTexture;
        Point[] OpEventHukidasiPosi;
        private bool IsHukidasiHyouji = false;
        public int Ending_Alpha = 255;
        private JalvirixButton[] LastButton;
        /// <summary>
        /// Negative values mean a pause before the opening fade; in the ending it counts up to 1.5
        /// and gates page clicks.
        /// </summary>
        private float ChangePageTimer = 0;
        /// <summary>
        /// 0, 1 and 2 mark the single-page endings, 3 the several-page ending, and -1 means the
        /// ending is already fading out.
        /// </summary>
        private int EndingType = -1;

        /// <summary>
        /// While the timer is negative it is moved further down by the delta time until it reaches
        /// -1.5, then set to 0. Starting from -0.5 this gives a pause of one time unit with nothing
        /// drawn. After that, alpha rises at 300 per unit, about 0.85 of a unit to reach 255, and
        /// then step 2 starts.
        /// </summary>
        public void Opening_FadeIn_1()
        {
            if (this.ChangePageTimer < 0)
            {
                this.ChangePageTimer -= GV.P_System.GetDeltaTime(false);
                if (this.ChangePageTimer <= -1.5f)
                {
                    this.ChangePageTimer = 0;
                }
            }
            else
            {
                this.FadeOutAlpha += GV.P_System.GetDeltaTime(false) * 300;
                if (this.FadeOutAlpha > 255)
                {
                    this.FadeOutAlpha = 255;
                    this.FuncNumber = 2;
                }
                this.EventTex_Back.ChangeAlpha((int)this.FadeOutAlpha);
                this.EventTex.ChangeAlpha((int)this.FadeOutAlpha);

                this.EventTex_Back.Draw();
                this.EventTex.Draw();
            }
        }
        /// <summary>
        /// Each left click alternates: the first one loads the speech-bubble image for the current
        /// page, and the second one releases it and moves to the next page, so each page takes two
        /// clicks.
        /// </summary>
        public void Opening_2()
        {
            this.EventTex_Back.Draw();
            this.EventTex.Draw();
            if (this.OpEventHukidasi != null)
            {
                this.OpEventHukidasi.Draw();
            }

            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                if (this.OpEventHukidasi == null)
                {
                    this.OpEventHukidasi = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "セリフ/セリフ" + this.CurOpeningBackTexNum.ToString() + ".png",
                      256, 256,
                      480,
                      178,
                        256, 256);
                    this.OpEventHukidasi.SetTexUV(0, 0, 0, 256, 256);

                }
                else
                {
                    this.OpEventHukidasi.End();
                    this.OpEventHukidasi = null;
                    this.CurOpeningBackTexNum++;
                }

                // When the page count reaches 9, the opening leaves for the fade-out step without
                // loading another background.
                if (this.CurOpeningBackTexNum == 9)
                {
                    this.CurOpeningBackTexNum = -1;
                    this.FuncNumber = 3;
                }
                else
                {
                    // The background is reloaded from "setumei1" plus the page number, e.g. page 2
                    // gives setumei12.png, which matches setumei10.png loaded for page 0 in
                    // Wait_0.
                    this.EventTex_Back.End();
                    this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "setumei1"
                        + this.CurOpeningBackTexNum.ToString() + ".png", 1024, 1024, 190, 115, 1024, 1024);
                    this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                }

            }
        }
        /// <summary>
        /// Alpha falls at 300 per unit of delta time. When it hits 0, GAMESTART is requested and
        /// the step goes back to 0; the last frame is drawn fully transparent.
        /// </summary>
        public void Opening_FadeOut_3()
        {
            this.FadeOutAlpha -= GV.P_System.GetDeltaTime(false) * 300;
            if (this.FadeOutAlpha <= 0)
            {
                CL8MC.SetNextMode(MAINMODE.GAMESTART, 0);
                this.FadeOutAlpha = 0;
                this.FuncNumber = 0;
            }
            this.EventTex_Back.ChangeAlpha((int)this.FadeOutAlpha);
            this.EventTex.ChangeAlpha((int)this.FadeOutAlpha);


            this.EventTex_Back.Draw();
            this.EventTex.Draw();

            if (this.FadeOutAlpha == 0)
            {
                // Back to 255, its idle value, after the transparent frame has been drawn.
                this.FadeOutAlpha = 255;
            }
        }
        /// <summary>
        /// FadeOutAlpha held at 255 means the page is showing. A click sets it to 254, which starts
        /// the fade-out at 150 per unit, truncated, so a delta of 0.016 takes off 2. Meanwhile
        /// WhiteBackTexture gets alpha 254 - FadeOutAlpha, e.g. 54 when FadeOutAlpha is 200. At 0
        /// the title logo mode is requested and the idle values are restored.
        /// </summary>
        public void Ending_4()
        {
            // On every call, all MojiController entries for every point and sub-index are deleted.
            for (int s_num = 0; s_num < ConstParam.POINTNUM; s_num++)
            {
                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                {
                    CL7G.MojiController.DeleteMoji(s_num, i);
                }
            }

            this.ChangePageTimer += GV.P_System.GetDeltaTime(true);
            if (this.ChangePageTimer > 1.5f)
            {
                this.ChangePageTimer = 1.5f;
            }
            if (this.FadeOutAlpha <= 254)
            {
                this.FadeOutAlpha -= (int)(GV.P_System.GetDeltaTime(true) * 150);
            }
            if (this.FadeOutAlpha < 0)
            {
                this.FadeOutAlpha = 0;
            }

            if (this.FadeOutAlpha <= 254)
            {
                int gazo_sa = 254 - (int)this.FadeOutAlpha;
                if (gazo_sa > 254)
                {
                    gazo_sa = 254;
                }
                this.WhiteBackTexture.ChangeAlpha(gazo_sa);
                this.WhiteBackTexture.Draw();
            }

            this.EventTex_Back.ChangeAlpha((int)this.FadeOutAlpha);
            this.EventTex_Back.Draw();

            // The page just left is kept as EventTex_BackBefore and fades out at 300 per unit over
            // the new page. Once its alpha drops below 0 it is released, and Ending_Alpha goes
            // back to 255 for the next page change.
            if (this.EventTex_BackBefore != null)
            {
                this.Ending_Alpha -= (int)(GV.P_System.GetDeltaTime(false) * 300);
                this.EventTex_BackBefore.ChangeAlpha(this.Ending_Alpha);
                this.EventTex_BackBefore.Draw();

                if (this.Ending_Alpha < 0)
                {
                    this.Ending_Alpha = 255;
                    this.EventTex_BackBefore.End();
                    this.EventTex_BackBefore = null;
                }
            }


            if (this.FadeOutAlpha == 0)
            {
                this.FadeOutAlpha = 255;
                this.CurOpeningBackTexNum = -1;
                CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.TITLELOGO);
                this.FuncNumber = 0;
                this.ChangePageTimer = 0;
                return;
            }

            // A click counts only at full opacity and once the timer has been clamped to 1.5, i.e.
            // at least 1.5 units after the last page change; the exact equality holds because the
            // clamp sets 1.5 exactly.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == Jalvirix.BUTTONSTATUS.LEFT && this.FadeOutAlpha == 255
                && this.ChangePageTimer == 1.5f)
            {
                this.CurOpeningBackTexNum++;


                // The single-page endings take their first click to start the fade-out and call
                // SaveLoad.SaveInitData on the current slot.
                if (this.EndingType == 0 || this.EndingType == 1 || this.EndingType == 2)
                {
                    this.FadeOutAlpha = 254;
                    this.EndingType = -1;
                    SaveLoad.SaveInitData(SaveLoad.CurSelectedDataNum, true);
                    return;
                }

                // The several-page ending shows end0 to end3; the click that would open page 4
                // starts the fade-out and saves instead.
                if (this.CurOpeningBackTexNum == 4)
                {

                    this.FadeOutAlpha = 254;
                    this.EndingType = -1;
                    SaveLoad.SaveInitData(SaveLoad.CurSelectedDataNum, true);
                    return;
                }

                // For example, a click on page 2 makes the count 3, keeps end2 fading out on top
                // and shows end3 underneath.
                this.EventTex_BackBefore = new Tex2D((int)TEXUP.CHARA_TEX,
                        DIRECTORY_DEF.EVENTTEX_PATH + "end" + (this.CurOpeningBackTexNum - 1).ToString() + ".png",
                        1024, 1024, 190, 115, 1024, 1024);
                this.EventTex_BackBefore.SetTexUV(0, 0, 0, 1024, 1024);

                this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "end"
                + this.CurOpeningBackTexNum.ToString() + ".png", 1024, 1024, 190, 115, 1024, 1024);
                this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);

                this.ChangePageTimer = 0;
            }
        }


        /// <summary>
        /// In SELECT mode this step only redraws the current images. In OP_ED_EVENT it loads the
        /// opening images at the origin and enters step 1. In any other mode it releases the
        /// background and goes back to step 0.
        /// </summary>
        public void Select_5()
        {
            MAINMODE ma_mode = CL8MC.GetCurMMode();
            if (ma_mode == MAINMODE.SELECT)
            {
                this.EventTex_Back.Draw();
                if (this.EventTex != null)
                {
                    this.EventTex.Draw();
                }
            }
            else if (ma_mode == MAINMODE.OP_ED_EVENT)
            {
                int s_mode = CL8MC.GetCurSMode();
                switch (s_mode)
                {
                    case (int)SUBMODE.OPMODE_0:
                        this.CurOpeningBackTexNum = 0;
                        this.EventTex_Back = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "setumei0.png", 1024, 1024, 0, 0, 1024, 1024);
                        this.EventTex_Back.SetTexUV(0, 0, 0, 1024, 1024);
                        this.EventTex = new Tex2D((int)TEXUP.CHARA_TEX, DIRECTORY_DEF.EVENTTEX_PATH + "op.png", 512, 512, 0, 0, 512, 512);
                        this.EventTex.SetTexUV(0, 0, 0, 512, 512);
                        this.FuncNumber = 1;
                        this.EventTex_Back.Draw();
                        this.EventTex.Draw();
                        break;
                    default:
                        MessageBox.Show("実装されていない処理番号です：" + s_mode.ToString());
                        break;
                }
            }
            else
            {
                this.EventTex_Back.End();
                this.FuncNumber = 0;
            }
        }

        /// <summary>
        /// Fades the first ending image in from 0 at 150 per unit, truncated, then hands over to
        /// step 4 with alpha held at 255.
        /// </summary>
        public void LastEndingFadeIn_6()
        {
            this.FadeOutAlpha += (int)(GV.P_System.GetDeltaTime(true) * 150);
            if (this.FadeOutAlpha > 255)
            {
                this.FuncNumber = 4;
                this.FadeOutAlpha = 255;
            }
            this.EventTex_Back.ChangeAlpha((int)this.FadeOutAlpha);
            this.EventTex_Back.Draw();
        }

        /// <summary>
        /// Releases every texture and button that is not null, including a page left over from a
        /// page change that was still fading.
        /// </summary>
        public override void End()
        {
            if (this.EventTex != null)
            {
                this.EventTex.End();
            }
            if (this.EventTex_Back != null)
            {
                this.EventTex_Back.End();
            }
            if (this.OpEventHukidasi != null)
            {
                this.OpEventHukidasi.End();
            }
            if (this.WhiteBackTexture != null)
            {
                this.WhiteBackTexture.End();
            }
            if (this.EventTex_BackBefore != null)
            {
                this.EventTex_BackBefore.End();
            }
            if (this.LastButton != null)
            {
                for (int i = 0; i < this.LastButton.Length; i++)
                {
                    this.LastButton[i].End();
                }
            }
        }

    }
}
