/*
 * Keeps a list of small marks placed at map points and draws them over the map each frame. SetMoji
 * adds a mark whose position comes from the point's master data. Draw counts down any start delay
 * and then draws the mark shifted by the current map scroll. DeleteMoji removes the marks for a
 * point and slot; Draw itself never removes a mark.
 */
namespace RendaVia
{
  using System;
  using System.Collections;

  public class MojiSystem
  {
    public Jalvirix.Tex2D MojiTex;

    private ArrayList MojiList;


    public MojiSystem()
    {
      this.MojiList = new ArrayList();

      // Seven glyphs: 0 to 4 are stacked at x 540, and 5 and 6 sit at x 0.
      this.MojiTex = new Jalvirix.Tex2D(2, 7, 0f, 0f, 32, 16);
      for(int i = 0; i < 5; i++)
      {
        this.MojiTex.SetTexUV(i, 540, 16 * i, 32, 16);
      }
      this.MojiTex.SetTexUV(5, 0, 64, 32, 16);
      this.MojiTex.SetTexUV(6, 0, 80, 32, 16);
    }

    public void End()
    {
      if (this.MojiTex != null)
      {
        this.MojiTex.End();
      }
      if (this.MojiList != null)
      {
        for (int i = 0; i < this.MojiList.Count; i++)
        {
          if (((Moji)this.MojiList[i]) != null)
          {
            ((Moji)this.MojiList[i]).End();
          }
        }
      }
    }

    public class Moji : IDisposable
    {
      public int X;
      public int Y;
      public int Type;
      public float Timer;

      public int PointNum = -1;
      public int PointSubNum = -1;

      public Moji(int type, int po_num, int sub_num)
      {
        this.PointNum = po_num;
        this.PointSubNum = sub_num;
        // Each slot index moves the mark 30 pixels to the right of the point's base position.
        this.X = MD.GetInt(DDT.POINT, po_num, 0) + (sub_num * 30);
        this.Y = MD.GetInt(DDT.POINT, po_num, 1);
        this.Type = type;
        // Type 0 waits 0.5 seconds before it first appears; other types start with Timer at 0 and
        // draw at once.
        if (type == 0)
        {
          this.Timer = 0.5F;
        }
      }

      public void End()
      {
        this.Dispose();
      }

      public void Dispose()
      {
      }
    }

    public void Draw()
    {
      MAINMODE m_mode = CL8MC.GetCurMMode();
      int s_mode = CL8MC.GetCurSMode();

      // Marks neither count down nor draw outside the two main map modes.
      if (m_mode != MAINMODE.MAIN_MY && m_mode != MAINMODE.MAIN_ENEMY)
      {
        return;
      }

      for (int i = 0; i < this.MojiList.Count; i++)
      {
        if (((Moji)this.MojiList[i]).Timer != 0)
        {
          ((Moji)this.MojiList[i]).Timer -= Jalvirix.GV.P_System.GetDeltaTime(true);

          // Clamping to 0 makes the mark switch to drawing on later frames and plays the sound
          // once; the sound is skipped when the sub mode is 0.
          if (((Moji)this.MojiList[i]).Timer <= 0)
          {
            ((Moji)this.MojiList[i]).Timer = 0;

            if (s_mode != 0)
            {
              CL7M.ConfuseSound.Play();
            }
          }
        }
        else
        {
          // The position is the point coordinate minus POINT_HOSEI plus the map scroll offset,
          // nudged by (10, 1).
          int X = ((Moji)this.MojiList[i]).X - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 10;
          int Y = ((Moji)this.MojiList[i]).Y - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y + 1;
          this.MojiTex.ChangePosition(X, Y);
          this.MojiTex.ChangeUseVertexNum(((Moji)this.MojiList[i]).Type);
          this.MojiTex.Draw();
        }
      }
    }

    public void SetMoji(int type, int po_num, int sub_num)
    {
      this.MojiList.Add(new Moji(type, po_num, sub_num));
    }

    public void DeleteMoji(int po_num, int sub_po)
    {
      int status = (int)GAMEDATA.P_Data[po_num].Card[sub_po].Status;

      for (int i = 0; i < this.MojiList.Count; i++)
      {
        if (((Moji)this.MojiList[i]).PointNum == po_num)
        {
          if (((Moji)this.MojiList[i]).PointSubNum == sub_po)
          {
            ((Moji)this.MojiList[i]).End();
            // Stepping i back after RemoveAt stops the element that slid into slot i from being
            // skipped, so every matching mark is removed.
            this.MojiList.RemoveAt(i);
            i--;
          }
        }
      }
    }
  }
}
