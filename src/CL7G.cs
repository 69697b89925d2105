/*
 * Keeps the program's shared controllers, sound effects and interface screens in static fields,
 * with methods that create and release them. CL7M.Init loads every sound effect, and CL7GG.Init
 * then builds the selection and window interfaces, passing CL7M.ButtonClickSound into some of
 * them, so the sound setup has to run first. CL7G.End and CL7M.End release what was created; CL7G
 * checks each field for null, while CL7M calls End on every sound without checking.
 */
using Jalvirix;


namespace RendaVia
{
    /// <summary>
    /// Holds controller and interface objects that are assigned outside these classes; End is the
    /// only method here that touches them.
    /// </summary>
    public static class CL7G
	{
		public static Map MapController;
		public static MojiSystem MojiController;

        public static AnotherInterface A_Interface;

        public static GigyutuResultInterface G_Interface;

        public static NormalInterface N_Interface;

        public static InfomationWindowSystem I_Interface;

        public static SkillGetInfoInterface SGet_Interface;




		#region "解放"
		/// <summary>
		///終了
		/// </summary>
		public static void End()
		{
            // Each field is checked for null before End, so this can run even when only some
            // controllers were ever created; MapController is not released here.
            if (MojiController != null)
            {
                MojiController.End();
            }

            if (A_Interface != null)
            {
                A_Interface.End();
            }

            if (G_Interface != null)
            {
                G_Interface.End();
            }

            if (N_Interface != null)
            {
                N_Interface.End();
            }

            if (I_Interface != null)
            {
                I_Interface.End();
            }

            if (SGet_Interface != null)
            {
                SGet_Interface.End();
            }
		}
		#endregion

	}




    /// <summary>
    /// サウンド集
    /// </summary>
    public static class CL7M
    {
        
        /// <summary>
        /// These stay null until Init runs, and End calls End on each one without a null check, so
        /// CL7M.End must only follow a completed CL7M.Init.
        /// </summary>
        public static Sound ButtonClickSound;
        public static Sound BattleSound;
        public static Sound PointAttackSound;

        public static Sound AreaClearSound;

        public static Sound ConfuseSound;

        public static Sound NextTurnSound;

        public static Sound UnitGetSound;

        public static Sound UnitSetSound;

        public static Sound UnitResetSound;

        public static Sound SkillGetSound;


        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
            // Each sound reads a file under data/sound/effect and takes a second integer: -1200
            // for the area clear sound, -500 for the unit and skill sounds and -1000 for the rest.
            ButtonClickSound = new Sound("data/sound/effect/se_maoudamashii_system48.wav", -1000);
            BattleSound = new Sound("data/sound/effect/se_maoudamashii_battle17.wav", -1000);
            PointAttackSound = new Sound("data/sound/effect/se_maoudamashii_battle16.wav", -1000);
            AreaClearSound = new Sound("data/sound/effect/se_maoudamashii_system29.wav", -1200);
            ConfuseSound = new Sound("data/sound/effect/se_maoudamashii_system08.wav", -1000);
            NextTurnSound = new Sound("data/sound/effect/se_maoudamashii_system47.wav", -1000);
            UnitGetSound = new Sound("data/sound/effect/se_maoudamashii_onepoint08.wav", -500);
            UnitResetSound = new Sound("data/sound/effect/se_maoudamashii_se_fall02.wav", -500);
            UnitSetSound = new Sound("data/sound/effect/se_maoudamashii_se_switch02.wav", -500);
            SkillGetSound = new Sound("data/sound/effect/e.wav", -500);
        }

        /// <summary>
        /// 終了
        /// </summary>
        public static void End()
        {
            ButtonClickSound.End();
            BattleSound.End();
            PointAttackSound.End();
            AreaClearSound.End();
            ConfuseSound.End();
            NextTurnSound.End();
            UnitGetSound.End();
            UnitResetSound.End();
            UnitSetSound.End();
            SkillGetSound.End();
        }
    }



    public static class CL7GG
	{
		public static JalvirixInterface SelectMainIF;
		public static JalvirixInterface SelectDataIF;
        public static JalvirixInterface MainTexWindowIF;
        public static JalvirixInterface NaiseiKekkaIF;
        public static JalvirixInterface NewUnitIF;
        public static JalvirixInterface S_ChoiseIF;
        public static JalvirixInterface JH_ChoiseIF;

		#region "初期化"
		/// <summary>
		///初期化
		/// </summary>
		public static void Init()
		{

			// Reads CL7M.ButtonClickSound at this point, so CL7M.Init must already have run; if it
			// has not, null is passed, just as for the interfaces created with null below.
			SelectMainIF = new JalvirixInterface("SELECTMAIN",CL7M.ButtonClickSound);
			// The second button of the select-main interface begins in the NOUSE_0 state instead
			// of its default.
			SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
			SelectDataIF = new JalvirixInterface("SELECTDATA",CL7M.ButtonClickSound);
            MainTexWindowIF = new JalvirixInterface("MAINWINDOW", null);
            // Only the main text window interface has its alpha changed, set here to 200.
            MainTexWindowIF.ChangeAlpha(200);

            NaiseiKekkaIF = new JalvirixInterface("NAISEIKEKKA", null);
            NewUnitIF = new JalvirixInterface("UNITGET", null);
            S_ChoiseIF = new JalvirixInterface("SEIRYOKU", null);
            JH_ChoiseIF = new JalvirixInterface("UNITOK", null);


			JalvirixButton[] button = new JalvirixButton[2];
			button[0] = new JalvirixButton(4,323,422,256,32,153,20,CL7M.ButtonClickSound);
			// ON and DOWN use the same texture offset, so a pressed button looks the same as a
			// hovered one, and both buttons share the NOUSE_0 offset 0,576.
			button[0].SetTexUV(JalvirixButton.ButtonStatus.NORMAL,0,640);
			button[0].SetTexUV(JalvirixButton.ButtonStatus.ON,0,608);
			button[0].SetTexUV(JalvirixButton.ButtonStatus.DOWN,0,608);
			button[0].SetTexUV(JalvirixButton.ButtonStatus.NOUSE_0,0,576);

			button[1] = new JalvirixButton(4,479,422,256,32,153,20,CL7M.ButtonClickSound);
			button[1].SetTexUV(JalvirixButton.ButtonStatus.NORMAL,0,512);
			button[1].SetTexUV(JalvirixButton.ButtonStatus.ON,0,544);
			button[1].SetTexUV(JalvirixButton.ButtonStatus.DOWN,0,544);
			button[1].SetTexUV(JalvirixButton.ButtonStatus.NOUSE_0,0,576);


			System.Drawing.Point nextpoint = new System.Drawing.Point(130,15);
			System.Drawing.Point previouspoint = new System.Drawing.Point(290,55);
			System.Drawing.Point createpoint = new System.Drawing.Point(135,19);
		}
		#endregion
	}




    public static class CL8GG
    {
        public static void Init()
        {
            
        }

        public static void End()
        {
           
        }
    }
}
