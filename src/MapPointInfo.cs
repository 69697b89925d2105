/*
 * Draws an overlay on each map point: a frame, the city name, the owning faction's name, a defense
 * number and a blinking highlight on a point under attack. The constructor cuts every sprite out
 * of fixed atlas coordinates. Draw walks the points and passes each owner to Draw_EachPoint, which
 * places the sprites relative to the point and the map scroll offset. The blink timers are fields
 * shared by every point, and End releases the sprites.
 */
using System;
namespace RendaVia
{
	/// <summary>
	/// MapPointInfo の概要の説明です。
	/// </summary>
	public class MapPointInfo : IDisposable
	{
		public MapPointInfo()
		{
			InfoWakuTex=new Jalvirix.Tex2D(0,2,501,300,128,64);
			InfoWakuTex_Flush=new Jalvirix.Tex2D(0,2,0,0,128,128);
			HattenBackTex=new Jalvirix.Tex2D(2,2,0,0,32,32);
			int i;

			//情報枠
			for(i=0;i<2;i++)
			{
				// Variant 0 of each two-variant sprite is the player's look and variant 1 is
				// everyone else's, for example frame 0 at (832,50) and frame 1 at (782,114).
				InfoWakuTex.SetTexUV(i,832-50*i,50+64*i,128,64);
				HattenBackTex.SetTexUV(i,660+ 32*i,127,32,32);
				InfoWakuTex_Flush.SetTexUV(i,896,393+128*i,128,128);
			}

			//勢力名
			SeiryokuNameTex=new Jalvirix.Tex2D(2,ConstParam.SEIRYOKUNUM,0,0,64,16);
			for(i=0;i<ConstParam.SEIRYOKUNUM;i++)
			{
				SeiryokuNameTex.SetTexUV(i,750,16*i,64,16);
			}

			//勢力名の背景

			SeiryokuNameBack_Tex=new Jalvirix.Tex2D(2,2,0,0,64,32);
			for(i=0;i<2;i++)
			{
				SeiryokuNameBack_Tex.SetTexUV(i,660,64 + 32*i ,64,32);
			}

			//各種数値
			Jalvirix.Tex2D SuujiTex=new Jalvirix.Tex2D(2,10,0,0,8,16);
			for(i=0;i<10;i++)
			{
				SuujiTex.SetTexUV(i,450+8*i,66,8,16);
			}
			SuujiSystem=new Jalvirix.JalvirixSuuji(SuujiTex,8,16,6);

			//都市名背景
			CityNameBackTex=new Jalvirix.Tex2D(2,1,0,0,128,32);
			CityNameBackTex.SetTexUV(0,861,168,128,32);

			//都市名
			CityNameTex=new Jalvirix.Tex2D(2,11,0,0,64,16);
			for(i=0;i<11;i++)
			{
				CityNameTex.SetTexUV(i,662,172+16*i,64,16);
			}

		}

		/// <summary>
		/// When the passed mode is GAMESTART, Draw returns before drawing any point.
		/// </summary>
		public void Draw(MAINMODE m_mode)
		{
			
			if(m_mode==MAINMODE.GAMESTART)return;

			//マップ地点の描画
			for(int point=0;point<ConstParam.POINTNUM;point++)
			{
				// The loop runs to POINTNUM, but only points below POINT_INIT_LASTSCENARIO are
				// drawn.
				if(point<ConstParam.POINT_INIT_LASTSCENARIO)
				{
					
					Draw_EachPoint(point,GAMEDATA.P_Data[point].Syozoku);
				}
			}

			
		}


