/*
 * Declares TaskPrio, whose 32 members take implicit values from SYSTEM_TOP = 0 up to SYSTEM_TAIL =
 * 31 in declaration order. TaskType's comment says a task priority takes these numbers, so a
 * member's position is its rank.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using AxWMPLib;

namespace RendaVia {
   #region enum定数一覧
   //★★★★★enum一覧★★★★★

   //タスクの順番に使われます
   public enum TaskPrio {
      //システムタスク
      SYSTEM_TOP,           //最初に処理したい、オブジェクト管理処理
      SYSTEM_INITTASK,      //ゲームに必ずひつようなオブジェクトの生成処理 
      SYSTEM_DEBUG,         //デバックに関するものをまとめ 
      SYSTEM_FPS_CALC,      //FPSの計算。一回しかやらない処理
      SYSTEM_GETINPUT,      //入力情報の検索、コマンド割り当て処理
      SYSTEM_MUSIC,
      /// <summary>
      /// SYSTEM_RENDER3D is 6 and SYSTEM_RENDER2D is 13, so 3D drawing ranks ahead of 2D drawing.
      /// </summary>
      SYSTEM_RENDER3D,           //オブジェ（３D）の描画の一括管理
      SYSTEM_MOUSERIGHT_CONTROLLER,
      SYSTEM_SCRIPT3D,
      PRIO_EVENTMODELREND,
      PRIO_CONTROLLER_3DMAIN,     //attack管理ー＞ゲームプレイ３Dシーンの管理に
      PRIO_TEST3D,        

      //背景
      PRIO_FIELD,  //絵画などの描画に使われる

      //システムタスク（２Dインクリメント）
      SYSTEM_RENDER2D,      //オブジェ（２D）の描画の一括管理 

      //背景、建物の上に描画される処理（２Ｄ）
      PRIO_OPED,        //緯度イベント

      //メインとなる処理を置いておく
      PRIO_MAIN,  //制作プログラムテスト用

      //３D用シーンのコントロール
      PRIO_CONTROLLER_OPENING, //オープニングコントローラ
      PRIO_SAVEANDLOAD,        //セーブ画面ロード画面
      PRIO_EVENT_GALLARY,          //EVENTｓを見返すよGallary
      PRIO_CONTROLLER_ENDING, //エンディングコントローラー
      SYSTEM_SCRIPTINTERFACE, 
 

      //2D用シーンコントローラ、メッセージボックスなど（常駐、pause時を除く）
      SYSTEM_LOGO,
      PRIO_OPENING_BUTTON,
      PRIO_TESTDRAW,//文章ボックスFONTES、TextBoxのやり方なら何とかなる。自作。demo1、backup_komadu
      PRIO_TEXTBOX,
      SYSTEM_MESSAGEBOX,
      SYSTEM_FADEOUTIN,
      SYSTEM_CURSOLDRAW,    //カーソル描画
      SYSTEM_DEBUGMESSAGE,  //デバックメッセージ

      /// <summary>
      /// Inserting or moving any member renumbers every member after it, changing any priority
      /// already stored as a number.
      /// </summary>
      PRIO_MODECONTROLLER,//モードを作成したものはすべてのシーンを取り仕切る関数
      SYSTEM_EDIT,         //データエディタ
      /// <summary>
      /// Must stay the last member to keep the highest value, since its comment requires it to run
      /// last.
      /// </summary>
      SYSTEM_TAIL,          //必ず最後に実行される処理
   };
   #endregion

}
