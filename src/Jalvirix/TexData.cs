/*
 * Holds one Direct3D texture loaded from an image file, plus a width and height supplied by the
 * caller, and draws it on the shared device GV.VARIABLE.GraphicDevice. Each draw overload binds
 * the texture and its argument's vertex buffer to stream 0 and sets the vertex format for that
 * shape type. It then renders two triangles as a strip, which is one quad from four vertices. When
 * the argument's dest_one flag is set, destination blending becomes additive for that draw and is
 * then set to InvSourceAlpha. End releases the texture.
 */
using System;
using System.IO;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix{
    public class TexData:IDisposable{//テクスチャ情報を持たせるクラス
        private string Path;			//画像のパス
        public Texture Tex;				//テクスチャの画像内容
        private int Width;
        private int Height;
        public TexData(string path,int wid,int hei){
            Path=path;
            Width=wid;
            Height=hei;

			// The file is opened read-only and closed when the using block ends. Width and height
			// arguments of 0 make the loader use the image's own size, with one mip level, the
			// managed pool and linear filtering, so the stored Width and Height do not come from
			// the file.
			using(System.IO.Stream ms=new System.IO.FileStream(Path,System.IO.FileMode.Open,System.IO.FileAccess.Read))
            Tex=TextureLoader.FromStream(GV.VARIABLE.GraphicDevice,ms,0,0,1,0,Microsoft.DirectX.Direct3D.Format.Unknown,Pool.Managed,Filter.Linear,Filter.Linear,0);
        }
        public int GetWidth(){
            return Width;
        }
        public int GetHeight(){
            return Height;
        }
        /// <summary>
        /// Screen-space sprite whose vertices are pre-transformed, so no world or view matrices
        /// apply. Nothing is drawn if there is no device or no texture.
        /// </summary>
        public void Draw(Tex2D vdata){//スプライト
            if(GV.VARIABLE.GraphicDevice==null) return;		//描画先がないので、終了
            if(Tex==null) return;							//テクスチャデータがないので終了
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.One;//レンダリング先を加算合成にする                
            }
            GV.VARIABLE.GraphicDevice.SetTexture(0,Tex);		//テクスチャを用意
            GV.VARIABLE.GraphicDevice.SetStreamSource(0,vdata.vertexBuffer,0);	//表示する版ポリゴンをデバイスに渡す。
            GV.VARIABLE.GraphicDevice.VertexFormat=CustomVertex.TransformedColoredTextured.Format;	//頂点フォーマットを登録
            GV.VARIABLE.GraphicDevice.DrawPrimitives(PrimitiveType.TriangleStrip,0,2);					//プリミティブ(形状タイプと頂点情報)をレンダリングデバイスに渡す
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;//レンダリング先を通常に戻す
            }
        }
        /// <summary>
        /// Same as the sprite draw, but with positioned colored vertices. It also sets linear
        /// minification and mip filtering on sampler 0, and those sampler states remain set after
        /// the call.
        /// </summary>
        public void Draw(BillBoard vdata){//位置情報付きのスプライト
            if(GV.VARIABLE.GraphicDevice==null) return;		//描画先がないので、終了
            if(Tex==null) return;							//テクスチャデータがないので終了
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.One;//レンダリング先を加算合成にする                
            }
            GV.VARIABLE.GraphicDevice.SetTexture(0,Tex);		//テクスチャを用意
            GV.VARIABLE.GraphicDevice.SetStreamSource(0,vdata.vertexBuffer,0);	//表示する版ポリゴンをデバイスに渡す。
			GV.VARIABLE.GraphicDevice.SetSamplerState(0,SamplerStageStates.MinFilter,(int)TextureFilter.Linear);
			GV.VARIABLE.GraphicDevice.SetSamplerState(0,SamplerStageStates.MipFilter,(int)TextureFilter.Linear);

            GV.VARIABLE.GraphicDevice.VertexFormat=CustomVertex.PositionColoredTextured.Format;	//頂点フォーマットを登録
            GV.VARIABLE.GraphicDevice.DrawPrimitives(PrimitiveType.TriangleStrip,0,2);					//プリミティブ(形状タイプと頂点情報)をレンダリングデバイスに渡す
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;//レンダリング先を通常に戻す
            }
        }
        /// <summary>
        /// Uses vertices with position and texture coordinates only, with no vertex color. The body
        /// matches the BillBoardFix overload.
        /// </summary>
        public void DrawBill(BillBoard vdata){//3D
            if(GV.VARIABLE.GraphicDevice==null) return;		//描画先がないので、終了
            if(Tex==null) return;							//テクスチャデータがないので終了
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.One;//レンダリング先を加算合成にする                
            }
            GV.VARIABLE.GraphicDevice.SetTexture(0,Tex);		//テクスチャを用意
            GV.VARIABLE.GraphicDevice.SetStreamSource(0,vdata.vertexBuffer,0);	//表示する版ポリゴンをデバイスに渡す。
            GV.VARIABLE.GraphicDevice.VertexFormat=CustomVertex.PositionTextured.Format;	//頂点フォーマットを登録
            GV.VARIABLE.GraphicDevice.DrawPrimitives(PrimitiveType.TriangleStrip,0,2);					//プリミティブ(形状タイプと頂点情報)をレンダリングデバイスに渡す
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;//レンダリング先を通常に戻す
            }
        }
        public void Draw(BillBoardFix vdata){//3D
            if(GV.VARIABLE.GraphicDevice==null) return;		//描画先がないので、終了
            if(Tex==null) return;							//テクスチャデータがないので終了
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.One;//レンダリング先を加算合成にする                
            }
            GV.VARIABLE.GraphicDevice.SetTexture(0,Tex);		//テクスチャを用意
            GV.VARIABLE.GraphicDevice.SetStreamSource(0,vdata.vertexBuffer,0);	//表示する版ポリゴンをデバイスに渡す。
            GV.VARIABLE.GraphicDevice.VertexFormat=CustomVertex.PositionTextured.Format;	//頂点フォーマットを登録
            GV.VARIABLE.GraphicDevice.DrawPrimitives(PrimitiveType.TriangleStrip,0,2);					//プリミティブ(形状タイプと頂点情報)をレンダリングデバイスに渡す
            if(vdata.dest_one){
                GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;//レンダリング先を通常に戻す
            }
        }
        /// <summary>
        /// Dispose itself releases nothing, so End is the call that frees the texture.
        /// </summary>
        public void End(){
            if(Tex!=null)			Tex.Dispose();
            Dispose();
        }
        public void Dispose(){
        }
    }
}
