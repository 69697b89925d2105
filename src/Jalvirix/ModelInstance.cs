/*
 * Keeps one node per animation frame of a loaded model, linked as a child/sibling tree that
 * mirrors the AnimBone hierarchy, and turns per-frame clocks into matrices for Direct3D drawing.
 * The root is built from a model and walks FirstAnimFrame to create the tree; only the root sets
 * ModelData and a motion controller. Each Render(baseMat) call advances the motion controller,
 * then CalcAnimKey builds the root matrix from SizeVec, RoteVec and PosiVec and walks the tree,
 * stepping every node's key clock and interpolating its keyframes, cross-fading from the previous
 * animation after ChangeAnim. The render methods then set blend, texture and alpha states, upload
 * each node's matrix by bone index, draw the mesh and put the states back. An optional effect
 * track adds a 60-key matrix with per-key texture, blend and alpha choices.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
namespace Jalvirix
{
	/// <summary>
	/// CObjectクラス内で保持させるパラメータ。
	/// 状態変化をさせるテクニックを保持。
	/// </summary>
	public class ModelInstance: System.IDisposable{
		/// <summary>
		/// Matrix this node last computed. At the root CalcAnimKey first stores scale, rotation,
		/// translation and base here, and keyframe sampling then overwrites it. In other nodes it
		/// holds the bone matrix that SetMatrix uploads at slot BoneNum.
		/// </summary>
		public Matrix Mat;
		public Matrix EffectMat = Matrix.Identity;
		public Vector3 PosiVec;
		/// <summary>
		/// Read by CalcAnimKey as yaw (X), pitch (Y) and roll (Z).
		/// </summary>
		public Vector3 RoteVec;
		public C_object ModelData;
		/// <summary>
		/// The toon outline pass adds 1.5 to each component of this scale before use.
		/// </summary>
		public Vector3 SizeVec = new Vector3( 1f ,1f ,1f );
		/// <summary>
		/// Both the indexed world-matrix slot this node's matrix is uploaded to and the index of
		/// its track in AnimData.
		/// </summary>
		public int BoneNum;
		/// <summary>
		/// True only for the root; PlusTime does not overwrite the root's Mat with the incoming
		/// matrix.
		/// </summary>
		public bool IsFirst;
		public ModelInstance childInst;
		public ModelInstance sibInst;
		/// <summary>
		/// Index into ModelData.AnimSet of the animation being played.
		/// </summary>
		public int CurrentUseAnimNum;
		private int CurrentUseTexNum;
		/// <summary>
		/// -1 means no cross-fade is running; any other value is the outgoing animation being faded
		/// out.
		/// </summary>
		int LastUseAnimNum = -1;
		/// <summary>
		/// Divisor for the blend clock: with 10, the fade ends once the accumulated delta time
		/// reaches 10.
		/// </summary>
		private float MaxChangeTime = 10f;
		/// <summary>
		/// Weight of the new animation during a cross-fade, rising from 0 to 1.
		/// </summary>
		private float CurrentChangeTime;
		/// <summary>
		/// Each key number is paired with a fraction from 0 up to 1 of the way to the next key; the
		/// Last pair holds the outgoing animation's position.
		/// </summary>
		private int CurrentAnimKeyNum;
		private int LastAnimKeyNum;
		private float CurrentAnimTime;
		private float LastAnimTime;
		/// <summary>
		/// 0 means no effect, 1 plays the effect once, 2 loops it.
		/// </summary>
		private int IsEffect;
		private int EffectAnimKeyNum;
		private float EffectAnimTime;
		public int EffectAlpha = 255;
		private bool IsDest;
		/// <summary>
		/// Index into ModelData.EffectData; starts at -1, so SetMotionSystem must give a valid
		/// index before any effect is sampled or drawn.
		/// </summary>
		private int CurrentMotionSystemNumber = -1;
		/// <summary>
		/// Kept as float so the fade can move in fractional steps; it is cast to int when passed to
		/// Color.FromArgb, which needs a value from 0 to 255.
		/// </summary>
		private float TexAlpha = 255f;
		private Color TexColor = Color.White;
		public MotionController MController;
		/// <summary>
		/// Frame number and fractional frame time of the motion controller clock driven by
		/// Render_Base.
		/// </summary>
		private int MController_FrameNum = 0;
		private float MController_FrameTime = 0f;
		/// <summary>
		/// ルートのフレームをもつコンストラクタ
		/// </summary>
		/// <param name="obj">ベースのモデル</param>
		public ModelInstance(C_object obj){
			Mat = Matrix.Identity;
			EffectMat = Matrix.Identity;
			PosiVec = new Vector3(0, 0, 0);
			RoteVec = new Vector3(0, 0, 0);
			// InitInstance may replace this controller with the model's MotionDataForFileEdit.
			MController = new MotionController(60);
			this.InitInstance(obj, null, true);
		}
		/// <summary>
		/// ルートで指定した以外のフレームをもつコンストラクタ
		/// </summary>
		/// <param name="obj">基本モデル</param>
		public ModelInstance(C_object obj, AnimBone bone, bool isfirst){
			Mat = Matrix.Identity;
			EffectMat = Matrix.Identity;
			PosiVec = new Vector3(0, 0, 0);
			RoteVec = new Vector3(0, 0, 0);
			// Non-root nodes get neither a MController nor ModelData; the root passes the model
			// and matrices down to them during traversal.
			this.InitInstance(obj, bone, isfirst);
		}
		public void SetUseTextureNum( int texnum ){
			this.CurrentUseTexNum = texnum;
		}
		public int GetUseTextureNum(){
			return this.CurrentUseTexNum;
		}
		/// <summary>
		/// アニメーションを変更するときの基本パラメータを設定する。
		/// 切り替えるアニメーション番号と切り替える前のアニメーション番号
		/// を設定している。
		/// </summary>
		/// <param name="nextanimnum">切り替えるアニメーション</param>
		/// <param name="curanimnum">現在のアニメーション</param>
		public void SetChangeAnimParam(int nextanimnum, int curanimnum){
			this.CurrentUseAnimNum = nextanimnum;
			this.LastUseAnimNum = curanimnum;
			// The outgoing animation's key and fraction are saved so CalcKeyWithChange keeps
			// sampling the old pose at that frozen point while the new animation restarts from key
			// 0.
			this.LastAnimKeyNum = this.CurrentAnimKeyNum;
			this.LastAnimTime = this.CurrentAnimTime;
			this.CurrentAnimKeyNum = 0;
			this.CurrentAnimTime = 0;
			// 子アニメーションがあるときそれにもパラメータを設定
			if( this.childInst != null ){
				// Each node copies its own key and time, because every node keeps a separate
				// clock.
				this.childInst.SetChangeAnimParam( CurrentUseAnimNum, LastUseAnimNum );
			}
			//兄弟アニメーションがあるときそれにもパラメータを設定
			if( this.sibInst != null ){
				this.sibInst.SetChangeAnimParam( CurrentUseAnimNum, LastUseAnimNum );
			}
		}
		public void SetAlpha( int alpha ){
			TexAlpha = alpha;
		}
		public void SetColor( int r, int g, int b ){
			this.TexColor = Color.FromArgb( r, g, b );
		}
		public void SetColor( Color color ){
			this.TexColor = color;
		}
		public bool SetAlpahToZero(){
			// Lowers alpha by 500 per unit of delta time; from 255 with a delta of 0.1 it drops to
			// 205. Returns true whenever this call pushes it below zero, after clamping to 0, so
			// callers can poll it each frame until it reports true.
			this.TexAlpha -= GV.P_System.GetDeltaTime(true)*500;
			if( this.TexAlpha < 0 ){
				this.TexAlpha = 0;
				return true;
			}
			return false;
		}
		public void SetDest( bool dest ){
			this.IsDest = dest;
		}
		/// <summary>
		/// アニメーションを変更時に使うパラメータを設定前の
		/// もの(初期値はデバック用)に設定する。
		/// </summary>
		public void ResetChangeAnimParam(){
			// Ends a cross-fade for the whole subtree; with LastUseAnimNum at -1, CalcAnimKey goes
			// back to PlusTime.
			this.LastUseAnimNum = -1;
			this.MaxChangeTime = 10;
			this.CurrentChangeTime = 0;
			this.LastAnimKeyNum = 0;
			this.LastAnimTime = 0;	
			if( this.childInst != null)
				this.childInst.ResetChangeAnimParam();
			if( this.sibInst != null )
				this.sibInst.ResetChangeAnimParam();
		}
		/// <summary>
		/// そのオブジェクトがエフェクトの情報をもっているとき
		/// 従来のアニメーションを自動で計算するのを止め、エフェクトの
		/// アニメーションをさせる。
		/// </summary>
		public void SetEffect(bool isloop){
			// Looping effects keep running; one-shot effects switch themselves off in
			// EffectAnimCalc when the key wraps.
			if( isloop )
				IsEffect = 2;
			else
				IsEffect = 1;
		}
		/// <summary>
		/// エフェクトのキーフレームアニメーションの計算
		/// </summary>
		/// <returns>マトリックス</returns>
		public Matrix EffectAnimCalc(){
			// Returns identity when there is no effect data or no effect playing, so the result
			// can be multiplied in without changing anything.
			Matrix resultMat = Matrix.Identity;
			if( ModelData.EffectData == null )
				return resultMat;
			if( IsEffect == 0 )
				return resultMat;
			// With animation sets, the effect clock grows by AnimSpeed × delta × 60. Without them
			// it grows by EffectSpeed once per call, regardless of delta time.
			if( ModelData.AnimSet != null ){
				EffectAnimTime += ModelData.AnimSet[CurrentUseAnimNum].AnimSpeed * GV.P_System.GetDeltaTime(true)*60;
			}else{
				EffectAnimTime += ModelData.EffectData[CurrentMotionSystemNumber].EffectSpeed;
			}
			// Whole units of time become key steps: 0.9 + 0.3 = 1.2 gives one step with 0.2 left.
			// Keys run from 0 to 59, and when they wrap a one-shot effect (1) turns off while a
			// looping one (2) continues.
			while( EffectAnimTime >= 1 ){
				EffectAnimTime--;
				EffectAnimKeyNum++;
				if( EffectAnimKeyNum >= 60 ){
					EffectAnimKeyNum = 0;
					if( IsEffect == 1){
						IsEffect = 0;
					}
				}
			}
			// The effect is still sampled on the call where a one-shot has just ended, at key 0.
			resultMat = ModelData.EffectData[CurrentMotionSystemNumber].GetEffectMatrix( EffectAnimKeyNum , EffectAnimTime );
			return resultMat;
		}
		/// <summary>
		/// Chooses which EffectData entry Render and EffectAnimCalc read. InitInstance turns
		/// effects on automatically when EffectData exists, so this must be set first.
		/// </summary>
		public void SetMotionSystem( int nummotion ){
			this.CurrentMotionSystemNumber = nummotion;
		}
		public int GetMotionSystem(){
			return this.CurrentMotionSystemNumber;
		}
		/// <summary>
		/// 自分の保持している移動行列に設定値を代入する
		/// </summary>
		public void ChangePosition(float x, float y, float z)
		{
			PosiVec.X = x;
			PosiVec.Y = y;
			PosiVec.Z = z;
		}
		public int GetKeyNum(){
			return CurrentAnimKeyNum;
		}

		/// <summary>
		/// 現在の移動量に設定された値を足す
		/// </summary>
		/// <param name="dx">動く量</param>
		/// <param name="dy">動く量</param>
		/// <param name="dz">動く量</param>
		public void PlusPosition(float dx, float dy, float dz)
		{
			this.PosiVec.X += dx;
			this.PosiVec.Y += dy;
			this.PosiVec.Z += dz;
		}
		/// <summary>
		/// 自分の保持している回転行列に設定値を代入する
		/// </summary>
		public void ChangeAngle(float x, float y, float z)
		{
			RoteVec.X = x;
			RoteVec.Y = y;
			RoteVec.Z = z;
		}
		/// <summary>
		/// 現在の回転量に設定された値を足す
		/// </summary>
		/// <param name="dx">回転量</param>
		/// <param name="dy">回転量</param>
		/// <param name="dz">回転量</param>
		public void PlusAngle(float dx, float dy, float dz)
		{
			this.RoteVec.X += dx;
			this.RoteVec.Y += dy;
			this.RoteVec.Z += dz;
		}
		/// <summary>
		/// 自分の保持しているスケーリング行列に設定値を代入する
		/// </summary>
		/// <param name="x">倍率</param>
		/// <param name="y">倍率</param>
		/// <param name="z">倍率</param>
		public void ChangeSize(float x, float y, float z)
		{
			SizeVec.X = x;
			SizeVec.Y = y;
			SizeVec.Z = z;
		}
		/// <summary>
		/// 現在の拡大率量に設定された値を足す
		/// </summary>
		/// <param name="dx">倍率</param>
		/// <param name="dy">倍率</param>
		/// <param name="dz">倍率</param>
		public void PlusSize(float dx, float dy, float dz)
		{
			this.SizeVec.X += dx;
			this.SizeVec.Y += dy;
			this.SizeVec.Z += dz;
		}
		public Matrix GetMatrix(int num){
			// Depth-first search for a node by bone number, checking this node, then its children,
			// then its siblings. Identity doubles as "not found", so an unmatched number returns
			// identity, and a match whose Mat is identity lets the search continue into siblings.
			Matrix returnMat = Matrix.Identity;
			if(BoneNum == num)
				return Mat;
			if( returnMat == Matrix.Identity && childInst != null)
				returnMat = childInst.GetMatrix(num);
			if( returnMat == Matrix.Identity && sibInst != null)
				returnMat = sibInst.GetMatrix(num);
			return returnMat;
		}
		/// <summary>
		/// ModelInstanceの初期化
		/// </summary>
		/// <param name="bone">XFileの連携フレームに対応</param>
		/// <param name="isfirst">このModelInstanceがこのオブジェクトのルートか</param>
		protected void InitInstance(C_object obj, AnimBone bone, bool isfirst){
			// The root calls this method again as a non-root with FirstAnimFrame, so the root node
			// also represents the first frame: it takes that frame's BoneNum and builds the child
			// and sibling nodes from it.
			if( isfirst ){
				// ルートのとき
				this.IsFirst = true;
				this.ModelData = obj;
				if( ModelData.MotionDataForFileEdit != null ){
					MController = ModelData.MotionDataForFileEdit;
				}
				Mat = Matrix.Identity;
				this.InitInstance(obj, obj.FirstAnimFrame, false );
				if( ModelData.EffectData != null ){
					// Effects start looping as soon as the model carries effect data.
					this.SetEffect( true );
				}
			}else{
				// 配下のとき
				if( bone == null )
					return;
				// Each node mirrors one AnimBone; the recursion builds the whole tree before the
				// constructor returns.
				this.BoneNum = bone.BoneNum;
				if( bone.ChildBone != null ){
					this.childInst = new ModelInstance(obj, bone.ChildBone, false);
				}
				if( bone.SibBone != null ){
					this.sibInst = new ModelInstance(obj, bone.SibBone, false);
				}
			}
		}

		/// <summary>
		/// 子と兄弟のフレームを呼び続けて描画する。
		/// 基本的に基本モデルから呼ばれる。
		/// </summary>
		public void Render(){
			// Draws with the Mat values left by the last CalcAnimKey and advances no clocks. While
			// an effect plays, its current key picks additive (One) or normal blending and the
			// texture; otherwise IsDest and CurrentUseTexNum decide.
			if( ModelData.EffectData != null && IsEffect != 0 ){
				if( ModelData.EffectData[CurrentMotionSystemNumber].IsDest[EffectAnimKeyNum] == 1 ){
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.One;
				}else{
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
				}
				GV.VARIABLE.GraphicDevice.SetTexture( 0, ModelData.TexData[ModelData.EffectData[CurrentMotionSystemNumber].TexNum[EffectAnimKeyNum]] );
			}else{
				if( IsDest ){
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.One;
				}else{
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
				}
				if( ModelData.TexData != null ){
					GV.VARIABLE.GraphicDevice.SetTexture( 0 , ModelData.TexData[CurrentUseTexNum]);
				}
			}
			// Vertex blending stays off unless the model has animation sets, in which case
			// RenderParts switches it to three weights.
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.Disable;
			if( ModelData.EffectData != null && IsEffect != 0 ){
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TFactor;
				// Stage 0 alpha comes from the texture factor (AlphaArgument1 = TFactor), so the
				// alpha of this colour controls transparency.
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( (int)ModelData.EffectData[CurrentMotionSystemNumber].AlphaKey[EffectAnimKeyNum] , 155 , 255 , 255 ).ToArgb();
			}else{
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( (int)TexAlpha , 155 , 255 , 255 ).ToArgb();
			}
			// With animation sets the bone matrices go to indexed world slots; without them the
			// single world matrix is set to Mat.
			if( ModelData.AnimSet != null ){
				if( ModelData.AnimSet[CurrentUseAnimNum].AnimData != null ){
					RenderParts(this, true);
				}else{
					RenderParts(this, false);
				}
			}else{
				GV.VARIABLE.GraphicDevice.Transform.World = Mat;
			}
			ModelData.MeshData.RenderMesh();
			// Puts back the states changed above (counter-clockwise culling, texture alpha, normal
			// blending, opaque white factor) so later draws start from them.
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.CounterClockwise;
			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.Disable;
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( 255 , 255 , 255 , 255 ).ToArgb();
		}
		/// <summary>
		/// 影の表示を加えた通常のレンダー
		/// </summary>
		/// <param name="baseMat">基準の行列</param>
		public void Render(Matrix baseMat){
			// Toon models draw the enlarged outline hull first, then the normal mesh over it.
			if(ModelData.IsToon){
				this.RenderShadow(baseMat);
			}
			this.Render_Base(baseMat);
		}
		/// <summary>
		/// 描画
		/// </summary>
		private void Render_Base(Matrix baseMat){
			//enabled(カリング？）なしで設定します
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.None;
			Matrix matEfc = Matrix.Identity;
			if( this.MController != null ){
				// Advances the controller clock by 10 frames per unit of delta time. For example,
				// a FrameTime of 0.7 with a delta of 0.05 gives 1.2, so the frame steps once and
				// 0.2 remains; the frame wraps to 0 on reaching GetNumFrame().
				MController_FrameTime += GV.P_System.GetDeltaTime(true)*10;
				bool loop = true;
				while( loop ){
					if( MController_FrameTime >= 1){
						MController_FrameTime --;
						MController_FrameNum ++;
						if( this.MController.GetNumFrame() <= this.MController_FrameNum ){
							MController_FrameNum = 0;
						}
					}else{
						loop = false;
					}
				}
				// When a controller exists, its result sets TexAlpha on every call, replacing any
				// value passed to SetAlpha in between.
				this.MController.CalcData( MController_FrameNum , MController_FrameTime );
				matEfc = this.MController.GetCalcedMatrix();
				this.SetAlpha( this.MController.GetCalcedAlpha() );
			}
			// The controller matrix is multiplied on the right of the base matrix before the tree
			// is computed.
			baseMat *= matEfc;
			// This has to run before the state setup below, because it computes the Mat of every
			// node that RenderParts uploads.
			CalcAnimKey(this.ModelData , baseMat , false);
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.None;
			if( ModelData.EffectData != null && IsEffect != 0 ){
				if( ModelData.EffectData[CurrentMotionSystemNumber].IsDest[EffectAnimKeyNum] == 1 ){
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.One;
				}else{
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
				}
				GV.VARIABLE.GraphicDevice.SetTexture( 0, ModelData.TexData[ModelData.EffectData[CurrentMotionSystemNumber].TexNum[EffectAnimKeyNum]] );
			}else{
				if( IsDest ){
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.One;
				}else{
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
				}
				if( ModelData.TexData != null ){
					GV.VARIABLE.GraphicDevice.SetTexture( 0 , ModelData.TexData[CurrentUseTexNum]);
				}
			}
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.Disable;
			if( ModelData.EffectData != null && IsEffect != 0 ){
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( (int)ModelData.EffectData[CurrentMotionSystemNumber].AlphaKey[EffectAnimKeyNum] , 155 , 255 , 255 ).ToArgb();
			}else{
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( (int)TexAlpha , 155 , 255 , 255 ).ToArgb();
			}
			if( ModelData.AnimSet != null ){
				if( ModelData.AnimSet[CurrentUseAnimNum].AnimData != null ){
					RenderParts(this, true);
				}else{
					RenderParts(this, false);
				}
			}else{
				GV.VARIABLE.GraphicDevice.Transform.World = Mat;
			}
			ModelData.MeshData.RenderMesh();
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.CounterClockwise;
			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.Disable;
			// This pass also resets the stage 0 colour argument to the texture colour.
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( 255 , 255 , 255 , 255 ).ToArgb();
		}
		private void RenderShadow(Matrix baseMat){
			// Outline pass. With istoon set, CalcAnimKey enlarges the scale by 1.5 per axis, and
			// clockwise culling then leaves the inside of that enlarged hull visible around the
			// model. This call also advances the animation, effect and blend clocks, and
			// Render_Base advances them again.
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.None;
			CalcAnimKey(this.ModelData , baseMat , true);
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.Clockwise;
			if( ModelData.EffectData != null && IsEffect != 0 ){
				if( ModelData.EffectData[CurrentMotionSystemNumber].IsDest[EffectAnimKeyNum] == 1 ){
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.One;
				}else{
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
				}
				GV.VARIABLE.GraphicDevice.SetTexture( 0, ModelData.TexData[ModelData.EffectData[CurrentMotionSystemNumber].TexNum[EffectAnimKeyNum]] );
			}else{
				if( IsDest ){
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.One;
				}else{
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
				}
				if( ModelData.TexData != null ){
					// The outline is drawn untextured, with alpha taken from the diffuse colour.
					GV.VARIABLE.GraphicDevice.SetTexture( 0 , null );
					GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.Diffuse;
				}
			}
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.Disable;
			if( ModelData.EffectData != null && IsEffect != 0 ){
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( (int)ModelData.EffectData[CurrentMotionSystemNumber].AlphaKey[EffectAnimKeyNum] , 155 , 255 , 255 ).ToArgb();
			}
			if( ModelData.AnimSet != null ){
				if( ModelData.AnimSet[CurrentUseAnimNum].AnimData != null ){
					RenderParts(this, true);
				}else{
					RenderParts(this, false);
				}
			}else{
				GV.VARIABLE.GraphicDevice.Transform.World = Mat;
			}
			// The mesh's separate shadow/outline geometry is drawn instead of the normal mesh.
			ModelData.MeshData.RenderShadowMesh();
			GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.CounterClockwise;
			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.Disable;
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			GV.VARIABLE.GraphicDevice.RenderState.TextureFactor = Color.FromArgb( 255 , 255 , 255 , 255 ).ToArgb();
		}
		/// <summary>
		/// Xファイルからひっぱったフレーム事にマトリックスを用いて
		/// レンダリングを行う。
		/// </summary>
		/// <param name="originstance">メッシュから読み込んだフレーム情報を持っている大本のレンダリングマトリックス</param>
		/// <param name="isanim">アニメーションを行うかどうか</param>
		private void RenderParts(ModelInstance originstance, bool isanim){
			//Vertex.vertexblend = 3は３つのボーンからウェイトに影響を受けるようになります。
			//たとえば右足のボーンを中心にしてウェイトの調整がしてあった場合その周りのボーンから
			//ウェイトの影響を受けてコキコキと動くようになります。普通はこの設定をしないとアニメーション
			//はしないはずです。
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend = VertexBlend.ThreeWeights;
			// Bone matrices are uploaded only when isanim is true; otherwise the indexed slots are
			// not refreshed by this call.
			if(isanim)
			{
				SetMatrix();
			}
		}
		/// <summary>
		/// 子供達と兄弟達にもメッシュ情報（移動変化行列）を渡し、タスクを配る
		/// </summary>
		private void SetMatrix(){
			// Uploads this node's Mat to world slot BoneNum, then does the same for the whole
			// subtree, so vertex weights can reference each bone's matrix.
			GV.VARIABLE.GraphicDevice.Transform.SetWorldMatrixByIndex(this.BoneNum, this.Mat);
			if(childInst != null){
				childInst.SetMatrix();
			}
			if(sibInst != null){
				sibInst.SetMatrix();
			}
		}
		public void SetTexNum( int num ){
			this.CurrentUseTexNum = num;
		}
		public void ChangeAnim( int animnum ){
			// Starts a cross-fade from the current animation. MaxChangeTime and CurrentChangeTime
			// are set here on the node ChangeAnim is called on, and CalcAnimKey reads them on that
			// node.
			this.SetChangeAnimParam(animnum, this.CurrentUseAnimNum);
			this.MaxChangeTime = 10;
			this.CurrentChangeTime = 0;
			this.CurrentChangeTime = 0;
		}
		/// <summary>
		/// 各フレームの変化するアニメーションマトリックスを計算
		/// </summary>
		public void AnimCalc( Matrix baseMat , int cAnimNum, float cDTime){
			// Computes every node's matrix without drawing and advances the same clocks a render
			// call would.
			this.CalcAnimKey(this.ModelData , baseMat , false );
		}
		/// <summary>
		/// 次のキーフレームを取得し、前のフレームとその次のフレームの補完をとることで
		/// 滑らかなアニメーションを作る。このキーフレームの行列は各フレームの１階層下の
		/// ボーンの行列も含んでいる。
		/// </summary>
		private void CalcAnimKey(C_object model, Matrix baseMat, bool istoon ){
			// An active effect's matrix is multiplied in front of the base matrix.
			Matrix effectMatrix = Matrix.Identity;
			if( IsEffect != 0 ){
				effectMatrix = EffectAnimCalc();
				baseMat = Matrix.Multiply( effectMatrix, baseMat );
			}
			// The blend weight grows by delta / MaxChangeTime; with 10 and a delta of 0.5 per
			// call, 20 calls bring it to 1 and the fade ends. Afterwards MaxChangeTime stays at 0,
			// so the weight does not grow again until ChangeAnim sets it back to 10.
			if(LastUseAnimNum != -1 && MaxChangeTime != 0){
				CurrentChangeTime += GV.P_System.GetDeltaTime(true) / MaxChangeTime;
			}
			if(LastUseAnimNum != -1 && CurrentChangeTime >= 1){
				ResetChangeAnimParam();
				LastUseAnimNum = -1;
				MaxChangeTime = 0;
				CurrentChangeTime = 0;
			}
			Matrix size, trans, poi;
			// For the outline, a SizeVec of (1,1,1) becomes (2.5,2.5,2.5).
			if( !istoon ){
				size = Matrix.Scaling( this.SizeVec );
			}else{
				Vector3 sizeVec = Vector3.Empty;
				sizeVec.X = this.SizeVec.X+1.5f;
				sizeVec.Y = this.SizeVec.Y+1.5f;
				sizeVec.Z = this.SizeVec.Z+1.5f;
				size = Matrix.Scaling( sizeVec );
			}
			trans = Matrix.RotationYawPitchRoll( RoteVec.X , RoteVec.Y , RoteVec.Z);
			poi = Matrix.Translation( this.PosiVec );
			// The order is scale, then rotation, then translation, then base. Direct3D multiplies
			// row vectors on the left, so vertices are scaled first.
			this.Mat = Matrix.Multiply(size, trans);
			this.Mat = Matrix.Multiply(this.Mat, poi);
			this.Mat = Matrix.Multiply(this.Mat, baseMat);
			//回転、移動、拡大縮小のマトリックスをここで作る。
			if(ModelData != null){
				// Models with no animation, or an empty AnimSet, give every node the same root
				// matrix and skip keyframes.
				if(!ModelData.IsAnimation || ModelData.AnimSet.Count == 0){
					this.SetMatToNoAnimFrame(this.Mat);
					return;
				}
			}
			// Key time advances by 60 × delta × AnimSpeed; a delta of 1/60 at speed 1 moves one
			// key per call.
			float plusTime = 60 * GV.P_System.GetDeltaTime(true) * model.AnimSet[CurrentUseAnimNum].AnimSpeed;
			//鍵の番号と時間の計算。基本的に+して時間１超えるごとにキーを－１、キーナンバーを＋１している
			if( this.LastUseAnimNum == -1 ){
				// The root passes its own Mat by reference, so inside PlusTime and CalcKey the
				// parameter m is the root's Mat itself.
				this.PlusTime(model.FirstAnimFrame, model , plusTime, ref this.Mat);
			}else{
				this.PlusTimeWithChange(model.FirstAnimFrame, model , plusTime, ref this.Mat, LastAnimTime, LastAnimKeyNum, CurrentChangeTime);
			}
		}

		private void SetMatToNoAnimFrame(Matrix m){
			this.Mat = m;
			if(childInst != null){
				this.childInst.SetMatToNoAnimFrame(m);
			}
			if(sibInst != null){
				this.sibInst.SetMatToNoAnimFrame(m);
			}
		}

		private void PlusTime(AnimBone bone, C_object obj, float time, ref Matrix m){
			Matrix matNoOffset = Matrix.Identity;
			// Non-root nodes start from the parent matrix they are given; the root keeps the
			// matrix CalcAnimKey just built.
			if(!this.IsFirst){
				this.Mat = m;
			}
			this.CurrentAnimTime += time;
			// Each node wraps at its own bone's key count: with 4 keys, a carry from key 3 returns
			// to 0.
			while(this.CurrentAnimTime >= 1){
				CurrentAnimTime--;
				CurrentAnimKeyNum++;
				if(CurrentAnimKeyNum == obj.AnimSet[this.CurrentUseAnimNum].AnimData[bone.BoneNum].Key.NumKey){
					CurrentAnimKeyNum = 0;
				}
			}
			// CalcKey writes this node's Mat and returns, through matNoOffset, the transform
			// without the bone offset. Children chain from that value, while siblings reuse the
			// same parent matrix m.
			this.CalcKey(bone, obj.AnimSet[this.CurrentUseAnimNum].AnimData[bone.BoneNum], ref m, ref matNoOffset);
			if(childInst != null){
				childInst.PlusTime(bone.ChildBone, obj, time ,ref matNoOffset);
			}
			if(sibInst != null){
				sibInst.PlusTime(bone.SibBone, obj, time ,ref m);
			}
		}

		private void PlusTimeWithChange(AnimBone bone, C_object obj, float time, ref Matrix m, float ltimeDelta,int ltimeKey,float cTime){
			Matrix matNoOffset = Matrix.Identity;
			if(!this.IsFirst){
				this.Mat = m;
			}
			this.CurrentAnimTime += time;
			while(this.CurrentAnimTime >= 1){
				CurrentAnimTime--;
				CurrentAnimKeyNum++;
				if(CurrentAnimKeyNum == obj.AnimSet[this.CurrentUseAnimNum].AnimData[bone.BoneNum].Key.NumKey){
					CurrentAnimKeyNum = 0;
				}
			}
			// This is the same traversal as PlusTime, but it also reads the outgoing animation's
			// track for this bone, and CalcKeyWithChange mixes the two by cTime.
			this.CalcKeyWithChange(bone, obj.AnimSet[this.CurrentUseAnimNum].AnimData[bone.BoneNum], ref m, ref matNoOffset,
				obj.AnimSet[LastUseAnimNum].AnimData[bone.BoneNum], ltimeDelta, ltimeKey, cTime);
			if(childInst != null){
				childInst.PlusTimeWithChange(bone.ChildBone, obj, time ,ref matNoOffset,
					ltimeDelta, ltimeKey, cTime);
			}
			if(sibInst != null){
				sibInst.PlusTimeWithChange(bone.SibBone, obj, time ,ref m,
					ltimeDelta, ltimeKey, cTime);
			}
		}

		private void CalcKey(AnimBone bone, Animation aniFra, ref Matrix m, ref Matrix matNoOffset){
			Matrix pMat, rMat, sMat;
			Quaternion q;
			// At the last key the interpolation target is key 0, so the track loops; otherwise the
			// target is the next key.
			if(this.CurrentAnimKeyNum == aniFra.Key.NumKey - 1)
			{
				// Position and scale are linear blends of key matrices weighted 1 − t and t, and
				// rotation is a quaternion slerp. At key 2 with t = 0.25, the result is 75% key 2
				// and 25% key 3.
				pMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[0],this.CurrentAnimTime);
				sMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[0],this.CurrentAnimTime);
				q = Quaternion.Slerp(aniFra.Key.rotaKey[this.CurrentAnimKeyNum], aniFra.Key.rotaKey[0], this.CurrentAnimTime);
			}else{
				pMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[this.CurrentAnimKeyNum + 1],this.CurrentAnimTime);
				sMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[this.CurrentAnimKeyNum + 1],this.CurrentAnimTime);
				q = Quaternion.Slerp(aniFra.Key.rotaKey[this.CurrentAnimKeyNum], aniFra.Key.rotaKey[this.CurrentAnimKeyNum + 1], this.CurrentAnimTime);
				
			}
			rMat = Matrix.RotationQuaternion(q);
			rMat = Matrix.Multiply(sMat,rMat);
			// The local transform is scale, rotation and position, followed by the parent matrix
			// m. m is read here before Mat is assigned, which matters at the root, where m is Mat.
			matNoOffset = Matrix.Multiply(rMat, pMat);
			Matrix invMat = Matrix.Invert(bone.MatTrans);
			matNoOffset = Matrix.Multiply(matNoOffset, m);
			// Bones numbered 0 or -1 get the inverse of their MatTrans placed in front.
			if(this.BoneNum == -1 || this.BoneNum == 0)
				matNoOffset = Matrix.Multiply(invMat, matNoOffset);
			// Skinning bones get their offset matrix in front for upload. matNoOffset, without the
			// offset, is what children build on.
			if(bone.IsBone ){
				Mat = Matrix.Multiply(bone.MatOffset, matNoOffset);
			}else{
				Mat = matNoOffset;
			}
			//↑現在のキーと次のキーから、小数点までの現在のフレーム値を掛けて足すことでデータを更新する。
		}

		public void CalcKeyWithChange(AnimBone bone, Animation aniFra, 
			ref Matrix m, ref Matrix matNoOffset,
			Animation lAniFra, float ltimeDelta,int ltimeKey,float cTime){

			Matrix pMat, rMat, sMat, lpMat, lsMat;
			Quaternion q, lq;
			// The old pose uses LastAnimKeyNum and LastAnimTime as frozen by SetChangeAnimParam;
			// they do not advance during the fade.
			if(this.LastAnimKeyNum == lAniFra.Key.NumKey - 1)
			{
				lpMat = GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[this.LastAnimKeyNum],1 - this.LastAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[0],this.LastAnimTime);
				lsMat = GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[this.LastAnimKeyNum],1 - this.LastAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[0],this.LastAnimTime);
				lq = Quaternion.Slerp(lAniFra.Key.rotaKey[this.LastAnimKeyNum], lAniFra.Key.rotaKey[0], this.LastAnimTime);
			}else{
				lpMat = GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[this.LastAnimKeyNum],1 - this.LastAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[this.LastAnimKeyNum + 1],this.LastAnimTime);
				lsMat = GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[this.LastAnimKeyNum],1 - this.LastAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[this.LastAnimKeyNum + 1],this.LastAnimTime);
				lq = Quaternion.Slerp(lAniFra.Key.rotaKey[this.LastAnimKeyNum], lAniFra.Key.rotaKey[this.LastAnimKeyNum + 1], this.LastAnimTime);
			}
			if(this.CurrentAnimKeyNum == aniFra.Key.NumKey - 1)
			{
				pMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[0],this.CurrentAnimTime);
				sMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[0],this.CurrentAnimTime);
				q = Quaternion.Slerp(aniFra.Key.rotaKey[this.CurrentAnimKeyNum], aniFra.Key.rotaKey[0], this.CurrentAnimTime);
			}else{
				pMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[this.CurrentAnimKeyNum + 1],this.CurrentAnimTime);
				sMat = GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[this.CurrentAnimKeyNum],1 - this.CurrentAnimTime)
					+ GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[this.CurrentAnimKeyNum + 1],this.CurrentAnimTime);
				q = Quaternion.Slerp(aniFra.Key.rotaKey[this.CurrentAnimKeyNum], aniFra.Key.rotaKey[this.CurrentAnimKeyNum + 1], this.CurrentAnimTime);
			}
			// Cross-fade: a cTime of 0.3 gives 70% old pose and 30% new for position and scale,
			// and a slerp 0.3 of the way for rotation.
			pMat = GV.P_Graphic.MatrixMultipltWithFloat(lpMat, 1-cTime) + GV.P_Graphic.MatrixMultipltWithFloat(pMat,cTime);
			sMat = GV.P_Graphic.MatrixMultipltWithFloat(lsMat, 1-cTime) + GV.P_Graphic.MatrixMultipltWithFloat(sMat,cTime);
			q = Quaternion.Slerp(lq,q,cTime);
			rMat = Matrix.RotationQuaternion(q);
			rMat = Matrix.Multiply(sMat,rMat);
			matNoOffset = Matrix.Multiply(rMat, pMat);
			Matrix invMat = Matrix.Invert(bone.MatTrans);
			matNoOffset = Matrix.Multiply(matNoOffset, m);
			if(this.BoneNum == -1 || this.BoneNum == 0)
				matNoOffset = Matrix.Multiply(invMat, matNoOffset);
			if(bone.IsBone ){
				Mat = Matrix.Multiply(bone.MatOffset, matNoOffset);
			}else{
				Mat = matNoOffset;
			}
			//↑現在のキーと次のキーから、小数点までの現在のフレーム値を掛けて足すことでデータを更新する。
		}

		/// <summary>
		/// オブジェクトの解放
		/// </summary>
		public void End(){
			// Releases the subtree depth-first, children and siblings before this node's own
			// Dispose.
			if(childInst != null){
				childInst.End();
			}
			if(sibInst != null){
				sibInst.End();
			}
			this.Dispose();
		}
		public void Dispose(){
		}
	}
}
