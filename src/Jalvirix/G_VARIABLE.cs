using System.Collections.Generic;
using Microsoft.DirectX.Direct3D;
using System.IO;
using Microsoft.DirectX;
using System.Windows.Forms;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.DirectInput;

namespace Jalvirix
{
    /// <summary>
    /// ゲーム上で使用するグローバル変数(非公開のもの)
    /// ・本店　基幹クラスのみが使用するもの
    /// </summary>
    public class G_VARIABLE
    {
        /// <summary>
        /// Windowウィンドウ
        /// </summary>
        public JalvirixWindow Window;

        /// <summary>
        /// 汎用的なダイヤログウィンドウ
        /// </summary>
        public JalvirixDialog Dialog;

        /// <summary>
        /// マウスデバイス
        /// </summary>
        public Microsoft.DirectX.DirectInput.Device MouseDevice;

        /// <summary>
        /// Directデバイス
        /// </summary>
        public Microsoft.DirectX.Direct3D.Device GraphicDevice;

        /// <summary>
        /// テクスチャ描画用スプライト
        /// </summary>
        public Sprite SpriteDevice;

        /// <summary>
        /// ウィンドウの縦横サイズ
        /// </summary>
        public int Width_Window { get; set; }
        public int Height_Window { get; set; }

        /// <summary>
        /// プレゼントパラメータ
        /// </summary>
        public PresentParameters PresentParams;

        /// <summary>
        /// フォント
        /// </summary>
        public TextFont Font;

        /// <summary>
        /// 通常時文字描画用
        /// タイトルを省いて3つ
        /// </summary>
        public TextDraw[] MainText;

        /// <summary>
        /// システムメッセージ描画用
        /// </summary>
        public TextDraw EventText;

        /// <summary>
        /// システムイメージ描画用
        /// </summary>
        public TexData[] SystemTexture;

        /// <summary>
        /// 座標編集用テクスチャ
        /// </summary>
        public TexData EditTexture;

        /// <summary>
        /// 軸周り回転幅(蓄積)
        /// </summary>
        public Vector3 CameraRotateParam = Vector3.Empty;

        /// <summary>
        /// カメラ状態設定用変数
        /// </summary>
        public Vector3[] CameraParam;

        /// <summary>
        /// 音楽管理クラス
        /// </summary>
        public MusicController MControl;

        /// <summary>
        /// サウンドデバイス
        /// </summary>
        public Microsoft.DirectX.DirectSound.Device SoundDevice;

        /// <summary>
        /// 視錐台の平面
        /// </summary>
        public Plane[] ViewVolume;

        /// <summary>
        /// データセット(全セーブチャンネル分)
        /// </summary>
        public List<DataSet> DSet;

        /// <summary>
        /// モデルデータ用リーダー
        /// </summary>
        public StreamReader Model_Reader;

        /// <summary>
        /// ライター
        /// </summary>
        public StreamWriter Model_Writer;

        /// <summary>
        /// モデルデータの一時保存文字列
        /// </summary>
        public string Model_tempString;

        /// <summary>
        /// モデルデータのcsv区切り字配列
        /// </summary>
        public string[] Model_tempCharSet;

        /// <summary>
        /// シーン切り替え時フェードインアウトのアルファ値
        /// </summary>
        public int FadeInOutAlpha = -1;

        /// <summary>
        /// シーン切り替え時フェードインアウト状態
        /// -1:ステータス切り替え待ち, 0:なし, 1:フェードイン, 2:フェードアウト
        /// </summary>
        public int FadeInOutStatus = -1;

        /// <summary>
        /// メッセージインターフェース
        /// 実行中はメッセージインターフェースの変更を加えない。
        /// </summary>
        public List<string[]> InterfaceData;
        public List<int[]> InterfaceFlagData;

        /// <summary>
        /// 現在のインターフェースのモード
        /// </summary>
        public int CurIFMode;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public G_VARIABLE()
        {
            DSet = new List<DataSet>();
        }
    }
}