		private void Draw_EachPoint(int p_num,int seiryoku)
		{
			// Screen position is the stored point coordinate, minus POINT_HOSEI, plus the map
			// scroll offset in MoveData, then shifted by +2 on x and -32 on y.
			int x=MD.GetInt(DDT.POINT,p_num,0)- ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X+2;
			int y=MD.GetInt(DDT.POINT,p_num,1)- ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y-32;
			// The default of 1 picks the non-player variant. The player's faction gets 0, but
			// during GAMESTART only once CurSelectPoint1 is no longer -1.
			int player_flag=1;

			MAINMODE m_mode=CL8MC.GetCurMMode();

			//プレイヤーの勢力
			if(seiryoku==CL8G.PlayerSyozoku)
			{
				//ゲームスタート時以外のプレイヤーの勢力
				if(m_mode!=MAINMODE.GAMESTART)player_flag=0;
				//ゲームスタート時のプレイヤーの勢力
				else if(m_mode==MAINMODE.GAMESTART && CL8G.CurSelectPoint1!=-1)
					player_flag=0;
			}

			//情報枠
			InfoWakuTex.ChangeUseVertexNum(player_flag);
			InfoWakuTex.ChangePosition(x-6,y+13);
			InfoWakuTex.Draw();

			//都市名の表示
			int city_num=MD.GetInt(DDT.POINT,p_num,23);
			// A city index of -1 means no name is shown. Any other value selects one of the 11
			// CityNameTex variants.
			if(city_num!=-1)
			{
				CityNameBackTex.ChangePosition(x-8,y+63);
				CityNameTex.ChangeUseVertexNum(city_num);
				CityNameBackTex.Draw();

				CityNameTex.ChangePosition(x-1,y+68);
				CityNameTex.Draw();
			}
			
			//独立勢力の土地はここから先、情報表示判定に入らない。
			if(m_mode==MAINMODE.GAMESTART && GAMEDATA.P_Data[p_num].Syozoku==ConstParam.DOKURITU_SEIRYOKU)
				return;

			//勢力名背景
			SeiryokuNameBack_Tex.ChangeUseVertexNum(player_flag);
			SeiryokuNameBack_Tex.ChangePosition(x-6,y+3);
			SeiryokuNameBack_Tex.Draw();

			//勢力名
			SeiryokuNameTex.ChangeUseVertexNum(seiryoku);
			SeiryokuNameTex.ChangePosition(x-2,y+7);
			SeiryokuNameTex.Draw();

		    //発展度背景
			HattenBackTex.ChangeUseVertexNum(player_flag);
			HattenBackTex.ChangePosition(x+50,y+2);
			HattenBackTex.Draw();

			//防御度
			SuujiSystem.Draw(GAMEDATA.P_Data[p_num].Diffence,x+56,y+7,false);

			//アタック表示
			int attack_num=-1;
			if(CL8G.E_Data.B_Result!=null)
			{
				attack_num=CL8G.E_Data.B_Result.PlayerAreaDirectAttacked_Ponum;
			}
			//1回目の選択
			if(CL8G.CurAttackToPoint1==p_num)
			{
				// Outside MAIN_MY with sub mode 10, this return skips the blink for the first
				// selected point.
				if(CL8MC.GetCurMMode()!=MAINMODE.MAIN_MY || CL8MC.GetCurSMode()!=10)
					return;

				// The timer sums frame time. Every 0.04 s it resets and CurBattleTimer2 goes up by
				// one. The flash is drawn on odd counts, so it is on for 0.04 s and off for 0.04
				// s.
				CurBattleTimer+=Jalvirix.GV.P_System.GetDeltaTime(true);

				if(CurBattleTimer>=0.04f)
				{
					CurBattleTimer=0;
					CurBattleTimer2++;
				}
				
				if(CurBattleTimer2%2==1)
				{
					InfoWakuTex_Flush.ChangeUseVertexNum(player_flag);
					InfoWakuTex_Flush.ChangePosition(x-59,y+3);
					InfoWakuTex_Flush.Draw();
				}
			}
			else if(attack_num!=-1 && attack_num==p_num)
			{
				CurBattleTimer+=Jalvirix.GV.P_System.GetDeltaTime(true);

				if(CurBattleTimer>=0.04f)
				{
					CurBattleTimer=0;
					CurBattleTimer2++;
					CurBattleFlashCount++;
				}
				
				if(CurBattleTimer2%2==1)
				{
					InfoWakuTex_Flush.ChangeUseVertexNum(player_flag);
					InfoWakuTex_Flush.ChangePosition(x-59,y+3);
					InfoWakuTex_Flush.Draw();
					
				}

				// After 16 ticks (about 0.64 s, or 8 on/off cycles), the attacked point is cleared
				// to -1, which ends the blinking.
				if(CurBattleFlashCount>=16)
				{
					CurBattleFlashCount=0;
					CL8G.E_Data.B_Result.PlayerAreaDirectAttacked_Ponum=-1;
				}
				
			}


		}

		public void End()
		{
			if(InfoWakuTex!=null)InfoWakuTex.End();
			if(InfoWakuTex_Flush!=null)InfoWakuTex_Flush.End();
			if(HattenBackTex!=null)HattenBackTex.End();
			if(SeiryokuNameTex!=null)SeiryokuNameTex.End();
			if(SeiryokuNameBack_Tex!=null)SeiryokuNameBack_Tex.End();
			if(SuujiSystem!=null)SuujiSystem.End();
			if(CityNameBackTex!=null)CityNameBackTex.End();
			if(CityNameBackTex!=null)CityNameBackTex.End();
			if(CityNameTex!=null)CityNameTex.End();
			Dispose();
		}

		#region IDisposable メンバ

		/// <summary>
		/// Dispose does no work. The sprites are released in End, so End must be called.
		/// </summary>
		public void Dispose()
		{
			

		}

		#endregion

		
		//情報枠
		Jalvirix.Tex2D InfoWakuTex;
		Jalvirix.Tex2D InfoWakuTex_Flush;

		//勢力名
		Jalvirix.Tex2D SeiryokuNameTex;

		//発展度の背景
		Jalvirix.Tex2D HattenBackTex;

		//勢力名の背景
		Jalvirix.Tex2D SeiryokuNameBack_Tex;

		//都市名背景
		Jalvirix.Tex2D CityNameBackTex;

		//都市名
		Jalvirix.Tex2D CityNameTex;

		//数値表示
		Jalvirix.JalvirixSuuji SuujiSystem;

		/// <summary>
		/// These timers are shared by every point, not kept per point.
		/// </summary>
		float CurBattleTimer=0;
		int CurBattleTimer2=0;
		int CurBattleFlashCount=0;

	}
}
