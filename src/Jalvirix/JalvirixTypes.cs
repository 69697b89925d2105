/*
 * Declares small engine-wide types: an integer three-component vector, a parameterless task
 * callback, and enums naming task states and kinds, keyboard keys, camera fields, transform kinds,
 * vector axes, frame kinds, motions and cursor positions.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;

namespace Jalvirix
{
    /// <summary>
    /// Being a struct with public int fields, assignment copies all three components.
    /// </summary>
    public struct IntVector3
    {
        public int X;
        public int Y;
        public int Z;
    }

    /// <summary>
    /// Takes no arguments and returns nothing, so any data a task needs must come from its target
    /// object or captured variables.
    /// </summary>
    public delegate void taskMainFunc();

    public enum TaskState
    {
        SYSTEM,
        ON,
        OFF,
        WAIT,
        KILL,
    };
    //prioはTaskPrioの数字を入れればOK
    public enum TaskType
    {
        SYSTEM,
        GAMEPARTS,
    };
    
    //キーボード用の列挙型
    public enum KEYBOARDDATA
    {
        K0, K1, K2, K3, K4, K5, K6, K7, K8, K9, MINUS, BACK, ENTER,
        /// <summary>
        /// A, SKIP and AUTO reuse the values of X, C and Q (18, 19 and 20), so comparisons cannot
        /// tell each pair apart.
        /// </summary>
        UP, DOWN, RIGHT, LEFT, Z, X, C, Q, A = X, SKIP = C, AUTO = Q,
    }
    
    //カメラ情報用の列挙型
    public enum CAMERADATA
    {
        TARGET,
        POSITION,
    }
    
    //任意のデータの状態を表す
    public enum DATATYPE
    {
        ROTE,  //回転させる
        SIZE,  //大きさを変える
        POSI,  //位置を変える
    }
    
    //３次元ベクトルの状態を表す
    public enum DATAVEC
    {
        X,  //X軸
        Y,  //Y軸
        Z,  //Z軸
    }
    
    //X出力ファイルに保存されるフレームの種類
    public enum FrameType
    {
        NORMAL,     //通常フレーム
        ANIMATION,  //アニメーションのフレーム右下に情報がついてる
        SKINNNEDMESH,
        SIB_NORMAL,
    }
    
    //アニメーションの種類
    public enum MotionType
    {
        Stand,
        Walk,
        Run,
    }
    
    //カーソルの表示位置判定
    public enum CURSOL_HANTEI
    {
        NO,        //非表示
        ABOVE,     //中央
        RIGHT_KEEP,//右を半キープ
        RIGHT_UP,  //右を全体
        LEFT_KEEP, //左のキープ
        LEFT_UP,   //左のオープン
    }

}
