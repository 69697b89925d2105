/*
 * Plays a sequence of pictures one at a time, with fades between them, and advances on a left
 * mouse click. Input is the per-frame step: it runs only in GAMEMODE.EV_MAIN and moves a state
 * machine held in IsCurEvent. Draw shows the current cell at the current Alpha, and shows nothing
 * while the state is -1.
 */
using System.Windows.Forms;

namespace RendaVia
{
	public class EventSystem
	{
		Jalvirix.Tex2D[] EventTex;
		int	CurGraphNum;
		int CurTexNum;
		float WaitTimer;
		float Alpha = -100;
		/// <summary>
		/// -1 idle, 0 fade in, 1 wait for click, 2 fade out and choose next image, 3 pause, 4 final
		/// wait.
		/// </summary>
		int IsCurEvent = -1;
		int InitTexNum = -1;
		
		public EventSystem()
		{
		}
		
		public void End()
		{
			if( EventTex != null ) {
				for( int i = 0; i < EventTex.Length; i ++ ) {
					if( EventTex[ i ] != null ) {
						EventTex[ i ].End();
					}
				}
			}
		}
		
		public void Draw()
		{
			if( IsCurEvent == -1 ) {
				return;
			}
			EventTex[ CurTexNum ].ChangeAlpha( ( int )Alpha );
			EventTex[ CurTexNum ].Draw();
			return;
		}
		
		public void Input( GAMEMODE mode, int inittex, int allgranum )
		{
			if( mode != GAMEMODE.EV_MAIN ) {
				return;
			}
			switch( IsCurEvent ) {
				case -1:
					CurTexNum = 0;
					CurGraphNum = 0;
					WaitTimer = 0;
					Alpha = 0;
					IsCurEvent = 0;
					InitTexNum = inittex;
					
					// Eight images per sheet, so 10 images give (10 - 1) / 8 + 1 = 2 sheets.
					int f = ( allgranum - 1 ) / 8 + 1;
					EventTex = new Jalvirix.Tex2D[ f + 1 ];
					for( int i = 0; i < f; i ++ ) {
						EventTex[ i ] = new Jalvirix.Tex2D( 8,
						                               "data/tex/event/" + ( inittex + i ).ToString() + ".png",
						                               1024,
						                               1024,
						                               65f,
						                               100f,
						                               512,
						                               256 );
						// 512x256 cells: images 0-3 fill the left column top to bottom and 4-7 the
						// right, so image 5 starts at (512, 256).
						for( int j = 0; j < 8; j ++ ){
							int a = 0;
							if( j >= 4 ){
								a = 1;
							}
							int b = j % 4;
							EventTex[ i ].SetTexUV( j, a * 512, b * 256, 512, 256 );
						}
					}
					// Slot 1 then holds sheet 0, whose frame 6 or 7 is the closing image used once
					// CurTexNum becomes 1.
					if( inittex != 0 ) {
						EventTex[ 1 ] = new Jalvirix.Tex2D( 8,
						                               "data/tex/event/0.png",
						                               1024,
						                               1024,
						                               65f,
						                               100f,
						                               512,
						                               256 );
						for( int j = 0; j < 8; j ++ ){
							int a = 0;
							if( j >= 4 ){
								a = 1;
							}
							int b = j % 4;
							EventTex[ 1 ].SetTexUV( j, a * 512, b * 256, 512, 256 );
						}
					}
					break;
				
				case 0:
					// At 800 per second a full fade to 255 takes about 0.32 s.
					Alpha += Jalvirix.GV.P_System.GetDeltaTime( true ) * 800;
					if( Alpha >= 0xff ) {
						Alpha = 0xff;
						IsCurEvent = 1;
					}
					break;
				
				case 1:
					if( Jalvirix.GV.P_Input.GetButtonData( Jalvirix.BUTTONDATA.MOUSELEFT ) == Jalvirix.BUTTONSTATUS.LEFT ) {
						IsCurEvent = 2;
					}
					break;
				
				case 2:
					Alpha -= Jalvirix.GV.P_System.GetDeltaTime( true ) * 800;
					if( Alpha <= 0 ) {
						Alpha = 0;
						CurGraphNum ++;
						if( CurTexNum == 1 || ( InitTexNum == 0 && CurGraphNum == 6 ) ){
							IsCurEvent = 4;
							CurTexNum = 0;
						}else{
							// When all images are shown (for example 3 images, CurTexNum 0,
							// CurGraphNum now 3), the closing frame follows: 7 when the start is
							// 15, otherwise 6.
							if( allgranum <= CurTexNum * 4 + CurGraphNum ){
								CurTexNum = 1;
								if( InitTexNum == 15 ){
									CurGraphNum = 7;
								}
								else{
									CurGraphNum = 6;
								}
								IsCurEvent = 3;
								WaitTimer = 0;
								EventTex[ CurTexNum ].ChangeUseVertexNum( CurGraphNum );
							}else{
								if( CurGraphNum >= 8 ){
									CurTexNum ++;
									CurGraphNum = 0;
								}
								IsCurEvent = 3;
								WaitTimer = 0;
								EventTex[ CurTexNum ].ChangeUseVertexNum( CurGraphNum );
							}
						}
					}
					break;
				
				case 3:
					WaitTimer += Jalvirix.GV.P_System.GetDeltaTime( true );
					if( WaitTimer >= 0.3f ) {
						WaitTimer = 0;
						IsCurEvent = 0;
					}
					break;
				
				case 4:
					WaitTimer += Jalvirix.GV.P_System.GetDeltaTime( true );
					if( WaitTimer >= 1.5f ) {
						// After 1.5 s the music depends on whether the scenario is 4, and the
						// state returns to -1.
						if( CL8G.ScenarioNum != 4 ) {
							Jalvirix.GV.VARIABLE.MControl.SetDataAndPlay( "data/sound/ashitaetudukusora.mp3", true );
						}
						else {
							Jalvirix.GV.VARIABLE.MControl.SetDataAndPlay( "data/sound/yuuzoranotandokuhikou.mp3", true );
						}
						IsCurEvent = -1;
					}
					break;
				
				default:
					MessageBox.Show( "実装されていない処理です：EventSystem:Input()" );
					break;
			}
		}
	}
}
