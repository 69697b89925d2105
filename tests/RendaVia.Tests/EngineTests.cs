/*
 * Tests for the Jalvirix engine that build small input files on disk, run the engine through
 * `Game.Run` frame callbacks, and check the results. The callback gets a frame number and returns
 * true to run another frame or false to stop. Helpers write DirectX `.x` text, which `Convert`
 * turns into model folders. Later tests reload those folders as `C_object`, `ModelInstance` or
 * `JalvirixMap` data. Timing is controlled by scaling the time rate through `GV.P_System`, and
 * each test sets the rate back to 1 before it returns, because `GV` state is shared by all tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jalvirix;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

namespace RendaVia.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one after another. These tests share the global `GV`
    /// engine state, so they must not run in parallel.
    /// </summary>
    [Collection("game")]
    public class EngineTests
    {
        // ---- テストが書く小さなファイル ----

        static string Dir(string name)
        {
            // Each test gets its own folder under the test output directory, at
            // `enginetest/<name>`.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "enginetest", name);
            // A folder left over from an earlier run is deleted with its contents, so every run
            // starts from an empty folder.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Writes a blank size×size bitmap and returns the same path, so the call can be nested
        /// inside a `Path.Combine` argument.
        /// </summary>
        static string Png(string path, int size)
        {
            using (var bmp = new Bitmap(size, size)) bmp.Save(path);
            return path;
        }

        /// <summary>
        /// A unit square in the z=0 plane as `.x` mesh data: 4 vertices, 2 triangles (0,1,2 and
        /// 1,3,2), every normal pointing to −Z, and UVs from 0 to 1. It is shared by the skinned
        /// and the plain mesh.
        /// </summary>
        const string Quad = "4;\n0.0;0.0;0.0;,\n1.0;0.0;0.0;,\n0.0;1.0;0.0;,\n1.0;1.0;0.0;;\n2;\n3;0,1,2;,\n3;1,3,2;;\n" +
            "MeshNormals {\n4;\n0.0;0.0;-1.0;,\n0.0;0.0;-1.0;,\n0.0;0.0;-1.0;,\n0.0;0.0;-1.0;;\n2;\n3;0,1,2;,\n3;1,3,2;;\n}\n" +
            "MeshTextureCoords {\n4;\n0.0;0.0;,\n1.0;0.0;,\n0.0;1.0;,\n1.0;1.0;;\n}\n";

        /// <summary>
        /// A 16-float `.x` matrix in row order: an identity rotation with xyz as the translation
        /// row. For example, `Mat("0.0,1.0,0.0")` gives M42 = 1, which the load test later reads
        /// back from Bone0.
        /// </summary>
        static string Mat(string xyz) => "1.0,0.0,0.0,0.0,0.0,1.0,0.0,0.0,0.0,0.0,1.0,0.0," + xyz + ",1.0;;";

        /// <summary>
        /// Wraps inner content in a named frame whose transform is only the translation xyz.
        /// Nesting calls builds the bone tree, as with Bone0 holding Bone1.
        /// </summary>
        static string Frame(string name, string xyz, string inner) =>
            "Frame " + name + " {\nFrameTransformMatrix {\n" + Mat(xyz) + "\n}\n" + inner + "}\n";

        /// <summary>
        /// One bone's skin weights for exactly two vertices (the count is fixed at 2), followed by
        /// the bone's offset matrix, which is a translation by offset.
        /// </summary>
        static string Weights(string bone, string verts, string weights, string offset) =>
            "SkinWeights {\n\"" + bone + "\";\n2;\n" + verts + weights + Mat(offset) + "\n}\n";

        /// <summary>
        /// An `.x` AnimationKey of the given type with two keys, at frame 0 and frame 59. In
        /// `Anim`, type 0 holds the quaternion, 1 the scale and 2 the position.
        /// </summary>
        static string Key(int type, string v0, string v59) => "AnimationKey {\n" + type + ";\n2;\n0;" + v0 + ";;,\n59;" + v59 + ";;;\n}\n";

        /// <summary>回転なし・拡大1のまま、X がフレーム0で x0、フレーム59で x59 になるアニメーション</summary>
        static string Anim(string bone, string x0, string x59) => "Animation {\n" +
            Key(0, "4;1.0,0.0,0.0,0.0", "4;1.0,0.0,0.0,0.0") + Key(1, "3;1.0,1.0,1.0", "3;1.0,1.0,1.0") +
            Key(2, "3;" + x0 + ",0.0,0.0", "3;" + x59 + ",0.0,0.0") + "{ " + bone + " }\n}\n";

        /// <summary>
        /// RokDeBone の形の .x：メッシュ（4頂点、頂点0は4本のボーンにつく）、Bone0{Bone1}、Bone2、Bone3、
        /// アニメーション（Bone0 は 0..59 フレームで X が 0..59 に動く、Bone1 は X=1 のまま）。
        /// </summary>
        static string SkinnedX =>
            "xof 0303txt 0032\n" +
            Frame("Body", "0.0,0.0,0.0", "Mesh body {\n" + Quad + "XSkinMeshHeader {\n3;\n6;\n4;\n}\n" +
                Weights("Bone0", "0,\n1;\n", "0.25,\n1.0;\n", "0.0,0.0,2.0") +
                Weights("Bone1", "0,\n2;\n", "0.25,\n1.0;\n", "0.0,0.0,0.0") +
                Weights("Bone2", "0,\n3;\n", "0.25,\n0.5;\n", "0.0,0.0,0.0") +
                Weights("Bone3", "0,\n3;\n", "0.25,\n0.5;\n", "0.0,0.0,0.0") + "}\n") +
            Frame("Bone0", "0.0,1.0,0.0", Frame("Bone1", "0.0,0.0,0.0", "")) +
            Frame("Bone2", "0.0,0.0,0.0", "") + Frame("Bone3", "0.0,0.0,0.0", "") +
            "AnimationSet anim {\n" + Anim("Bone0", "0.0", "59.0") + Anim("Bone1", "1.0", "1.0") +
            Anim("Bone2", "0.0", "0.0") + Anim("Bone3", "0.0", "0.0") + "}\n";

        /// <summary>メタセコイアの形の .x：面2枚の板（アニメーションなし）</summary>
        const string MeshX = "xof 0302txt 0064\nHeader {\n1;\n0;\n1;\n}\nMesh {\n" + Quad +
            "MeshMaterialList {\n1;\n2;\n0,\n0;;\n{ mat1 }\n}\n}\n";

        /// <summary>変換の一時置き場：Application.StartupPath からたどって、テストの出力フォルダの下にする</summary>
        static string Temp => string.Concat(Enumerable.Repeat("../", Application.StartupPath.Trim('/').Split('/').Length)) +
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "enginetest", "conv").TrimStart('/');

        /// <summary>
        /// Writes the `.x` text and a 64-pixel texture next to each other, then converts them into
        /// the folder `dir/name`. `Temp` is a relative path: one "../" for each segment of
        /// `Application.StartupPath`, then the absolute output path with its leading '/' removed.
        /// For a start path of "/a/b" it becomes "../../" followed by that path.
        /// </summary>
        static string Convert(string dir, string name, string x, bool rokdebone)
        {
            string xfile = Path.Combine(dir, name + ".x"), png = Png(Path.Combine(dir, name + ".png"), 64), model = Path.Combine(dir, name);
            File.WriteAllText(xfile, x);
            // The conversion must report success, or the test fails here before any file is read.
            Assert.True(rokdebone ? ModelConvert.ConvertRokdeboneXFile(xfile, Temp, png, model) : ModelConvert.ConvertMetasequoiaXFile(xfile, Temp, png, model));
            return model;
        }

        /// <summary>次の GetDeltaTime(true) が sec 秒を返すように時間の倍率を合わせる（フレームの終わりに 1 に戻す）</summary>
        static void Delta(float sec)
        {
            // Resets the rate to 1 first, so the divisor below is the unscaled delta and not one
            // already scaled by an earlier call.
            GV.P_System.SetTimeRate(true, 1);
            // Rate = wanted seconds / real delta. With a delta of 1/60 s and sec = 5, the rate is
            // 300, so the next scaled delta comes out as 5 s.
            GV.P_System.SetTimeRate(true, sec / GV.P_System.GetDeltaTime(true));
        }

        /// <summary>
        /// Compares to 3 decimal places, because interpolated matrix values pick up float rounding.
        /// </summary>
        static void Near(float expected, float actual) => Assert.Equal(expected, actual, 3);

        // ---- 1. X ファイル変換 ----

        [Fact]
        public void TheConverterTurnsXFilesIntoModelFoldersThatCObjectLoads()
        {
            string dir = Dir("convert");
            // The same test converts the RokDeBone skinned form and the Metasequoia plain form, so
            // both converter paths are covered.
            string skin = Convert(dir, "skin", SkinnedX, true), mesh = Convert(dir, "mesh", MeshX, false);

            string[] tco = File.ReadAllLines(Path.Combine(skin, "model.tco"));
            Assert.Equal("SkinnedMesh", tco[0]);
            // The weight block is found by its header line. The offsets +2 and +6 below assume the
            // bone-index lines come first, then the weight lines, four of each.
            int sw = Array.IndexOf(tco, "SkinWeight");
            // 頂点0は4本：ボーン番号は4本とも（0,1,2,3）、重さは3つ目まで書かれる（4つ目は残り）
            Assert.Equal(new[] { "3020100", "0", "1", "302" }, tco.Skip(sw + 2).Take(4));
            // Vertex 0's weights 0.25, 0.25 and 0.25 are written as the first weight only,
            // followed by the single weights of vertices 1–3 (1, 1, 0.5).
            Assert.Equal(new[] { "0.25", "1", "1", "0.5" }, tco.Skip(sw + 6).Take(4));
            Assert.Equal("BONE { 0", tco[Array.IndexOf(tco, "} 1 e") + 1]);
            // `all.ad` for the skinned model is exactly five lines: texture, animation and effect
            // counts, then the speed header and the speed of its one animation.
            Assert.Equal(new[] { "TexNum 1", "AnimNum 1", "EffectNum 0", "AnimSpeed", "1" }, File.ReadAllLines(Path.Combine(skin, "all.ad")));
            Assert.True(File.Exists(Path.Combine(skin, "tex0.png")) && File.Exists(Path.Combine(skin, "model0.tcm")));
            Assert.Equal("Mesh", File.ReadAllLines(Path.Combine(mesh, "model.tco"))[0]);
            // `MeshX` has no AnimationSet, so no motion file is produced.
            Assert.False(File.Exists(Path.Combine(mesh, "model0.tcm")));
            // キーが60フレーム目まであっても変換でき、59フレーム目までが書かれる（X は60フレームで 0→59）
            string[] tcm = File.ReadAllLines(Path.Combine(Convert(dir, "long", SkinnedX.Replace("\n59;", "\n60;"), true), "model0.tcm"));
            Assert.Equal("58.01667 0 0", tcm[Array.IndexOf(tcm, "TransKey {") + 60]);

            Game.Run(frame =>
            {
                // The second and third arguments are false here; the plain mesh below is loaded
                // with true as the third.
                var obj = new C_object(skin, false, false);
                Assert.True(obj.IsAnimation && obj.MeshData.IsSkin);
                Assert.Equal(4, obj.MeshData.nVert);
                Assert.Equal(2, obj.MeshData.nFace);
                AnimBone bone0 = obj.FirstAnimFrame;
                // The `.x` hierarchy becomes child/sibling links: Bone1 is the child of Bone0, and
                // Bone2 and Bone3 follow as siblings.
                Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { bone0.BoneNum, bone0.ChildBone.BoneNum, bone0.SibBone.BoneNum, bone0.SibBone.SibBone.BoneNum });
                // M42 is the Y = 1 of the Bone0 frame transform, and M43 is the Z = 2 of its skin
                // offset.
                Assert.Equal(1f, bone0.MatTrans.M42);
                Assert.Equal(2f, bone0.MatOffset.M43);
                Assert.Single(obj.TexData);
                Assert.Equal(4, obj.AnimSet[0].AnimData.Length);
                // Bone0's X goes from 0 to 59 over 59 frames, so key 30 holds exactly 30. Bone1
                // stays at 1.
                Assert.Equal(30f, obj.AnimSet[0].AnimData[0].Key.posiKey[30].M41);
                Assert.Equal(1f, obj.AnimSet[0].AnimData[1].Key.posiKey[30].M41);
                // Each loaded model is ended inside the frame that created it.
                obj.End();

                var plain = new C_object(mesh, false, true);
                Assert.False(plain.IsAnimation || plain.MeshData.IsSkin);
                Assert.Equal(2, plain.MeshData.nFace);
                Assert.Null(plain.AnimSet);
                plain.End();
                return false;
            });
        }

        /// <summary>
        /// A single bone with no AnimationSet is written out as a plain mesh, without skin data or
        /// a motion file.
        /// </summary>
        [Fact]
        public void ARokDeBoneFileWithOneBoneAndNoAnimationBecomesAPlainMesh()
        {
            string still = Convert(Dir("still"), "still", "xof 0303txt 0032\n" +
                Frame("Body", "0.0,0.0,0.0", "Mesh body {\n" + Quad + Weights("Bone0", "0,\n1;\n", "1.0,\n1.0;\n", "0.0,0.0,0.0") + "}\n") +
                Frame("Bone0", "0.0,0.0,0.0", ""), true);
            string[] tco = File.ReadAllLines(Path.Combine(still, "model.tco"));
            // The header shows the mesh type, then the mesh name line and the vertex count 4.
            Assert.Equal(new[] { "Mesh", "Mesh body { 1", "4" }, tco.Take(3));
            Assert.DoesNotContain("SkinWeight", tco);
            Assert.Equal("END", tco.Last());
            Assert.Equal("AnimNum 0", File.ReadAllLines(Path.Combine(still, "all.ad"))[1]);
            Assert.False(File.Exists(Path.Combine(still, "model0.tcm")));
        }

        // ---- 2. 3D モデル：ModelInstance と MotionController ----

        [Fact]
        public void AModelInstanceFrameGivesInterpolatedBoneMatricesAndEffectKeysMoveTheModel()
        {
            // This test needs both converted models: the skinned one for bone matrices and the
            // plain one for effect keys.
            string dir = Dir("instance");
            string skin = Convert(dir, "skin", SkinnedX, true), mesh = Convert(dir, "mesh", MeshX, false);
            // エフェクトキー：2フレーム、X が 0→10、アルファ 255→55
            File.WriteAllText(Path.Combine(mesh, "all.ad"), "TexNum 1\nAnimNum 0\nEffectNum 1\nAnimSpeed\nMotion\n2\n" +
                "1 1 1 0 0 0 0 0 0 255\n1 1 1 10 0 0 0 0 0 55\n");
            Game.Run(frame =>
            {
                // The order is `Delta`, then `AnimCalc`, then reading matrices: `AnimCalc` takes
                // its step from the delta set just before it.
                var inst = new ModelInstance(new C_object(skin, false, false));
                Delta(2.5f / 60);                       // 60キー/秒 × 2.5/60 秒 = キー2 と キー3 の真ん中
                inst.AnimCalc(Matrix.Identity, 0, 0);
                // 2.5 keys into the animation, the current key is the lower one, 2.
                Assert.Equal(2, inst.GetKeyNum());
                Matrix bone0 = inst.GetMatrix(0), bone1 = inst.GetMatrix(1);
                // Bone0 = オフセット(Z+2) × 親の逆行列(Y-1) × キー(X 2.5)、Bone1 はその親の動きに自分のキー(X+1)を足す
                Near(2.5f, bone0.M41); Near(-1f, bone0.M42); Near(2f, bone0.M43);
                // Bone1 has no offset of its own, so it keeps the parent's X of 2.5 and its Y of
                // −1, adds its own key X = 1 to give 3.5, and has Z = 0.
                Near(3.5f, bone1.M41); Near(-1f, bone1.M42); Near(0f, bone1.M43);
                // キーが2つのアニメーションは、キー2 で最初のキーに戻る
                var two = new C_object(skin, false, false);
                // Cutting every bone to 2 keys makes the same step of 2.5 wrap to 0.5. Bone0
                // between key 0 (X = 0) and key 1 (X = 1) then gives 0.5.
                foreach (Animation a in two.AnimSet[0].AnimData) a.Key.NumKey = 2;
                var twoInst = new ModelInstance(two);
                Delta(2.5f / 60);
                twoInst.AnimCalc(Matrix.Identity, 0, 0);
                Assert.Equal(0, twoInst.GetKeyNum());
                Near(0.5f, twoInst.GetMatrix(0).M41);

                // all.ad を書き直して読み直しても、エフェクトキーが同じように効く
                var obj = new C_object(mesh, false, false);
                // `MakeAdFile` rewrites `all.ad` from the loaded data. The model is loaded again
                // so the round-tripped file is what gets tested.
                obj.MakeAdFile();
                obj = new C_object(mesh, false, false);
                var moving = new ModelInstance(obj);
                // The position is added to the effect movement: half of X 0→10 is 5, plus 1 gives
                // 6, while Y = 2 and Z = 3 pass through unchanged.
                moving.ChangePosition(1, 2, 3);
                Delta(0.05f);                           // 10フレーム/秒 × 0.05 秒 = フレーム0 と 1 の真ん中
                moving.Render(Matrix.Identity);
                // `Render` leaves its world matrix on the device, which is how the effect position
                // is read back.
                Matrix world = GV.VARIABLE.GraphicDevice.Transform.World;
                Near(6f, world.M41); Near(2f, world.M42); Near(3f, world.M43);
                // The rate is put back so later frames and tests are not scaled.
                GV.P_System.SetTimeRate(true, 1);
                return false;
            });
        }

        /// <summary>model&lt;n&gt;.tcm：4本のボーンとも60フレームずっと X=x</summary>
        static string Tcm(string x) => "AnimationSet\n4\n" + string.Concat(Enumerable.Repeat("Animation\n{\nRotaKey {\n" +
            string.Concat(Enumerable.Repeat("1 0 0 0\n", 60)) + "}\nScaleKey {\n" + string.Concat(Enumerable.Repeat("1 1 1\n", 60)) +
            "}\nTransKey {\n" + string.Concat(Enumerable.Repeat(x + " 0 0\n", 60)) + "}\n}\n", 4));

        /// <summary>
        /// `Tcm` writes a motion in which every one of the 4 bones sits at X = x for all 60 frames,
        /// for use as animation 1.
        /// </summary>
        [Fact]
        public void ChangingTheAnimationBlendsFromTheOldKeyOverTenSeconds()
        {
            string skin = Convert(Dir("change"), "skin", SkinnedX, true);
            File.WriteAllText(Path.Combine(skin, "model1.tcm"), Tcm("10"));
            // `all.ad` now lists two animations, each with speed 1, so `model1.tcm` is loaded next
            // to `model0.tcm`.
            File.WriteAllText(Path.Combine(skin, "all.ad"), "TexNum 1\nAnimNum 2\nEffectNum 0\nAnimSpeed\n1\n1\n");
            Game.Run(frame =>
            {
                var inst = new ModelInstance(new C_object(skin, false, false));
                // Switching to animation 1 starts the blend from the key animation 0 was on.
                inst.ChangeAnim(1);
                Delta(5);
                inst.AnimCalc(Matrix.Identity, 0, 0);
                // After 5 of the 10 blend seconds, the weights are 0.5 × 0 + 0.5 × 10 = 5.
                Near(5f, inst.GetMatrix(0).M41);        // 5/10 秒：アニメ0 のキー0（X=0）とアニメ1（X=10）の半分
                // 5 + 6 = 11 seconds have now passed since the change, which is beyond the
                // 10-second blend.
                Delta(6);
                inst.AnimCalc(Matrix.Identity, 0, 0);
                Near(10f, inst.GetMatrix(0).M41);       // 10秒を過ぎたらアニメ1だけ
                Near(20f, inst.GetMatrix(1).M41);       // 子は親の X=10 に自分のキー X=10 を足す
                GV.P_System.SetTimeRate(true, 1);
                return false;
            });
        }

        // ---- 3. 3D マップ（all.cma） ----

        [Fact]
        public void AMapSavesAndLoadsAllCmaWithItsModelsAndMovesAndSelectsInstances()
        {
            // The model is converted into `map_from`. `Save` copies it to `map_to`, as the file
            // check after `Game.Run` confirms.
            string from = Dir("map_from"), to = Dir("map_to");
            Convert(from, "mesh", MeshX, false);
            Game.Run(frame =>
            {
                var map = new JalvirixMap(true);
                // The object is registered under the path of its model folder and a display name.
                // Its index, 0, is used by the calls below.
                map.AddObjData(from + "/mesh", "mesh");
                map.SetObjType(0, JalvirixMap.OBJ_TYPE.POINT);
                map.AddScene("day");
                map.AddScene("night");
                // The third argument is the scene number: a goes in scene 0 ("day") and b in scene
                // 1 ("night").
                map.AddInstance(0, "a", 0);
                map.AddInstance(0, "b", 1);
                map.GetInst(0, 1).SetParam(JalvirixMap.InstData.DATA_TYPE.POSI, 1, 2, 3);
                map.GetInst(0, 1).SetParam(JalvirixMap.InstData.DATA_TYPE.ALPHA, 128);
                // Slot 2 of b's next-instance list points at instance 0. The other slots read back
                // as −1.
                map.GetInst(0, 1).SetNextInstNum(2, 0);
                // The first argument picks the list: 2 for scenes and 1 for instances. The next
                // two give object and index, and the bool gives the direction, where true moves
                // the item up.
                map.DataMove(2, 0, 0, true);            // 先頭は上に動かない
                // After the swap, scene 0 is "night". b, which was in night, now has scene number
                // 0, and a has 1.
                map.DataMove(2, 0, 0, false);           // シーン0と1を入れ替え、インスタンスのシーン番号も付け替える
                map.DataMove(1, 0, 1, true);            // インスタンス b を a の前へ
                // `Save` takes the folder the models come from and the folder to write, in that
                // order.
                map.Save(from, to);
                map.End();

                // The map is loaded into a new instance, so only what `all.cma` and the copied
                // models hold is checked.
                var loaded = new JalvirixMap(false);
                loaded.Load(to);
                Assert.Equal(1, loaded.GetObjNum());
                Assert.Equal("mesh", loaded.GetObjName(0));
                Assert.Equal(JalvirixMap.OBJ_TYPE.POINT, loaded.GetObjType(0));
                Assert.Equal(new[] { "night", "day" }, new[] { loaded.GetSceneName(0), loaded.GetSceneName(1) });
                Assert.Equal(new[] { "b", "a" }, new[] { loaded.GetInstName(0, 0), loaded.GetInstName(0, 1) });
                JalvirixMap.InstData b = loaded.GetInst(0, 0);
                Assert.Equal(new Vector3(1, 2, 3), b.Position);
                Assert.Equal(128f, b.GetParam(JalvirixMap.InstData.DATA_TYPE.ALPHA));
                Assert.Equal(0f, b.GetParam(JalvirixMap.InstData.DATA_TYPE.SCENENUM));
                Assert.Equal(1f, loaded.GetInst(0, 1).GetParam(JalvirixMap.InstData.DATA_TYPE.SCENENUM));
                // Only slot 2 was set. The unset slots read back as −1.
                Assert.Equal(new[] { -1, -1, 0, -1 }, Enumerable.Range(0, 4).Select(b.GetNextInstNum));

                // シーン0だけ描く：後ろの a は描かれず、最後のワールド行列が b の位置のまま
                loaded.SelectInst(0, 0);
                loaded.SetIsAllDraw(false);
                loaded.SetSceneNum(0);
                loaded.Render();
                // b at X = 1 was the last to set the world matrix. If a had been drawn, the origin
                // would be left instead.
                Near(1f, GV.VARIABLE.GraphicDevice.Transform.World.M41);
                loaded.End();
                return false;
            });
            // The copied model folder holds its `model.tco` after the game has stopped.
            Assert.True(File.Exists(Path.Combine(to, "mesh", "model.tco")));
        }

        // ---- 4. カメラとピッキング ----

        [Fact]
        public void ARayThroughTheMiddleOfTheViewHitsWhatIsInFrontOfTheCamera()
        {
            Game.Run(frame =>
            {
                // Frame 1 only moves the cursor. The frames before 4 pass, so the cursor position
                // is in place before any ray is read.
                if (frame == 1)
                {
                    Game.MoveTo(495, 330);              // 990×660 の真ん中
                    return true;
                }
                if (frame < 4) return true;             // レイは1フレーム前のカーソル位置から取られる
                // The camera is at z = −10 with no rotation, so the view looks along +Z toward the
                // origin.
                GV.P_Graphic.SetCameraParam(CAMERADATA.POSITION, 0, 0, -10);
                GV.P_Graphic.SetCameraAngleParam(0, 0, 0);   // 回転なしで +Z を向く
                Matrix view = GV.P_Graphic.GetViewMatrix();
                GV.P_Graphic.SetCamera();
                // `SetCamera` must put on the device the same view matrix that `GetViewMatrix`
                // returns.
                Assert.Equal(view, GV.VARIABLE.GraphicDevice.Transform.View);
                Assert.Equal(new Vector3(0, 0, -10), GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION));
                Vector3 target = GV.P_Graphic.GetCameraParam(CAMERADATA.TARGET);
                // The target lies one unit ahead of the camera, at −10 + 1 = −9.
                Near(-9f, target.Z);
                Near(10f, view.M43);                    // 原点はカメラの 10 先
                Matrix proj = GV.P_Graphic.GetProjMatrix();
                Assert.Equal(1800f / 1799f, proj.M33, 4);
                // For a projection, M22 / M11 equals the width/height ratio, so a 990×660 window
                // gives 1.5.
                Assert.Equal(1.5f, proj.M22 / proj.M11, 4);   // 990/660 の縦横比

                // The far end of the cursor ray lies straight ahead on the axis through the center
                // of the view.
                Vector3 far = GV.P_Input.GetCursolVector3D();
                Near(0f, far.X); Near(0f, far.Y);
                Assert.True(far.Z > 1000);

                var point = new Vector3();
                // 板は z=1 に置く（原点で交わると、交差なしの (0,0,0) と見分けられない）
                Vector3[] square = { new Vector3(-1, 1, 1), new Vector3(1, 1, 1), new Vector3(-1, -1, 1), new Vector3(1, -1, 1) };
                Assert.True(GV.P_Input.IsCursolOnSquare(square, ref point));
                Near(0f, point.X); Near(1f, point.Z);
                // This square spans x = 2 to 4, off to the side of the ray, so it gets no hit.
                Vector3[] aside = { new Vector3(2, 1, 0), new Vector3(4, 1, 0), new Vector3(2, -1, 0), new Vector3(4, -1, 0) };
                Assert.False(GV.P_Input.IsCursolOnSquare(aside, ref point));
                // A sphere of radius 0.5 on the axis is hit. One at x = 3 is missed by the central
                // ray.
                Assert.True(GV.P_Input.IsCursolOnSphere(new Vector3(0, 0, 5), 0.5f, ref point));
                Assert.False(GV.P_Input.IsCursolOnSphere(new Vector3(3, 0, 5), 0.5f, ref point));
                // With the camera moved to x = 500, the ray has to start at the camera to hit a
                // sphere at x = 500.
                GV.P_Graphic.SetCameraParam(CAMERADATA.POSITION, 500, 0, -10);   // 軸から離れても、レイはカメラから前へ
                Assert.True(GV.P_Input.IsCursolOnSphere(new Vector3(500, 0, 5), 0.5f, ref point));
                GV.P_Graphic.SetCameraParam(CAMERADATA.POSITION, 0, 0, -10);

                // The view volume is computed from the current camera before any
                // `IsTargetSphereInView` test.
                GV.P_Input.CalcViewVolume();
                Assert.True(GV.P_Input.IsTargetSphereInView(new Vector3(0, 0, 0), 0));
                // z = −20 lies 10 units behind the camera. x = 50 at depth 10 lies outside the
                // side planes.
                Assert.False(GV.P_Input.IsTargetSphereInView(new Vector3(0, 0, -20), 1));
                Assert.False(GV.P_Input.IsTargetSphereInView(new Vector3(50, 0, 0), 1));

                // The origin is on the view axis, so it maps to the center of the 990×660 window.
                Vector2 screen = GV.P_Input.GetScreenPosiFromWorldPosi(new Vector3(0, 0, 0));
                Near(495f, screen.X); Near(330f, screen.Y);
                return false;
            });
        }

        // ---- 5. ビルボード（キャラクターとエフェクト） ----

        [Fact]
        public void ACharacterStepsItsFramesAndAnEffectPlaysStopsAndSavesWithBillboards()
        {
            // Separate folders for the character, its saved copy, the effect, and the character
            // the effect uses.
            string chara = Dir("chara"), copy = Dir("chara_copy"), effect = Dir("effect"), fxchara = Dir("fxchara");
            Png(Path.Combine(chara, "0.png"), 16);
            // エフェクト用のキャラ（2行目が1）も main.dat のフォルダから絵を読む
            Png(Path.Combine(fxchara, "0.png"), 16);
            // The second line is 1, which marks this character as an effect character. Its picture
            // is read from the folder that holds `main.dat`.
            File.WriteAllText(Path.Combine(fxchara, "main.dat"), "1\n1\n0\n");
            // テクスチャ1枚の普通のキャラ、アニメ1つ（0.05秒ごと、2フレーム目はテクスチャなし）
            File.WriteAllText(Path.Combine(chara, "main.dat"), "1\n-1\n1\nwalk\n0.05\n-1\n2\n0\n5\n0\n255\n1\ntrue\n-1\n0\n0\n255\n1\nfalse\n");
            // The effect's texture is used again at the end, by `TexData`.
            Png(Path.Combine(effect, "0.png"), 16);
            // エフェクト1つ、2フレーム（0.1秒ずつ）：アルファ 255→55、拡大 1→2、Y 0→1、2フレーム目が終わると止まる
            File.WriteAllText(Path.Combine(effect, "main.dat"), "1\n1\ndest\nhit\n0\n2\n" +
                "0\n0\n0.1\n255\n1\n-1\n0 0 0\n0\n1\n0.1\n55\n2\n-2\n0 1 0\n");
            Game.Run(frame =>
            {
                // At rate 0 the frame delta is 0, so animations advance only through the times the
                // test sets.
                GV.P_System.SetTimeRate(true, 0);      // 時間を止めて、フレームの時間はテストが決める
                var ch = new Character(chara);
                var inst = new Character.CharaInst(ref ch);
                // `Draw` returns the texture number of the current frame: 0 for the first frame
                // and −1 for the frame without a texture.
                Assert.Equal(0, inst.Draw());
                Assert.Equal(CustomVertex.PositionColoredTextured.Format, GV.VARIABLE.GraphicDevice.VertexFormat);
                // Time 0.05 is a full frame period, so the next `Draw` moves from frame 0 to frame
                // 1.
                inst.SetCurrentAnimFrameAndTime(0, 0.05f);
                Assert.Equal(-1, inst.Draw());          // 2フレーム目（テクスチャ -1）へ進む
                inst.SetCurrentAnimFrameAndTime(1, 0.05f);
                Assert.Equal(0, inst.Draw());           // 最後のフレームの次は最初に戻る
                // `SpecialInst` starts in state 2. At the end of its last frame, with no next
                // animation, it falls back to state 1.
                var special = new SpecialInst(ref ch);
                special.SetCurrentAnimFrameAndTime(1, 0.05f);
                Assert.Equal(0, special.Draw());        // 特殊アニメの終わり：次のアニメ(-1)がないので通常に戻る
                Assert.Equal(1, special.GetAnimState());
                ch.End();
                // The effect character is only loaded and ended, to check that its picture
                // resolves from its own folder.
                new Character(fxchara).End();

                // Edits are made to the animation just added (index 1): a frame, texture, vertex
                // number and speed. They are saved to a copy so the original files stay unchanged.
                var edit = new CharaForEdit(chara);
                edit.AddAnimation("run");
                edit.AddFrame(1);
                edit.SetTexNum(1, 1, 0);
                edit.SetVertexNum(1, 1, 7);
                edit.SetAnimSpeed(1, 0.5f);
                edit.Save(chara, copy);
                var again = new CharaForEdit(copy);
                Assert.Equal(2, again.GetNumAnim());
                Assert.Equal("run", again.GetAnimName(1));
                Assert.Equal(2, again.GetNumFrame(1));
                Assert.Equal(7, again.GetVertNum(1, 1));
                Assert.Equal(0.5f, again.GetAnimSpeed(1));
                // Frame 0 of animation 0 had its `true` flag in `main.dat`. It survives the edit
                // and save.
                Assert.True(again.GetIsDest(0, 0));
                again.End();

                var eff = new EffectBillboard(effect);
                // 0.05 s is half of the first 0.1 s frame, so each value lies halfway: alpha (255
                // + 55) / 2 = 155, scale 1.5 and Y 0.5.
                eff.CurrentEffectTime = 0.05f;
                Assert.Equal(0, eff.Draw());
                Near(155f, eff.CurrentAlpha); Near(1.5f, eff.CurrentScale); Near(0.5f, eff.CurrentPosition.Y);
                // A full frame period moves the effect on to frame 1, whose texture is 1.
                eff.CurrentEffectTime = 0.1f;
                Assert.Equal(1, eff.Draw());            // 2フレーム目へ
                // Frame 1's next value is −2, so the effect keeps drawing until that frame's time
                // has run out.
                Assert.Equal(1, eff.Draw());            // 2フレーム目（次は -2）は描き終わるまで止まらない
                eff.CurrentEffectTime = 0.1f;
                eff.Draw();
                // Once frame 1 has run out, `Draw` returns −1, meaning the effect has stopped.
                Assert.Equal(-1, eff.Draw());
                eff.SetIsDest(false);
                eff.SetEffectName(0, "slash");
                // `SaveData` writes back into the same folder. Loading it again checks the flag,
                // the name and the per-frame values.
                eff.SaveData();
                var saved = new EffectBillboard(effect);
                Assert.False(saved.GetIsDest());
                Assert.Equal("slash", saved.GetEffectName(0));
                // The −2 of frame 1 and its Y = 1 come back unchanged after the save.
                Assert.Equal(-2, saved.GetUseNextEffectNum(0, 1));
                Assert.Equal(1f, saved.GetUsePosition(0, 1, 1));

                // TexData の残りの板ポリ描画
                var tex = new TexData(Path.Combine(effect, "0.png"), 256, 256);
                tex.DrawBill(saved.EffectTex[0]);
                // `dest_one` selects a blend mode. The checks below read the vertex format and the
                // destination blend that the draw left on the device.
                tex.Draw(new BillBoardFix { dest_one = true });
                Assert.Equal(CustomVertex.PositionTextured.Format, GV.VARIABLE.GraphicDevice.VertexFormat);
                Assert.Equal(Blend.InvSourceAlpha, GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend);
                tex.End();
                // The time rate was set to 0 at the start of this frame, so it is put back to 1
                // here.
                GV.P_System.SetTimeRate(true, 1);
                return false;
            });
        }

        /// <summary>
        /// A `CharaInst` that starts in animation state 2, to test the special-animation path.
        /// </summary>
        class SpecialInst : Character.CharaInst
        {
            public SpecialInst(ref Character parent) : base(ref parent) { AnimState = 2; }
        }

        // ---- 6. イベント ----

        static readonly System.Text.Encoding Sjis = System.Text.Encoding.GetEncoding("shift_jis");

        [Fact]
        public void AnEventCsvGivesItsPagesAndAScriptLoadsItsTextures()
        {
            // Event pictures go in `pics`. The CSV and script files go next to it.
            string dir = Dir("event"), pics = Path.Combine(dir, "pics");
            Directory.CreateDirectory(pics);
            // 絵 i は赤 20*i の一色。フォルダの並びは名前順とは限らない
            for (int i = 0; i < 8; i++)
                using (var bmp = new Bitmap(16, 16))
                {
                    // Picture i is filled with red 20·i, so a captured pixel's R / 20 gives back
                    // the picture number, 0 to 7.
                    using (var g = Graphics.FromImage(bmp)) g.Clear(Color.FromArgb(20 * i, 0, 0));
                    bmp.Save(Path.Combine(pics, i + ".png"));
                }
            // 1行目は見出し。イベント1が2ページ、イベント2が1ページ
            File.WriteAllText(Path.Combine(dir, "event.csv"), "番号,題,絵,本文\n1,\"はじめ\",0,一行目\\n二行目\n1,\"つづき\",1,本文\n2,\"つぎ\",7,本文\n", Sjis);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "TexPath " + Png(Path.Combine(dir, "s.png"), 16) + "\nGraph 0,0,0,64,64\nText こんにちは 世界\nChange 0,0,10,20\n", Sjis);
            string halves = Path.Combine(dir, "halves.png");   // 左半分が赤、右半分が緑
            using (var bmp = new Bitmap(16, 16))
            {
                using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.Red); g.FillRectangle(Brushes.Lime, 8, 0, 8, 16); }
                bmp.Save(halves);
            }
            // A second script with two textures. Loading it replaces the single texture list from
            // `a.txt`.
            File.WriteAllText(Path.Combine(dir, "b.txt"), "TexPath " + halves + "\nTexPath " + Path.Combine(dir, "s.png") + "\nText つぎ\n", Sjis);
            Jalvirix.EventSystem ev = null;
            var pages = new System.Collections.Generic.List<int>();
            var shown = new System.Collections.Generic.List<int>();
            string capture = Path.Combine(dir, "capture.bmp");
            Game.Run(frame =>
            {
                if (frame == 1)
                {
                    GV.P_Event.Load(Path.Combine(dir, "a.txt"));
                    Assert.Single(GV.Script_V.Tex);
                    GV.P_Event.Load(Path.Combine(dir, "b.txt"));   // 読み直すと前のテクスチャの一覧は入れ替わる
                    Assert.Equal(2, GV.Script_V.Tex.Count);
                    // スクリプトの絵0（512四方として読まれる）の右半分だけが、その絵から一度だけ描かれる
                    var sprite = new Tex2D(0, 1, 600, 100, 32, 32, true);
                    // UVs 256..512 of a picture taken as 512 pixels wide select its right, lime
                    // half.
                    sprite.SetTexUV(0, 256, 0, 256, 512);
                    sprite.Draw();
                    GRAPHICSYSTEM.SaveCaptureBMP(capture);
                    using (var bmp = new Bitmap(capture)) Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(616, 116).ToArgb());

                    var buttons = new[] { new JalvirixButton(0, 20, 560, 64, 32, 64, 32, null), new JalvirixButton(0, 120, 560, 64, 32, 64, 32, null) };
                    // Its two buttons are "previous" at x = 20 and "next" at x = 120. Clicks at x
                    // = 40 and x = 140, y = 570, fall inside them.
                    ev = new Jalvirix.EventSystem(pics, null, null, buttons, new Point(10, 10), 256, 256, new Point(10, 300), new Point(10, 280), Path.Combine(dir, "event.csv"));
                }
                Assert.Equal(-1, ev.Draw());
                // State is sampled every 10 frames, which gives clicks time to take effect before
                // the next sample.
                if (frame % 10 != 0) return true;
                pages.Add(ev.GetCurEventNun());
                GRAPHICSYSTEM.SaveCaptureBMP(capture);
                // The pixel at (100, 100) lies inside the picture area drawn at (10, 10), 256
                // wide.
                using (var bmp = new Bitmap(capture)) shown.Add(bmp.GetPixel(100, 100).R / 20);
                switch (frame)
                {
                    case 10: Game.Click(140, 570); break;   // 次へ
                    case 20: Game.Click(140, 570); break;   // 次のページはイベント2：まだ見られない
                    case 30: ev.SetCurEventMax(2); Game.Click(140, 570); break;
                    case 40: Game.Click(40, 570); break;    // 前へ
                    // Frame 50 ends the run, after the fifth sample.
                    default: ev.End(); return false;
                }
                return true;
            });
            // The trace: page 0, next, page 1; next is blocked because event 2 is beyond the
            // current maximum, so page 1 again; raising the maximum to 2 lets next reach event 2;
            // previous goes back to page 1.
            Assert.Equal(new[] { 0, 1, 1, 2, 1 }, pages);
            // Event 2's picture number is 7, so the pixel shows 7.
            Assert.Equal(new[] { 0, 1, 1, 7, 1 }, shown);   // ページの絵の番号は名前順の何番目か
        }

        [Fact]
        public void TheSlideshowFadesThroughItsPicturesOnClicksAndThenStartsTheGameMusic()
        {
            // This is `RendaVia.EventSystem`, not the Jalvirix one used in the test above.
            var show = new RendaVia.EventSystem();
            string url = null;
            Game.Run(frame =>
            {
                // The rate is set in every frame, so a change made elsewhere cannot slow the
                // slideshow down.
                GV.P_System.SetTimeRate(true, 4);       // フェードと待ち時間を4倍速に
                show.Input(GAMEMODE.CH_BASYO, 1, 3);    // EV_MAIN のときだけ動く
                show.Input(GAMEMODE.EV_MAIN, 1, 3);     // event/1.png の3枚と、締めに event/0.png の1枚
                show.Draw();
                url = GV.VARIABLE.Window.Controls.OfType<AxWMPLib.AxWindowsMediaPlayer>().Single().URL;
                // By frame 160 three clicks have gone through and the first track is still
                // playing. Only the click at frame 160 ends the show.
                if (frame == 1 || frame == 160) Assert.EndsWith("aruharetahinoumi.mp3", url);   // 3回のクリックでは終わらない
                if (frame == 20 || frame == 40 || frame == 60 || frame == 160) Game.Click(300, 620);
                // The loop stops as soon as the second track starts, or at frame 400 as a limit so
                // the test cannot hang.
                return !url.EndsWith("ashitaetudukusora.mp3") && frame < 400;
            });
            show.End();
            Assert.EndsWith("ashitaetudukusora.mp3", url);
        }

        // ---- 6b. 2D部品、入力、データ、フォルダのコピー ----

        [Fact]
        public void TwoDPartsInputDataSetsAndFolderCopiesWork()
        {
            string from = Dir("copy_from"), to = Dir("copy_to");
            Directory.CreateDirectory(Path.Combine(from, "a", "b"));
            File.WriteAllText(Path.Combine(from, "top.txt"), "1");
            File.WriteAllText(Path.Combine(from, "a", "b", "deep.txt"), "2");
            Game.Run(frame =>
            {
                // The copy goes recursively: the file two folders deep is checked as well as the
                // top-level file.
                GV.P_System.CopyInretFolderData(from, to);
                Assert.Equal("2", File.ReadAllText(Path.Combine(to, "a", "b", "deep.txt")));   // 2段下のフォルダも
                Assert.True(File.Exists(Path.Combine(to, "top.txt")));

                var set = new DataSet(false, false, 2, false);
                set.SetListData("x", 1);
                var copy = new DataSet(false, false, 2, false);
                copy.SetData(set);
                // Ending the source must not clear the copy, so `SetData` has to copy the list and
                // not share it.
                set.End();                              // 写し先のリストは消えない
                Assert.Equal("x", copy.GetListData(1));

                var gage = new JalvirixGage(0, 1, 0, 0, 40, 4, 100);
                gage.SetValue(-5);
                gage.Draw();                            // 負の値は何も描かずに終わる
                // `Modal` records any dialog shown while it is open. An empty `Seen` means drawing
                // at the 1024 limit raised none.
                using (var modal = new EditorTests.Modal())
                {
                    gage.SetMaxWidth(1024);
                    gage.SetValue(100);
                    gage.Draw();                        // 幅1024の満タンは許される
                    Assert.Empty(modal.Seen);
                }

                var value = new JalvirixFloat();
                // Two frames of 0.1 s with values 0 and 10. The repeat count 0 is set just below.
                value.SetData(new[] { 0.1f, 0.1f }, new[] { 0f, 10f });
                value.SetRepeatNum(0);
                // 3 × 0.15 = 0.45 s, which is past the 0.2 s total, so the value ends up at the
                // final frame's value.
                for (int i = 0; i < 3; i++) { Delta(0.15f); value.Calc(); }   // 最後のフレームを過ぎると、その終わり（0）で止まる
                Near(0f, value.GetValue());
                GV.P_System.SetTimeRate(true, 1);

                // An interface with one texture and one button is run through input, draw and end
                // in a single frame.
                var ui = new JalvirixInterface(new System.Collections.Generic.List<Tex2D> { new Tex2D(0, 1, 0, 0, 16, 16) },
                    new System.Collections.Generic.List<JalvirixButton> { new JalvirixButton(0, 20, 560, 64, 32, 64, 32, null) }, null);
                ui.GetInput();
                ui.Draw();
                ui.End();

                var input = new InputData(GV.VARIABLE.Window);
                // A raw mouse-down at (5, 5) is delivered to the window. `GetInput_0` then turns
                // it into the pressed state.
                Game.Button("OnMouseDown", 5, 5, false);
                input.GetInput_0();
                Assert.Equal(BUTTONSTATUS.ON, GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT));
                Game.Button("OnMouseUp", 5, 5, false);
                input.GetInput_0();
                // The state after release is checked, so the down then up order matters.
                Assert.Equal(BUTTONSTATUS.LEFT, GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT));   // 離した
                input.End();
                return false;
            });
        }

        // ---- 7. 設定パネル、線、姿勢 ----

        [Fact]
        public void TheSettingsPanelShowsWithTheGameAndLinesAndObjectPositionsWork()
        {
            // The dialog is built before `Game.Run` and handed to it, so the game shows it and
            // owns it.
            var dialog = new JalvirixDialog();
            int clicked = 0;
            // The click handler counts how often it runs. `PerformClick` in the frame should make
            // it exactly 1.
            dialog.AddButton(out Button button, 10, 10, 80, 24, (s, e) => clicked++, "OK");
            var chart = new JalvirixChartGraph(10, 70, 100, 60, dialog);
            // The chart object is drawn into the chart's picture before the game starts. The pixel
            // check reads that picture back.
            new ChartObject(0, "a", 5, 5).Draw(chart);
            Game.Run(frame =>
            {
                Assert.Same(dialog, GV.VARIABLE.Dialog);
                Assert.True(dialog.Visible);
                Assert.Same(GV.VARIABLE.Window, dialog.Owner);
                button.PerformClick();
                var pic = (Bitmap)dialog.Controls.OfType<PictureBox>().Single().Image;
                Assert.Equal(Color.Orange.ToArgb(), pic.GetPixel(20, 20).ToArgb());   // チャートの四角

                // A line is drawn between two points with a color set. The check reads the vertex
                // format the draw leaves on the device.
                var line = new LineObject(new Vector3(0, 0, 0), new Vector3(1, 1, 1));
                line.SetColor(Color.Red);
                line.Draw();
                Assert.Equal(CustomVertex.PositionColored.Format, GV.VARIABLE.GraphicDevice.VertexFormat);
                line.End();

                // X のキー：フレーム0で0、フレーム30で3 → フレーム15と16の真ん中は 1.55。拡大 X も 1→3 で 2.0333
                var posi = new ObjectPosition(60);
                posi.TransKey[0].Add(30, 3f);
                posi.ScaleKey[0].Add(30, 3f);
                // `CalcMat` must run after the keys are added and before `GetEffectMatrix`.
                posi.CalcMat();
                Matrix m = posi.GetEffectMatrix(15, 0.5f);
                Near(1.55f, m.M41); Near(0f, m.M42); Near(2.0333f, m.M11); Near(1f, m.M22);
                // 30フレームの姿勢：最後のフレーム（Y=2）とフレーム0（Y=0）の真ん中
                var last = new ObjectPosition(30);
                last.TransKey[1].Add(29, 2f);
                last.CalcMat();
                Near(1f, last.GetEffectMatrix(29, 0.5f).M42);
                last.AddFrame(0, DATATYPE.POSI, DATAVEC.X, 0);
                last.AddFrame(20, DATATYPE.POSI, DATAVEC.X, 2);
                // For frame 10, the bracketing X keys are the ones at 0 and 20.
                ObjectPosition.IntSet set = last.GetCalcDataSet(DATATYPE.POSI, DATAVEC.X, 10);
                Assert.Equal(new[] { 0, 20 }, new[] { set.Low, set.High });
                return false;
            }, dialog: dialog);
            Assert.Equal(1, clicked);
            // Closing the dialog at the end of the game also disposes it.
            Assert.True(dialog.IsDisposed);             // ゲームの終わりに閉じられる
        }
    }
}
