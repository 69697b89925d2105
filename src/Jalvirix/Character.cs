/*
 * Loads a sprite character from a folder's main.dat and numbered PNG sheets, plays it back per
 * instance, and lets an editor change it and write it back. Character owns the BillBoard sheets
 * and an array of CharaAnimData, each a set of parallel per-frame lists. CharaInst holds only a
 * position and playback state, and it reads its parent's arrays on every Draw, so many instances
 * share one loaded set. CharaForEdit loads the same format and adds edits that replace those
 * arrays. Save writes the arrays back in the order the constructors read them. Parsing needs SR to
 * stay open while SetAnimData runs.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Jalvirix
{
	public class Character:IDisposable
	{
		/// <summary>
		/// One entry per animation, indexed by the animation number that CharaInst.CurrentAnimNum
		/// and NextAnimNum hold.
		/// </summary>
		protected Character.CharaAnimData[] AnimData;
		/// <summary>
		/// Open only during construction; SetAnimData reads from it, so calling that method after
		/// the constructor has closed the reader throws.
		/// </summary>
		protected System.IO.StreamReader SR;
		/// <summary>
		/// One sheet per i.png. A frame's UseTexNum indexes this array, and its UseVertexNum picks
		/// a cell set up with SetTexUV.
		/// </summary>
		protected BillBoard[] CharaTex;
		/// <summary>
		/// Chooses the cell grid: true for an 8×8 grid of 64-pixel cells, false for a 4×4 grid of
		/// 128-pixel cells.
		/// </summary>
		protected bool IsEffectBillboard;

		public int NumEffect;
		public EffectBillboard EffectData;

		public Character(string path)
		{
			// main.dat is read line by line in Shift_JIS: texture count, effect flag, animation
			// count, then the animation blocks that SetAnimData parses.
			SR=new System.IO.StreamReader(path+"/main.dat",System.Text.Encoding.GetEncoding("shift_jis"));
			int numtex=int.Parse(SR.ReadLine());
			int flag=int.Parse(SR.ReadLine());
			// Only the value 1 marks an effect sheet; Save writes -1 for the other case.
			if(flag==1)
			{
				IsEffectBillboard=true;
			}
			else
			{
				IsEffectBillboard=false;
			}

			CharaTex=new BillBoard[numtex];

			//キャラ掃き４×４だという前提で処理を読み込む
			for(int i=0;i<numtex;i++)
			{
				if(!IsEffectBillboard)
				{
					CharaTex[i]=new BillBoard(path+"/"+i.ToString()+".png",1024,64,0,0.26f,0,0.5f,0.5f,false,true);

					// Cell index k+j*4 is row-major: cell 6 is column 2, row 1, so its UV origin
					// is (256,128).
					for(int j=0;j<4;j++)
					{
						for(int k=0;k<4;k++)
						{
							CharaTex[i].SetTexUV(k+j*4,128*k,128*j,128,128);
						}
					}
				}
				else
				{
					CharaTex[i]=new BillBoard(path+"/"+i.ToString()+".png",1024,64,0,0.26f,0,0.5f,0.5f,false,true);
					// Effect sheets get 64 cells of 64 pixels, and cell 9 lands at (64,64). Both
					// grids span 512 pixels each way.
					for(int j=0;j<8;j++)
					{
						for(int k=0;k<8;k++)
						{
							CharaTex[i].SetTexUV(k+j*8,64*k,64*j,64,64);
						}
					}
				}
				
			}
			
			//アニメーションデータの読み込み
			int numanim=int.Parse(SR.ReadLine());
			AnimData=new Character.CharaAnimData[numanim];
			for(int i=0;i<numanim;i++)
			{
				// Each call consumes one animation's lines in turn, so this loop must run in file
				// order.
				SetAnimData(i);
			}
			SR.Close();
			SR.Dispose();
		}
		/// <summary>
		/// Releases the loaded sheets and animation data by calling End; it loads nothing.
		/// </summary>
		public void Init()
		{
			End();
		}
		/// <summary>
		/// Lets CharaForEdit fill every field itself without going through the file-reading
		/// constructor.
		/// </summary>
		protected Character(){}
		/// <summary>
		/// Reads the name, the per-frame duration, the next animation and the frame count. Then it
		/// reads six lines per frame: texture, cell, flag, alpha, scale, and a flag written as
		/// "true", with any other text read as false.
		/// </summary>
		public void SetAnimData(int animnum)
		{
			AnimData[animnum]=new Character.CharaAnimData();
			AnimData[animnum].AnimName=SR.ReadLine();
			AnimData[animnum].AnimSpeed=float.Parse(SR.ReadLine());
			AnimData[animnum].NextAnimNum=int.Parse(SR.ReadLine());
			int numframe=int.Parse(SR.ReadLine());
			
			//アニメーションのフレーム数分アニメーションデータをデフォルト化
			for(int i=0;i<numframe;i++)
			{
				// Frames get their defaults first because the List indexers below can only
				// overwrite entries that already exist.
				AnimData[animnum].AddFrame();
			}

			//DefaultParamを拡張
			for(int i=0;i<numframe;i++)
			{
				AnimData[animnum].UseTexNum[i]=int.Parse(SR.ReadLine());
				AnimData[animnum].UseVertexNum[i]=int.Parse(SR.ReadLine());
				AnimData[animnum].UseFrameFlag[i]=int.Parse(SR.ReadLine());
				AnimData[animnum].UseAlpha[i]=int.Parse(SR.ReadLine());
				AnimData[animnum].UseScale[i]=float.Parse(SR.ReadLine());
				if(SR.ReadLine()=="true")
				{
					AnimData[animnum].UseIsDest[i]=true;
				}
				else
				{
					AnimData[animnum].UseIsDest[i]=false;
				}
			}
		}
		/// <summary>
		/// Blends linearly from this frame's alpha toward the next frame's by frametime/AnimSpeed;
		/// the last frame blends toward frame 0, so a looping animation fades back. Example: alphas
		/// 255 then 55, AnimSpeed 0.5 and frametime 0.25 give 255+(int)(-200*0.5)=155. The cast
		/// truncates the offset toward zero.
		/// </summary>
		public int GetCurrentAlpha(int animnum,int framenum,float frametime)
		{
			float diff=0;
			int ret=0;
			Character.CharaAnimData animdat=AnimData[animnum];
			if(animdat.GetNumFrame()==framenum+1)
			{
				diff=animdat.UseAlpha[0]-animdat.UseAlpha[framenum];
				ret=animdat.UseAlpha[framenum]+(int)(diff*(frametime/animdat.AnimSpeed));
			}
			else
			{
				diff=animdat.UseAlpha[framenum+1]-animdat.UseAlpha[framenum];
				ret=animdat.UseAlpha[framenum]+(int)(diff*(frametime/animdat.AnimSpeed));
			}
			return ret;
		}
		/// <summary>
		/// Same blend as GetCurrentAlpha but kept as a float: scales 1 and 2 at half the frame
		/// duration give 1.5.
		/// </summary>
		public float GetCurrentScale(int animnum,int framenum,float frametime)
		{
			float diff=0;
			float ret=0;
			Character.CharaAnimData animdat=AnimData[animnum];
			if(animdat.GetNumFrame()==framenum+1)
			{
				diff=animdat.UseScale[0]-animdat.UseScale[framenum];
				ret=animdat.UseScale[framenum]+diff*(frametime/animdat.AnimSpeed);
			}
			else
			{
				diff=animdat.UseScale[framenum+1]-animdat.UseScale[framenum];
				ret=animdat.UseScale[framenum]+diff*(frametime/animdat.AnimSpeed);
			}
			return ret;
		}
		/// <summary>
		/// Ends each sheet and each animation's data in turn; the arrays keep their length and
		/// their entries.
		/// </summary>
		public void End()
		{
			if(CharaTex!=null)
			{
				for(int i=0;i<CharaTex.Length;i++)
				{
					CharaTex[i].End();
				}
			}
			CharaTex.Initialize();
			
			if(AnimData!=null)
			{
				for(int i=0;i<AnimData.Length;i++)
				{
					AnimData[i].End();
				}
			}
			AnimData.Initialize();
			
			Dispose();
		}
		public void Dispose(){}
		//キャラ実体=======================================================
		public class CharaInst:IDisposable
		{
			/// <summary>
			/// Shared source of sheets and animations that is never copied, so edits made through a
			/// CharaForEdit parent show up on the next Draw.
			/// </summary>
			private Character ParentData;
			private Microsoft.DirectX.Vector3 Position;

			/// <summary>
			/// 現在のアニメの番号
			/// </summary>
			protected int CurrentAnimNum;
			/// <summary>
			/// 現在のアニメのフレーム
			/// </summary>
			protected int CurrentFrameNum;
			/// <summary>
			/// 現在のアニメのフレームの時間
			/// </summary>
			protected float CurrentFrameTime;
			/// <summary>
			/// 1=アニメーション動作中 0=アニメーション未作動中 2=特殊アニメーション作動中(一回だけ作動させたい場合には、先にanimnumを入れた後で2をセットする)
			/// </summary>
			protected int AnimState=1;

			public CharaInst(ref Character parent)
			{
				ParentData=parent;
				Position=new Microsoft.DirectX.Vector3(0,0.26f,0);
			}
			/// <summary>
			/// A CharaForEdit parent is stored as its Character base, so this instance plays
			/// whatever the editor has changed.
			/// </summary>
			public CharaInst(ref CharaForEdit parent)
			{
				ParentData=parent;
				Position=new Microsoft.DirectX.Vector3(0,0.26f,0);
			}
			public void SetPosition(float x,float y,float z)
			{
				Position.X=x;
				Position.Y=y;
				Position.Z=z;
			}
			public void SetPositionPlus(float dx,float dy,float dz)
			{
				Position.X+=dx;
				Position.Y+=dy;
				Position.Z+=dz;
			}
			public Microsoft.DirectX.Vector3 GetPosition()
			{
				return Position;
			}
			/// <summary>
			/// Restarts at frame 0 with the given elapsed time instead of zero, so leftover time
			/// can carry into the new animation.
			/// </summary>
			public void ChangeAnimNum(int num,float delthatime)
			{
				CurrentAnimNum=num;
				CurrentFrameNum=0;
				CurrentFrameTime=delthatime;
			}
			/// <summary>
			/// No range check: frame must be below the current animation's frame count, or the list
			/// reads in Draw throw.
			/// </summary>
			public void SetCurrentAnimFrameAndTime(int frame,float time)
			{
				CurrentFrameNum=frame;
				CurrentFrameTime=time;
			}
			public int GetAnimState()
			{
				return AnimState;
			}
			/// <returns>今使用しているアニメーションの番号を返す</returns>
			public int Draw()//draw
			{
				if(ParentData==null)
				{
					return -1;
				}
				if(ParentData.AnimData[CurrentAnimNum].GetNumFrame()==0)
				{
					return -1;
				}
				// AnimState 0 freezes the time, but the current frame is still drawn.
				if(AnimState!=0)
				{
					CurrentFrameTime+=GV.P_System.GetDeltaTime(true);
				}
				// AnimSpeed is how long one frame stays shown. Once that time is reached, the time
				// restarts at 0, so leftover time is dropped, and the frame steps on, wrapping to
				// 0 after the last one.
				if(ParentData.AnimData[CurrentAnimNum].AnimSpeed<=CurrentFrameTime)
				{
					CurrentFrameTime=0;
                    
					CurrentFrameNum++;

					if(CurrentFrameNum>=ParentData.AnimData[CurrentAnimNum].GetNumFrame())
					{
						CurrentFrameNum=0;
						
						//特殊アニメーション場合
						if(AnimState==2)
						{
							if(ParentData.AnimData[CurrentAnimNum].NextAnimNum!=-1)
								CurrentAnimNum=ParentData.AnimData[CurrentAnimNum].NextAnimNum;
							//次のアニメーションがなかったら、通常アニメーションに戻す
							if(ParentData.AnimData[CurrentAnimNum].NextAnimNum==-1
								||ParentData.AnimData[CurrentAnimNum].NextAnimNum==CurrentAnimNum)
							{
								AnimState=1;
							}
							
							// The animation just switched to may have no frames, so this is
							// checked before its frame 0 is read.
							if(ParentData.AnimData[CurrentAnimNum].GetNumFrame()==0)
							{
								return -1;
							}
						}

					}

				}
				
				int texnum=ParentData.AnimData[CurrentAnimNum].UseTexNum[CurrentFrameNum];
				int usevertnum=ParentData.AnimData[CurrentAnimNum].UseVertexNum[CurrentFrameNum];

				if(ParentData.CharaTex.Length<=0)
				{
					return -1;
				}
				// -1 is AddFrame's default, so a frame never given a texture draws nothing.
				if(texnum==-1)
				{
                    return -1;
				}
				
                // The sheet object is shared by every frame and instance that uses it, so each
                // draw sets its own value.
                if (ParentData.AnimData[CurrentAnimNum].UseIsDest[CurrentFrameNum])
                {
                    ParentData.CharaTex[texnum].SetIsDest(true);
                }
                else
                {
					ParentData.CharaTex[texnum].SetIsDest(false);
                }
				
				// Alpha and scale use the time after this call's advance. They are pushed into the
				// shared sheet together with the position and cell right before Draw(true).
				int alpha=ParentData.GetCurrentAlpha(CurrentAnimNum,CurrentFrameNum,CurrentFrameTime);
				float scale=ParentData.GetCurrentScale(CurrentAnimNum,CurrentFrameNum,CurrentFrameTime);

				ParentData.CharaTex[texnum].SetAlpha(alpha);
				ParentData.CharaTex[texnum].SetScale(scale);
				ParentData.CharaTex[texnum].ChangePosition(Position.X,Position.Y,Position.Z);
				ParentData.CharaTex[texnum].ChangeUseVertexNum(usevertnum);

				ParentData.CharaTex[texnum].Draw(true);
                return CurrentAnimNum;
			}

			public void Dispose(){}
			public void End()
			{
				Dispose();
			}

		}
		//アニメーションデータ===========================================
		public class CharaAnimData:IDisposable
		{
			/// <summary>
			/// Parallel per-frame lists: index i of each list describes frame i, and AddFrame and
			/// DeleteFrame change all seven together.
			/// </summary>
			public System.Collections.Generic.List<int> UseTexNum;
			public System.Collections.Generic.List<int> UseVertexNum;
			public System.Collections.Generic.List<int> UseFrameFlag;
			public System.Collections.Generic.List<bool> UseFrameFlag_Type;
			public System.Collections.Generic.List<int> UseAlpha;
            public System.Collections.Generic.List<float> UseScale;
            public System.Collections.Generic.List<bool> UseIsDest;

			public bool IsTempAnim=false;
			public string AnimName="NoName";
			/// <summary>
			/// Duration of each frame, compared with the summed delta time in CharaInst.Draw and
			/// used as the divisor when blending alpha and scale.
			/// </summary>
			public float AnimSpeed=1;
			/// <summary>
			/// -1 means no follow-on animation when AnimState is 2.
			/// </summary>
			public int NextAnimNum=-1;

			public CharaAnimData()
			{
				UseTexNum=new List<int>();
				UseVertexNum=new List<int>();
				UseFrameFlag=new List<int>();
				UseFrameFlag_Type=new List<bool>();
				UseAlpha=new List<int>();
                UseScale = new List<float>();
                UseIsDest = new List<bool>();
			}
			/// <summary>
			/// Frame count comes from UseAlpha and relies on all lists having the same length.
			/// </summary>
			public int GetNumFrame()
			{
				return UseAlpha.Count;
			}
			/// <summary>
			/// Defaults: no texture (-1, so Draw skips the frame), full alpha 255 and scale 1.
			/// </summary>
			public void AddFrame()
			{
				UseTexNum.Add(-1);
				UseVertexNum.Add(-1);
				UseFrameFlag.Add(-1);
				UseFrameFlag_Type.Add(false);
				UseAlpha.Add(255);
				UseScale.Add(1);
                UseIsDest.Add(false);
			}
			public void DeleteFrame(int framenum)
			{
				// Never removes the only remaining frame, so an animation keeps at least one
				// frame. An out-of-range framenum throws from RemoveAt.
				if(GetNumFrame()<=1)
				{
					return;
				}
				UseTexNum.RemoveAt(framenum);
				UseVertexNum.RemoveAt(framenum);
				UseFrameFlag.RemoveAt(framenum);
				UseFrameFlag_Type.RemoveAt(framenum);
				UseAlpha.RemoveAt(framenum);
                UseScale.RemoveAt(framenum);
                UseIsDest.RemoveAt(framenum);
			}

			public void End()
			{
				if(UseTexNum!=null)
				{
					UseTexNum.Clear();
				}
				if(UseVertexNum!=null)
				{
					UseVertexNum.Clear();
				}
                Dispose();
			}
			public void Dispose(){}
		}


	}

	/// <summary>
	/// Editable Character: loads the same main.dat format or starts blank, and its edits grow,
	/// shrink or reorder the sheet and animation arrays by swapping in new arrays.
	/// </summary>
	public class CharaForEdit:Character
	{		
		public string DataPath="";
		/// <summary>
		/// Parses main.dat the same way as Character's constructor and also keeps the folder in
		/// DataPath.
		/// </summary>
		public CharaForEdit(string path)
		{
			DataPath=path;
			SR=new System.IO.StreamReader(path+"/main.dat",System.Text.Encoding.GetEncoding("shift_jis"));
			int numtex=int.Parse(SR.ReadLine());
			if(int.Parse(SR.ReadLine())==1)
			{
				IsEffectBillboard=true;
			}
			else
			{
				IsEffectBillboard=false;
			}

			CharaTex=new BillBoard[numtex];

			//キャラ掃き４×４だという前提で処理を読み込む
			for(int i=0;i<numtex;i++)
			{
				if(!IsEffectBillboard)
				{
					CharaTex[i]=new BillBoard(path+"/"+i.ToString()+".png",1024,64,0,0.26f,0,0.5f,0.5f,false,true);

					for(int j=0;j<4;j++)
					{
						for(int k=0;k<4;k++)
						{
							CharaTex[i].SetTexUV(k+j*4,128*k,128*j,128,128);
						}
					}
				}
				else
				{
					CharaTex[i]=new BillBoard(path+"/"+i.ToString()+".png",1024,64,0,0.26f,0,0.5f,0.5f,false,true);
					for(int j=0;j<8;j++)
					{
						for(int k=0;k<8;k++)
						{
							CharaTex[i].SetTexUV(k+j*8,64*k,64*j,64,64);
						}
					}
				}
			}			
			//アニメーションデータの読み込み
			int numanim=int.Parse(SR.ReadLine());
			AnimData=new Character.CharaAnimData[numanim];
			for(int i=0;i<numanim;i++)
			{
				SetAnimData(i);
			}
			SR.Close();
			SR.Dispose();
		}
		/// <summary>
		/// Starts blank, with no sheets and one animation holding one default frame; Draw on an
		/// instance of it returns -1 at the empty-sheet check.
		/// </summary>
		public CharaForEdit(string emptypath,bool temp)
		{
			DataPath=emptypath;
			CharaTex=new BillBoard[0];
			AnimData=new Character.CharaAnimData[1];
			AnimData[0]=new Character.CharaAnimData();
			AnimData[0].AddFrame();	
		}
		/// <summary>
		/// Appends a sheet at the index GetNumTex() returned before the call. iseffect picks the
		/// grid for this sheet alone, whatever IsEffectBillboard holds.
		/// </summary>
		public void AddTexture(string path,bool iseffect)
		{
			int oldnumtex=GetNumTex();
			BillBoard[] OldTex=CharaTex;
			
			// Existing sheets are copied by reference, so frames' texture numbers still reach the
			// same sheets.
			CharaTex=new BillBoard[OldTex.Length+1];
			
			for(int i=0;i<OldTex.Length;i++)
			{
				CharaTex[i]=OldTex[i];
			}
			
			if(!iseffect)
			{
				CharaTex[OldTex.Length]=new BillBoard(path,1024,64,0,0.26f,0,0.5f,0.5f,false,true);
				for(int j=0;j<4;j++)
				{
					for(int k=0;k<4;k++)
					{
						CharaTex[OldTex.Length].SetTexUV(k+j*4,128*k,128*j,128,128);
					}
				}
			}
			else
			{
				CharaTex[OldTex.Length]=new BillBoard(path,1024,64,0,0.26f,0,0.5f,0.5f,false,true);
				for(int j=0;j<8;j++)
				{
					for(int k=0;k<8;k++)
					{
						CharaTex[OldTex.Length].SetTexUV(k+j*8,64*k,64*j,64,64);
					}
				}
			}

		}
		/// <summary>
		/// Builds an array one shorter, ends the removed sheet and shifts the later sheets down one
		/// slot. Example: with four sheets and num 1, the slots get old 0, old 2 and old 3.
		/// </summary>
		public void DeleteTexture(int num)
		{
			BillBoard[] OldTex=CharaTex;

			CharaTex=new BillBoard[CharaTex.Length-1];
			int oldi=0;
			
			
			//注意：テクスチャが１つ消える事を前提としている
			if(OldTex.Length==1)
			{
				OldTex[0].End();
				CharaTex=new BillBoard[0];
				return;
			}

            for (int i = 0; i < OldTex.Length - 1; i++)
            {
				if(i==num)
				{
					OldTex[num].End();
					CharaTex[i]=OldTex[oldi+1];
					oldi+=2;
				}
				else
				{
					CharaTex[i]=OldTex[oldi];
					oldi++;
				}
			}
			
		}
		////////////////////////////////////
		//エディタ専用の機能================
		////////////////////////////////////


		public string GetAnimName(int aninum)
		{
			return AnimData[aninum].AnimName;
		}
		public void SetTexNum(int animnum,int framenum,int texnum)
		{
			AnimData[animnum].UseTexNum[framenum]=texnum;
		}
		public void SetVertexNum(int animnum,int framenum,int vertnum)
		{
			AnimData[animnum].UseVertexNum[framenum]=vertnum;
		}
		public void SetFlagNum(int animnum,int framenum,int flagnum)
		{
			AnimData[animnum].UseFrameFlag[framenum]=flagnum;
		}
		public int GetFlagNum(int animnum,int framenum)
		{
			return AnimData[animnum].UseFrameFlag[framenum];
		}
		public int GetVertexNum(int animnum,int framenum)
		{
			return AnimData[animnum].UseVertexNum[framenum];
		}
		public float GetSpeed(int animnum)
		{
			return AnimData[animnum].AnimSpeed;
		}
		public void SetSpeed(int animnum,float time)
		{
			AnimData[animnum].AnimSpeed=time;
		}
		public void SetAnimName(int animnum,string name)
		{
			AnimData[animnum].AnimName=name;
		}
        public int GetNumTex()
        {
            return CharaTex.Length;
        }
        public int GetNumFrame(int animnum)
        {
            return AnimData[animnum].GetNumFrame();
        }
		public float GetAnimSpeed(int animnum)
		{
			return AnimData[animnum].AnimSpeed;
		}
		public void SetAnimSpeed(int animnum,float speed)
		{
			AnimData[animnum].AnimSpeed=speed;
		}
		public int GetTexNum(int animnum,int frame)
		{
			return AnimData[animnum].UseTexNum[frame];
		}
		public int GetVertNum(int animnum,int frame)
		{
			return AnimData[animnum].UseVertexNum[frame];
		}
		public int GetAlpha(int animnum,int frame)
		{
			return AnimData[animnum].UseAlpha[frame];
		}
        public float GetScale(int animnum, int frame)
        {
            return AnimData[animnum].UseScale[frame];
        }
        public bool GetIsDest(int animnum, int frame)
        {
            return AnimData[animnum].UseIsDest[frame];
        }
		public int GetNextAnimNum(int animnum)
		{
			return AnimData[animnum].NextAnimNum;
		}
		public void SetNextAnimNum(int animnum,int nextanimnum)
		{
			AnimData[animnum].NextAnimNum=nextanimnum;
		}
		/// <summary>
		/// Appends one default frame per texnum entry, then writes into frames 0 to n-1, which are
		/// the new frames only if the animation had none before. startanimnum supplies each frame's
		/// alpha, and every array must be at least as long as texnum.
		/// </summary>
		public void SetAnimData(int animnum,int[]texnum,int[] vertnum,int[] flagnum,int[] startanimnum,float[] scale,bool[] isdelst)
		{
			for(int i=0;i<texnum.Length;i++)
			{
				AnimData[animnum].AddFrame();
			}
			for(int i=0;i<texnum.Length;i++)
			{
				AnimData[animnum].UseTexNum[i]=texnum[i];
				AnimData[animnum].UseVertexNum[i]=vertnum[i];
				AnimData[animnum].UseFrameFlag[i]=flagnum[i];
				AnimData[animnum].UseAlpha[i]=startanimnum[i];
                AnimData[animnum].UseScale[i] = scale[i];
                AnimData[animnum].UseIsDest[i] = isdelst[i];
			}
		}
		/// <summary>
		/// New animations get one default frame, so they are never empty for Draw.
		/// </summary>
		public void AddAnimation()
		{
			Character.CharaAnimData[] olddata=AnimData;
			AnimData=new Character.CharaAnimData[olddata.Length+1];
			for(int i=0;i<olddata.Length;i++)
			{
				AnimData[i]=olddata[i];
			}
			Character.CharaAnimData dat=new Character.CharaAnimData();
			dat.AddFrame();
			AnimData[olddata.Length]=dat;
		}
		public void AddAnimation(string animname)
		{
			Character.CharaAnimData[] olddata=AnimData;
			AnimData=new Character.CharaAnimData[olddata.Length+1];
			for(int i=0;i<olddata.Length;i++)
			{
				AnimData[i]=olddata[i];
			}
			Character.CharaAnimData dat=new Character.CharaAnimData();
			dat.AddFrame();
			dat.AnimName=animname;
			AnimData[olddata.Length]=dat;
		}
		public void AddFrame(int animnum)
		{
			AnimData[animnum].AddFrame();
		}
		public void DeleteFrame(int animnum,int framenum)
		{
			AnimData[animnum].DeleteFrame(framenum);
		}
		/// <summary>
		/// Copies every entry except num into an array one shorter, so later animations move down
		/// one index.
		/// </summary>
		public void DeleteAnimData(int num)
		{
			Character.CharaAnimData[] olddata=AnimData;
			int oldi=0;
			AnimData=new Character.CharaAnimData[olddata.Length-1];
			for(int i=0;i<olddata.Length;i++)
			{
				if(i!=num)
				{
					AnimData[oldi]=olddata[i];
					oldi++;
				}
			}
		}
		public bool IsEffectData()
		{
			return IsEffectBillboard;
		}
		public int GetNumAnim()
		{
			return AnimData.Length;
		}
		public int GetNumTexture()
		{
			return CharaTex.Length;
		}
		/// <summary>
		/// Swaps two animations in place, because OldAniDat is the same array as AnimData; temp
		/// holds the first of the pair until the loop reaches the second. With num1 2 and num2 5,
		/// slot 2 gets old 5 and temp keeps old 2, which then goes to slot 5.
		/// </summary>
		public void ChangeAnimPosition(int num1,int num2)
		{
			Character.CharaAnimData[] OldAniDat=AnimData;
			Character.CharaAnimData temp=null;
			for(int i=0;i<OldAniDat.Length;i++)
			{
				if(i==num1)
				{
					if(temp==null)
					{
						temp=OldAniDat[i];
						AnimData[i]=OldAniDat[num2];
					}
					else
					{
						AnimData[i]=temp;
						temp=null;
					}
				}
				else if(i==num2)
				{
					if(temp==null)
					{
						temp=OldAniDat[i];
						AnimData[i]=OldAniDat[num1];
					}
					else
					{
						AnimData[i]=temp;
						temp=null;
					}
				}
				else
				{
					AnimData[i]=OldAniDat[i];
				}
			}
		}
		/// <summary>
		/// Writes main.dat into fromdatapath in the order the constructors read it, then copies
		/// every file in that folder into todatapath, overwriting files with the same name.
		/// </summary>
		public void Save(string fromdatapath,string todatapath)
		{
			if(System.IO.File.Exists(fromdatapath+"/main.dat"))
			{
				System.IO.File.Delete(fromdatapath+"/main.dat");
			}
			System.IO.StreamWriter SW=new System.IO.StreamWriter(fromdatapath+"/main.dat",false,System.Text.Encoding.GetEncoding("shift_jis"));
			SW.WriteLine(CharaTex.Length);
			// -1 marks a normal sheet; the loaders treat any value other than 1 that way.
			if(IsEffectBillboard)
			{
				SW.WriteLine("1");
			}
			else
			{
				SW.WriteLine("-1");
			}
			SW.WriteLine(AnimData.Length);
			for(int i=0;i<AnimData.Length;i++)
			{
				SW.WriteLine(AnimData[i].AnimName);
				SW.WriteLine(AnimData[i].AnimSpeed);
				SW.WriteLine(AnimData[i].NextAnimNum);
				int numlen=AnimData[i].GetNumFrame();
				SW.WriteLine(numlen.ToString());			
				for(int j=0;j<numlen;j++)
				{
					SW.WriteLine(AnimData[i].UseTexNum[j].ToString());
					SW.WriteLine(AnimData[i].UseVertexNum[j].ToString());
					SW.WriteLine(AnimData[i].UseFrameFlag[j].ToString());
					SW.WriteLine(AnimData[i].UseAlpha[j].ToString());
					SW.WriteLine(AnimData[i].UseScale[j].ToString());
					if(AnimData[i].UseIsDest[j])
					{ 
						SW.WriteLine("true"); 
					}
					else
					{
						SW.WriteLine("false");
					}
				}
			}
			// A trailing line records whether EffectData is set.
			if(EffectData!=null)
			{
				SW.WriteLine("effect");
			}
			else
			{
				SW.WriteLine("none");
			}
			SW.Close();
			SW.Dispose();
			string[] fileset=System.IO.Directory.GetFiles(fromdatapath);
			for(int i=0;i<fileset.Length;i++)
			{
				// Splitting on both separators leaves just the file name for the target path.
				string[] filesplit=fileset[i].Split('\\','/');
				System.IO.File.Copy(fileset[i],todatapath+"/"+filesplit[filesplit.Length-1],true);
			}
		}
	}
}
