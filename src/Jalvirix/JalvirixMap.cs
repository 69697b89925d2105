/*
 * Holds a 3D map made of model objects, their placed instances and named scenes, and reads and
 * writes it as a line-based text file. JalvirixMap keeps a list of ObjectData, each wrapping one
 * loaded C_object and a list of InstData placements that each own a ModelInstance built from that
 * object. Scene entries carry only a name, and an instance's scene number is an index into the
 * scene list. Render walks objects and then instances, filters them by scene and builds each world
 * matrix from size, rotation and position. JalvirixMap2D draws a grid of Tex2D tiles at an offset
 * and releases them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using Microsoft.DirectX;

namespace Jalvirix
{
    /// <summary>
    /// A grid of 2D tiles that is drawn at a shared offset and released through End.
    /// </summary>
    public class JalvirixMap2D : IDisposable
    {
        /// <summary>
        /// Tile grid indexed [row-or-column, other axis]; while it is null, Draw does nothing.
        /// </summary>
        Tex2D[,] MapTex;
        /// <summary>
        /// Second tile grid that End releases alongside MapTex.
        /// </summary>
        Tex2D[,] MapTex_Last;

        //コンストラクタ デストラクタ================================
        public JalvirixMap2D(int md_num)
        {
        }
        
        public void Load(int op_num, int ds_num)
        {
        }

        /// <summary>
        /// Moves every tile by the given offset and then draws it, one tile at a time across the
        /// whole grid.
        /// </summary>
        public void Draw(Point mapmove)
        {
            if (MapTex == null) return;

            for (int i = 0; i < MapTex.GetLength(0); i++)
            {
                for (int j = 0; j < MapTex.GetLength(1); j++)
                {
                    // The position is set right before the tile's own Draw, so each frame uses the
                    // offset passed in for that frame.
                    MapTex[i, j].ChangePosition(mapmove.X, mapmove.Y);
                    MapTex[i, j].Draw();
                }
            }
        }

        /// <summary>
        /// Ends each tile of both grids and then drops the arrays, so a second End call skips both
        /// loops through the null checks.
        /// </summary>
        public void End()
        {
            if (MapTex != null)
            {
                for (int i = 0; i < MapTex.GetLength(0); i++)
                {
                    for (int j = 0; j < MapTex.GetLength(1); j++)
                    {
                        MapTex[i, j].End();
                    }
                }
                MapTex = null;
            }

            if (MapTex_Last != null)
            {
                for (int i = 0; i < MapTex_Last.GetLength(0); i++)
                {
                    for (int j = 0; j < MapTex_Last.GetLength(1); j++)
                    {
                        MapTex_Last[i, j].End();
                    }
                }
                MapTex_Last = null;
            }
            Dispose();
        }

        public void Dispose() { }
    }

    public class JalvirixMap : IDisposable
    {
        /// <summary>
        /// Common base for objects, instances and scenes: a name with get and set access, plus an
        /// empty Dispose.
        /// </summary>
        public class MapParts : IDisposable
        {
            protected string Name = "";
            public MapParts() { }
            public string GetName() { return Name; }
            public void SetName(string name) { Name = name; }
            public void Dispose() { }
        }
        /// <summary>
        /// Saved to file as the underlying int, so FIELD is 0 and OTHER is 4; reordering members
        /// would change how existing files load.
        /// </summary>
        public enum OBJ_TYPE
        {
            FIELD,
            FIELDPARTS,
            POINT,
            LINE,
            OTHER,
        }
        //オブジェクトのデータを持つクラス==================================================
        public class ObjectData : MapParts
        {
            private OBJ_TYPE Type = OBJ_TYPE.OTHER;
            /// <summary>
            /// One loaded model that every instance in Inst is built from.
            /// </summary>
            private C_object Object;
            /// <summary>
            /// Placements of Object; Load and Save address them by index, and DataMove can reorder
            /// them.
            /// </summary>
            public List<InstData> Inst;


            public ObjectData(string path, string objname)
            {
                // The two false flags are passed through as given to C_object.
                Object = new C_object(path, false, false);
                Name = objname;
                Inst = new List<InstData>();
            }

            public void SetObjType(OBJ_TYPE type) { Type = type; }
            public OBJ_TYPE GetObjType() { return Type; }

            /// <summary>
            /// Each new instance gets its own ModelInstance on the shared Object, with default
            /// transform and full alpha.
            /// </summary>
            public void AddInstData(string name, int scenenum)
            {
                Inst.Add(new InstData(Object, name, scenenum));
            }

            /// <summary>
            /// Passes the scene filter down; each instance decides whether it is drawn.
            /// </summary>
            public void Render(int currentscene)
            {
                for (int i = 0; i < Inst.Count; i++)
                {
                    Inst[i].Render(currentscene);
                }
            }

            /// <summary>
            /// The instances are ended and cleared before the shared C_object they were created
            /// from is ended.
            /// </summary>
            public void End()
            {
                for (int i = Inst.Count, j = 0; j < i; j++)
                {
                    Inst[j].End();
                }
                Inst.Clear();
                Object.End();
                Object = null;
                Dispose();
            }
        }

        //インスタンス一つ一つのデータを持つクラス======================
        public class InstData : MapParts
        {
            /// <summary>
            /// The POSI, ROTE and SIZE members select whole vectors, for GetParamVec3 and the
            /// three-float SetParam. The rest select single values for GetParam and the one-float
            /// SetParam.
            /// </summary>
            public enum DATA_TYPE
            {
                POSI,
                ROTE,
                SIZE,
                POSI_X,
                POSI_Y,
                POSI_Z,
                ROTE_Y,
                ROTE_P,
                ROTE_R,
                SIZE_X,
                SIZE_Y,
                SIZE_Z,
                ALPHA,
                SCENENUM,
            }
            private int CurrentFrame;
            private float CurrentTime;
            public Vector3 Position;
            public Vector3 Rote;
            public Vector3 Size;
            /// <summary>
            /// Index into the map's scene list; -1 means no scene, and such an instance is drawn
            /// only when every scene is drawn.
            /// </summary>
            private int SceneNum = -1;
            /// <summary>
            /// Kept on a 0–255 scale and truncated to int for the ModelInstance; 0 skips drawing.
            /// </summary>
            private float Alpha;
            /// <summary>
            /// Four links that start at -1 and are stored and saved as plain ints; Load restores
            /// them from the file.
            /// </summary>
            private int[] NearInstNum;
            private ModelInstance Inst;
            /// <summary>
            /// Selected instances are tinted yellow in Render.
            /// </summary>
            private bool IsSelected = false;

            public InstData(C_object obj, string name, int scenenum)
            {
                Inst = new ModelInstance(obj);
                Alpha = 255.0f;
                Name = name;

                Position = new Vector3(0.0f, 0.0f, 0.0f);
                Rote = new Vector3(0.0f, 0.0f, 0.0f);
                Size = new Vector3(1.0f, 1.0f, 1.0f);
                Alpha = 255.0f;
                SceneNum = scenenum;
                NearInstNum = new int[4];

                for (int i = 0; i < 4; i++)
                {
                    NearInstNum[i] = -1;
                }
            }
            public void SetSelected(bool isselect)
            {
                IsSelected = isselect;
            }

            /// <summary>
            /// num must be 0 to 3, because the array has exactly four slots.
            /// </summary>
            public int GetNextInstNum(int num)
            {
                return NearInstNum[num];
            }

            public void SetNextInstNum(int datanum, int instnum)
            {
                NearInstNum[datanum] = instnum;
            }

            /// <summary>
            /// Vector members such as POSI are not handled here: they show a message box and return
            /// 0.
            /// </summary>
            public float GetParam(DATA_TYPE type)
            {
                float num = 0.0f;
                switch (type)
                {
                    case DATA_TYPE.POSI_X:
                        num = Position.X;
                        break;
                    case DATA_TYPE.POSI_Y:
                        num = Position.Y;
                        break;
                    case DATA_TYPE.POSI_Z:
                        num = Position.Z;
                        break;
                    // ROTE_Y, ROTE_P and ROTE_R map to Rote X, Y and Z, which Render passes as
                    // yaw, pitch and roll.
                    case DATA_TYPE.ROTE_Y:
                        num = Rote.X;
                        break;
                    case DATA_TYPE.ROTE_P:
                        num = Rote.Y;
                        break;
                    case DATA_TYPE.ROTE_R:
                        num = Rote.Z;
                        break;
                    case DATA_TYPE.SIZE_X:
                        num = Size.X;
                        break;
                    case DATA_TYPE.SIZE_Y:
                        num = Size.Y;
                        break;
                    case DATA_TYPE.SIZE_Z:
                        num = Size.Z;
                        break;
                    case DATA_TYPE.ALPHA:
                        num = Alpha;
                        break;
                    case DATA_TYPE.SCENENUM:
                        num = SceneNum;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()"); break;
                }

                return num;
            }
            /// <summary>
            /// Falls back to Position after showing the message when the type is not POSI, ROTE or
            /// SIZE.
            /// </summary>
            public Vector3 GetParamVec3(DATA_TYPE type)
            {
                Vector3 vec = Position;
                switch (type)
                {
                    case DATA_TYPE.POSI:
                        vec = Position;
                        break;
                    case DATA_TYPE.ROTE:
                        vec = Rote;
                        break;
                    case DATA_TYPE.SIZE:
                        vec = Size;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()"); break;
                }

                return vec;
            }

            /// <summary>
            /// Sets a whole vector; single-value types only show the message and change nothing.
            /// </summary>
            public void SetParam(DATA_TYPE type, float x, float y, float z)
            {
                switch (type)
                {
                    case DATA_TYPE.POSI:
                        Position.X = x; Position.Y = y; Position.Z = z;
                        break;
                    case DATA_TYPE.ROTE:
                        Rote.X = x; Rote.Y = y; Rote.Z = z;
                        break;
                    case DATA_TYPE.SIZE:
                        Size.X = x; Size.Y = y; Size.Z = z;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()"); break;
                }
            }
            public void SetParam(DATA_TYPE type, float num)
            {
                switch (type)
                {
                    case DATA_TYPE.POSI_X:
                        Position.X = num;
                        break;
                    case DATA_TYPE.POSI_Y:
                        Position.Y = num;
                        break;
                    case DATA_TYPE.POSI_Z:
                        Position.Z = num;
                        break;
                    case DATA_TYPE.ROTE_Y:
                        Rote.X = num;
                        break;
                    case DATA_TYPE.ROTE_P:
                        Rote.Y = num;
                        break;
                    case DATA_TYPE.ROTE_R:
                        Rote.Z = num;
                        break;
                    case DATA_TYPE.SIZE_X:
                        Size.X = num;
                        break;
                    case DATA_TYPE.SIZE_Y:
                        Size.Y = num;
                        break;
                    case DATA_TYPE.SIZE_Z:
                        Size.Z = num;
                        break;
                    case DATA_TYPE.ALPHA:
                        Alpha = num;
                        break;
                    // The float is truncated toward zero, so 2.9 becomes scene 2.
                    case DATA_TYPE.SCENENUM:
                        SceneNum = (int)num;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()"); break;
                }
            }

            /// <summary>
            /// currentscene -1 draws every instance, and any other value draws only instances whose
            /// SceneNum equals it. For example, with currentscene 1, instances on scenes 0 and -1
            /// are skipped.
            /// </summary>
            public void Render(int currentscene)
            {
                if (currentscene != -1 && SceneNum != currentscene) return;

                // Scale, then rotation, then translation. With Size (2,2,2), no rotation and
                // Position (10,0,0), the model point (1,0,0) becomes (2,0,0) and then (12,0,0).
                Matrix mat = Matrix.Identity;
                mat.Scale(Size);
                Matrix rote = Matrix.Identity;
                rote.RotateYawPitchRoll(Rote.X, Rote.Y, Rote.Z);
                mat *= rote;

                Matrix pos = Matrix.Identity;
                pos.Translate(Position);
                mat *= pos;

                // Alpha and color are set on every call, so a cleared selection turns the model
                // back to white on the next frame.
                Inst.SetAlpha((int)Alpha);
                if (IsSelected)
                {
                    Inst.SetColor(Color.Yellow);
                }
                else
                {
                    Inst.SetColor(Color.White);
                }

                if(Alpha != 0)Inst.Render(mat);
            }

            /// <summary>
            /// Releases this instance's ModelInstance; the shared C_object is ended separately by
            /// ObjectData.End.
            /// </summary>
            public void End()
            {
                Inst.End();
                Inst = null;
                Dispose();
            }
        }

        /// <summary>
        /// Only a name; its position in SceneData is the number that instances store in SceneNum.
        /// </summary>
        public class Scene : MapParts
        {
            public Scene(string name) { Name = name; }
            public void End()
            {
                Dispose();
            }
        }

        private List<ObjectData> ObjData;
        private List<Scene> SceneData;
        /// <summary>
        /// When true, Render ignores CurrentSceneNum and draws all instances.
        /// </summary>
        private bool IsAllDraw = true;
        /// <summary>
        /// Set together with TargetInstNum by SetTargetInst; -1 until then.
        /// </summary>
        private int TargetObjNum = -1;
        private int TargetInstNum = -1;
        /// <summary>
        /// Scene drawn by Render when IsAllDraw is false; -1 until SetSceneNum is called.
        /// </summary>
        private int CurrentSceneNum = -1;
        public JalvirixMap(bool isedit)
        {
            ObjData = new List<ObjectData>();
            SceneData = new List<Scene>();
        }

        /// <summary>
        /// Reads path/all.cma in Shift_JIS with one value per line. The file holds the object
        /// count, then for each object its name, its type and its instance count. Each instance
        /// then gives its name, position, rotation and size as three lines each, then alpha, scene
        /// number and four link values. The file ends with the scene count and the scene names.
        /// </summary>
        public void Load(string path)
        {
            using StreamReader sr = new StreamReader(path + "/all.cma", Encoding.GetEncoding("shift_jis"));

            // int.Parse and float.Parse use the current culture, as Save's ToString does. A file
            // therefore reads back under the culture it was written with.
            int objnum = int.Parse(sr.ReadLine());
            for (int i = 0; i < objnum; i++)
            {
                string name = sr.ReadLine();
                // Objects are appended, and the loop index i is then used to address them, so the
                // map must start with no objects, as after construction or Init.
                AddObjData(path + "/" + name, name);
                SetObjType(i, (OBJ_TYPE)int.Parse(sr.ReadLine()));
                int num = int.Parse(sr.ReadLine());
                for (int g = 0; g < num; g++)
                {
                    // Created with scene -1; the value read a few lines further on replaces it.
                    AddInstance(i, sr.ReadLine(), -1);
                    Vector3 vec = new Vector3();
                    vec.X = float.Parse(sr.ReadLine());
                    vec.Y = float.Parse(sr.ReadLine());
                    vec.Z = float.Parse(sr.ReadLine());
                    ObjData[i].Inst[g].Position = vec;
                    vec = new Vector3();
                    vec.X = float.Parse(sr.ReadLine());
                    vec.Y = float.Parse(sr.ReadLine());
                    vec.Z = float.Parse(sr.ReadLine());
                    ObjData[i].Inst[g].Rote = vec;
                    vec = new Vector3();
                    vec.X = float.Parse(sr.ReadLine());
                    vec.Y = float.Parse(sr.ReadLine());
                    vec.Z = float.Parse(sr.ReadLine());
                    ObjData[i].Inst[g].Size = vec;
                    ObjData[i].Inst[g].SetParam(InstData.DATA_TYPE.ALPHA, float.Parse(sr.ReadLine()));
                    ObjData[i].Inst[g].SetParam(InstData.DATA_TYPE.SCENENUM, float.Parse(sr.ReadLine()));
                    // Exactly four link lines per instance, matching the size of NearInstNum.
                    for (int t = 0; t < 4; t++)
                    {
                        ObjData[i].Inst[g].SetNextInstNum(t, int.Parse(sr.ReadLine()));
                    }
                }
            }

            int scenenum = int.Parse(sr.ReadLine());
            for (int i = 0; i < scenenum; i++)
            {
                AddScene(sr.ReadLine());
            }

            sr.Close();
            sr.Dispose();
        }

        /// <summary>
        /// Writes the same all.cma layout that Load reads, into todatapath. It then passes each
        /// subfolder of fromdatapath to CopyFolder with todatapath.
        /// </summary>
        public void Save(string fromdatapath, string todatapath)
        {
            StreamWriter sw = new StreamWriter(todatapath + "/all.cma", false, Encoding.GetEncoding("shift_jis"));

            sw.WriteLine(ObjData.Count.ToString());
            for (int i = 0; i < ObjData.Count; i++)
            {
                sw.WriteLine(ObjData[i].GetName());
                // The enum is written as its int value, which Load casts back.
                sw.WriteLine((int)GetObjType(i));
                int instnum = GetInstNum(i);
                sw.WriteLine(instnum.ToString());
                for (int j = 0; j < instnum; j++)
                {
                    sw.WriteLine(GetInstName(i, j));
                    InstData inst = ObjData[i].Inst[j];
                    sw.WriteLine(inst.Position.X.ToString());
                    sw.WriteLine(inst.Position.Y.ToString());
                    sw.WriteLine(inst.Position.Z.ToString());
                    sw.WriteLine(inst.Rote.X.ToString());
                    sw.WriteLine(inst.Rote.Y.ToString());
                    sw.WriteLine(inst.Rote.Z.ToString());
                    sw.WriteLine(inst.Size.X.ToString());
                    sw.WriteLine(inst.Size.Y.ToString());
                    sw.WriteLine(inst.Size.Z.ToString());
                    sw.WriteLine(inst.GetParam(InstData.DATA_TYPE.ALPHA).ToString());
                    // The scene number goes through GetParam as a float, and Load casts it back to
                    // int.
                    sw.WriteLine(inst.GetParam(InstData.DATA_TYPE.SCENENUM).ToString());
                    for (int t = 0; t < 4; t++)
                    {
                        sw.WriteLine(inst.GetNextInstNum(t).ToString());
                    }
                }
            }


            int scenenum = GetSceneNum();
            sw.WriteLine(scenenum.ToString());
            for (int i = 0; i < scenenum; i++)
            {
                sw.WriteLine(GetSceneName(i));
            }

            sw.Close();
            sw.Dispose();

            string[] obj = Directory.GetDirectories(fromdatapath);


            for (int i = 0; i < obj.Length; i++)
            {
                // Splitting on both separators leaves the folder's own name last: "data/tree"
                // gives "tree".
                string[] sp = obj[i].Split('\\', '/');
                GV.P_System.CopyFolder(obj[i], todatapath, sp[sp.Length - 1]);
            }
        }

        /// <summary>
        /// Releases everything through End and starts with empty lists, so Load can be called next.
        /// </summary>
        public void Init()
        {
            End();
            ObjData = new List<ObjectData>();
            SceneData = new List<Scene>();
        }

        public void SetIsAllDraw(bool isdraw) { IsAllDraw = isdraw; }

        public void SetTargetInst(int objnum, int instnum)
        {
            TargetObjNum = objnum;
            TargetInstNum = instnum;
        }

        public void AddObjData(string path, string name)
        {
            ObjData.Add(new ObjectData(path, name));
        }

        public void SetObjType(int objnum, OBJ_TYPE type)
        {
            ObjData[objnum].SetObjType(type);
        }

        public OBJ_TYPE GetObjType(int objnum)
        {
            return ObjData[objnum].GetObjType();
        }

        /// <summary>
        /// Clears the selection on every instance first, so at most one instance is selected after
        /// the call.
        /// </summary>
        public void SelectInst(int objnum, int instnum)
        {
            for (int i = 0; i < GetObjNum(); i++)
            {
                int instn = GetInstNum(i);
                for (int j = 0; j < instn; j++)
                {
                    ObjData[i].Inst[j].SetSelected(false);
                }
            }
            ObjData[objnum].Inst[instnum].SetSelected(true);
        }

        public void AddInstance(int objnum, string name, int scenenum)
        {
            ObjData[objnum].AddInstData(name, scenenum);
        }

        public void AddScene(string name)
        {
            SceneData.Add(new Scene(name));
        }

        public void SetSceneNum(int numscene)
        {
            CurrentSceneNum = numscene;
        }
        public int GetObjNum()
        {
            return ObjData.Count;
        }

        public InstData GetInst(int objnum, int instnum)
        {
            return ObjData[objnum].Inst[instnum];
        }


        public int GetInstNum(int objnum)
        {
            return ObjData[objnum].Inst.Count;
        }

        public string GetObjName(int objnum)
        {
            return ObjData[objnum].GetName();
        }

        public void SetObjName(int objnum, string name)
        {
            ObjData[objnum].SetName(name);
        }

        public int GetSceneNum()
        {
            return SceneData.Count;
        }

        public string GetSceneName(int scenenum)
        {
            return SceneData[scenenum].GetName();
        }

        public void SetSceneName(int scenenum, string name)
        {
            SceneData[scenenum].SetName(name);
        }

        public string GetInstName(int objnum, int instnum)
        {
            return ObjData[objnum].Inst[instnum].GetName();
        }

        public void SetInstName(int objnum, int instnum, string name)
        {
            ObjData[objnum].Inst[instnum].SetName(name);
        }

        /// <summary>
        /// datatype 0 moves objects, 1 moves instances of object target1, and 2 moves scenes.
        /// target2 is swapped with its neighbour above (isup) or below. For example, scenes [A,B,C]
        /// with target2 2 and isup give [A,C,B].
        /// </summary>
        public void DataMove(int datatype, int target1, int target2, bool isup)
        {
            MapParts[] ObjList = null;
            MapParts obj = null;
            int num1 = 0, num2 = 0;
            // isup means toward index 0, so num2 is the index before target2.
            if (isup)
            {
                num1 = target2;
                num2 = target2 - 1;
            }
            else
            {
                num1 = target2;
                num2 = target2 + 1;
            }
            switch (datatype)
            {
                case 0:
                    ObjList = ObjData.ToArray();
                    break;
                case 1:
                    ObjList = ObjData[target1].Inst.ToArray();
                    break;
                case 2:
                    ObjList = SceneData.ToArray();
                    break;
                default:
                    MessageBox.Show("値が無効です JalvirixMap:DataMove()");
                    break;
            }
            // Stops without change when there is nothing to swap with: a single-entry list, the
            // first entry moving up, or the last entry moving down.
            if (ObjList.Length <= 1) return;
            if (target2 == 0 && isup == true) return;
            if (target2 == ObjList.Length - 1 && isup == false) return;

            obj = ObjList[num1];

            ObjList[num1] = ObjList[num2];
            ObjList[num2] = obj;

            // The list is cleared and refilled from the swapped array so that the stored order
            // follows it.
            switch (datatype)
            {
                case 0:
                    ObjData.Clear();
                    for (int i = 0; i < ObjList.Length; i++)
                    {
                        ObjData.Add((ObjectData)ObjList[i]);
                    }
                    break;
                case 1:
                    ObjData[target1].Inst.Clear();
                    for (int i = 0; i < ObjList.Length; i++)
                    {
                        ObjData[target1].Inst.Add((InstData)ObjList[i]);
                    }
                    break;
                case 2:
                    SceneData.Clear();
                    for (int i = 0; i < ObjList.Length; i++)
                    {
                        SceneData.Add((Scene)ObjList[i]);
                    }
                    // Scene numbers are list indexes, so instances must follow their scenes. In
                    // the [A,B,C] example, instances on 2 move to 1 and those on 1 move to 2.
                    ResetSceneNumForInstanse(num1, num2);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Swaps num1 and num2 in every instance's scene number. Any other value, including -1,
        /// stays as it is.
        /// </summary>
        public void ResetSceneNumForInstanse(int num1, int num2)
        {
            int objn = GetObjNum();
            int num = -1;
            for (int i = 0; i < objn; i++)
            {
                int n = GetInstNum(i);
                for (int j = 0; j < n; j++)
                {
                    // The scene number is read back as a float and cast to int to compare it.
                    num = (int)ObjData[i].Inst[j].GetParam(InstData.DATA_TYPE.SCENENUM);
                    // The else-if stops an instance that was just changed to num2 from being
                    // swapped back in the same pass.
                    if (num == num1)
                    {
                        ObjData[i].Inst[j].SetParam(InstData.DATA_TYPE.SCENENUM, num2);
                    }
                    else if (num == num2)
                    {
                        ObjData[i].Inst[j].SetParam(InstData.DATA_TYPE.SCENENUM, num1);
                    }
                }
            }
        }

        /// <summary>
        /// Draws each object's instances, passing -1 when IsAllDraw is set or the current scene
        /// otherwise.
        /// </summary>
        public void Render()
        {
            for (int i = 0; i < ObjData.Count; i++)
            {
                if (IsAllDraw)
                {
                    ObjData[i].Render(-1);
                }
                else
                {
                    ObjData[i].Render(CurrentSceneNum);
                }
            }
        }

        /// <summary>
        /// Ends every object, and with it its instances and model, and every scene, then empties
        /// both lists. The map stays usable for adding new data afterwards.
        /// </summary>
        public void End()
        {
            int num = ObjData.Count;
            for (int i = 0; i < num; i++)
            {
                ObjData[i].End();
            }
            ObjData.Clear();

            num = SceneData.Count;
            for (int i = 0; i < num; i++)
            {
                SceneData[i].End();
            }
            SceneData.Clear();
            Dispose();
        }

        /// <summary>
        /// Holds no resources of its own; End does the releasing.
        /// </summary>
        public void Dispose() { }
    }
}
