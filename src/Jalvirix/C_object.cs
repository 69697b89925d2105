/*
 * Loads a model from a data folder. The constructor reads model.tco through EG's line reader to
 * build a skinned or plain Mesh, plus a bone tree when skinned. LoadAdFile then reads all.ad for
 * texture, animation and effect counts, loads the numbered texture and .tcm files, optional
 * per-animation speeds and optional effect data. MakeAdFile writes the same layout back. End
 * releases what was loaded.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;


namespace Jalvirix
{
/// <summary>
/// Counts taken from the all.ad header; NumTex and NumAnim set how many numbered files LoadAdFile
/// loads.
/// </summary>
public class AnimParam
{
	public int NumAnim=0;
	public int NumTex=0;
	public int NumEffect = 0;
}

public class C_object : System.IDisposable
{

	public string DataFolderPath = "";
	public List<Texture> TexData = null;

	public Mesh MeshData = null;
	public AnimBone FirstAnimFrame = null;
	public AnimParam AniParam = null;
	public MotionController MotionData = null;

	public List<AnimationSet> AnimSet = null;
	public List<MotionSystem> MotionSystem = null;

	public bool IsAnimation=false;
	public List<ModelEffect> EffectData = null;

	/// <summary>
	/// Created only when all.ad declares a nonzero effect count; when it is non-null, MakeAdFile
	/// writes EffectNum 1 followed by its data.
	/// </summary>
	public MotionController MotionDataForFileEdit;

	public bool IsToon = false;

	//DataFolderPath : CodeX/Data以下

	public C_object(string modelpath, bool iswater, bool istoon)
	{
		// Used as a folder prefix: model.tco, all.ad, texN.png and modelN.tcm are all looked up
		// beneath it.
		DataFolderPath = modelpath;
	
		IsToon = istoon;


		AniParam = new AnimParam();

		this.MotionSystem = new List<MotionSystem>();

		EG.OpenFileForLoadModel(DataFolderPath + "/model.tco");
		// The first token of the first line picks the mesh kind; any value other than SkinnedMesh
		// or Mesh leaves MeshData null and only shows a message box.
		EG.GetNextLineCharSet(" ");
	
		if (EG.CharSet[0] == "SkinnedMesh")

		{
			MeshData = new Mesh();
			IsAnimation = true;
			MeshData.IsSkin = true;
		
			MeshData.LoadSkinnedMeshFromCOFile();
		}
		else if (EG.CharSet[0] == "Mesh")
		{
			MeshData = new Mesh();
			MeshData.IsSkin = false;
		

			MeshData.LoadNormalMeshFromCOFile(iswater, IsToon);
		}
		else
		{
			System.Windows.Forms.MessageBox.Show("LoadFormCOFile:メッシュ宣言において異常な値が入っています");
		}

		// Bones are read while model.tco is still open, after the mesh and before the trailing
		// line read and CloseFile.
		if (MeshData != null && MeshData.IsSkin == true)
		{
			FirstAnimFrame = new AnimBone();
			FirstAnimFrame.LoadAnimBone();
		}

		EG.GetNextLineCharSet(" ");
		
		EG.CloseFile();


		LoadAdFile();
	
	}

	public void LoadAdFile()
	{
		var inputdata = new System.IO.FileInfo(DataFolderPath + "/all.ad");

		
		string[] line_buff;

		int NumEffect = 0;

		// The header is three lines, each a label and a number separated by one space, in the
		// fixed order texture, animation, effect count; for example, TexNum 2 loads tex0.png and
		// tex1.png.
		var sr = inputdata.OpenText();	
			string s = sr.ReadLine();
		
			line_buff = s.Split(' ');
			AniParam.NumTex = int.Parse(line_buff[1]);

			s = sr.ReadLine();
			line_buff = s.Split(' ');
			AniParam.NumAnim = int.Parse(line_buff[1]);

			s = sr.ReadLine();
			line_buff = s.Split(' ');
			NumEffect = int.Parse(line_buff[1]);

			// Indices start at 0, so TexData and AnimSet hold their entries in file-number order.
			for (int i = 0; i < AniParam.NumTex; i++)
			{
				LoadTexture(DataFolderPath + "/tex" + i.ToString() + ".png");
			}
			for (int i = 0; i < AniParam.NumAnim; i++)
			{
				LoadAnimationFromCMFile(DataFolderPath + "/model" + i.ToString() + ".tcm");
			}

			// An AnimSpeed line is followed by exactly NumAnim float lines, matched to AnimSet by
			// index. The line after them is consumed. Any other line, such as NoAnim written by
			// MakeAdFile, is simply skipped.
			s = sr.ReadLine();
			if (s == "AnimSpeed")
			{
				for (int i = 0; i < AniParam.NumAnim; i++)
				{
					AnimSet[i].AnimSpeed = float.Parse(sr.ReadLine());
				}

				s = sr.ReadLine();
			}


		// With effects, the same open reader is handed to the MotionController, which continues
		// from the current line.
		if (NumEffect == 0)
		{
			sr.Close();
			sr.Dispose();
			return;
		}

		MotionDataForFileEdit = new MotionController(1);
		MotionDataForFileEdit.LoadDataFromAdFile(ref sr);
		
		sr.Close();
		sr.Dispose();

		
	}

	public void MakeAdFile()
	{
		// Overwrites all.ad in Shift_JIS with the layout LoadAdFile expects; the speed lines
		// follow AnimSet.Count.
		var sw = new System.IO.StreamWriter(DataFolderPath + "/all.ad",
			false,
			System.Text.Encoding.GetEncoding("shift_jis"));

		sw.WriteLine("TexNum " + AniParam.NumTex.ToString());
		sw.WriteLine("AnimNum " + AniParam.NumAnim.ToString());
		if (MotionDataForFileEdit == null)
		{
			sw.WriteLine("EffectNum 0");
		}
		else
		{
			sw.WriteLine("EffectNum 1");
		}

		if (AnimSet != null)
		{
			sw.WriteLine("AnimSpeed");
			for (int i = 0; i < AnimSet.Count; i++)
			{
				sw.WriteLine(AnimSet[i].AnimSpeed.ToString());
			}
		}
		else
		{
		sw.WriteLine("NoAnim");
		}

		if (MotionDataForFileEdit != null)
		{
			MotionDataForFileEdit.SaveDataForAdFile(ref sw);
		}
	
		sw.Close();
		sw.Dispose();
	}

	public void LoadTexture(string texpath)
	{
		if (this.TexData == null)
		{
			this.TexData = new List<Texture>();
		}
		System.IO.Stream stream=new System.IO.FileStream(texpath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		// Built from a read-only file stream into the managed pool, with one mip level and linear
		// filtering.
		Texture tex = TextureLoader.FromStream(GV.VARIABLE.GraphicDevice, stream,
				0, 0, 1,
				Usage.None, Format.Unknown, Pool.Managed,
				Filter.Linear, Filter.Linear, 0);
		this.TexData.Add(tex);
		stream.Close();
		stream.Dispose();
	}

	public void LoadAnimationFromCMFile(string cmfilepath)
	{
		if (AnimSet == null)
		{
			AnimSet = new List<AnimationSet>();
		}


		IsAnimation = true;
		EG.OpenFileForLoadModel(cmfilepath);
		// The first two lines of a .tcm are read before the count; the first token of the second
		// line gives the number of Animation frames.
		EG.GetNextLineCharSet(" ");
		EG.GetNextLineCharSet(" ");

		int numframe = int.Parse(EG.CharSet[0]);
		AnimSet.Add(new AnimationSet());
		// Each .tcm appends exactly one AnimationSet, and endnum indexes that new set.
		int endnum = AnimSet.Count - 1;
		AnimSet[endnum].AnimData = new Animation[numframe];

		for (int i = 0; i < numframe; i++)
		{
			// A frame not announced by an Animation token only shows a message box, and its
			// AnimData slot stays null.
			if (EG.NextCharSet[0] == "Animation")
			{
				AnimSet[endnum].AnimData[i] = new Animation();
				
				AnimSet[endnum].AnimData[i].LoadFrameDataForAnimation();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("LoadAnimationFrameCMFile:Animationの宣言がありません");
			}
		}

		EG.CloseFile();
	}

	public void LoadEffectFile(string effectpath)
	{
		
	}

	public void End()
	{
		// Releases textures, bones, mesh and animation sets; AnimSet ends null while TexData is
		// left as an empty list.
		if (this.TexData != null)
		{
			for (int i = 0; i < this.TexData.Count; i++)
			{
				this.TexData[i].Dispose();

			}
			this.TexData.Clear();
		}

		if (FirstAnimFrame != null)
		{
			FirstAnimFrame.End();

		}

		if (MeshData != null)

		{
			MeshData.End();

		}


		if (AnimSet != null)
		{
			for (int i = 0; i < AnimSet.Count; i++)
			{
				AnimSet[i].End();
			}
			AnimSet.Clear();
			AnimSet = null;
		}

		if (EffectData != null)
		{
			for (int i = 0; i < EffectData.Count; i++)
			{
				EffectData.Clear();

			}
		}

		Dispose();

	}

	public void Dispose()
	{
	}

}
}
