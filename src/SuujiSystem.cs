/*
 * Draws small digit numbers in two ways. OnlyDraw renders a number of up to three digits
 * immediately. SetSuuji queues a two-digit map number, which DrawMapSuuji fades and moves each
 * frame by its Timer until it is removed. Five digit textures hold ten glyphs each; OnlyDraw picks
 * a set by parameter, while map numbers use set Type + 1. DeleteTargetSuuji drops every queued
 * number tied to one point.
 */
namespace RendaVia
{
  using System;
  using System.Collections;

  public class SuujiSystem
  {
    public enum SUUJI_COLOR
    {
      NORMAL, //HP
    }

    public Jalvirix.Tex2D[] SuujiTex;

    private ArrayList SuujiList;


    public SuujiSystem()
    {
      this.SuujiTex = new Jalvirix.Tex2D[5];
      this.SuujiList = new ArrayList();

      // Every set has ten glyphs, 8 pixels wide, starting at x 450. Sets 0 and 3 are 8 pixels high
      // (y 0 and 40); sets 1, 2 and 4 are 16 pixels high (y 24, 8 and 48).
      for (int i = 0; i < 5; i++)
      {
        if (i == 0)//HP
        {
          this.SuujiTex[i] = new Jalvirix.Tex2D(2, 10, 0f, 0f, 8, 8);
          for (int j = 0; j < 10; j++)
          {
            this.SuujiTex[i].SetTexUV(j, 450 + (8 * j), 8 * i, 8, 8);
          }
        }
        else if (i == 1)//DAMAGE
        {
          this.SuujiTex[i] = new Jalvirix.Tex2D(2, 10, 0f, 0f, 8, 16);
          for (int j = 0; j < 10; j++)
          {
            this.SuujiTex[i].SetTexUV(j, 450 + (8 * j), 24, 8, 16);
          }
        }
        else if (i == 2)
        {
          this.SuujiTex[i] = new Jalvirix.Tex2D(2, 10, 0f, 0f, 8, 16);
          for (int j = 0; j < 10; j++)
          {
            this.SuujiTex[i].SetTexUV(j, 450 + (8 * j), 8, 8, 16);
          }
        }
        else if (i == 3)
        {
          this.SuujiTex[i] = new Jalvirix.Tex2D(2, 10, 0f, 0f, 8, 8);
          for (int j = 0; j < 10; j++)
          {
            this.SuujiTex[i].SetTexUV(j, 450 + (8 * j), 40, 8, 8);
          }
        }
        else if (i == 4)
        {
          this.SuujiTex[i] = new Jalvirix.Tex2D(2, 10, 0f, 0f, 8, 16);
          for (int j = 0; j < 10; j++)
          {
            this.SuujiTex[i].SetTexUV(j, 450 + (8 * j), 48, 8, 16);
          }
        }
      }
    }

    public void End()
    {
      if (this.SuujiTex != null)
      {
        for (int i = 0; i < this.SuujiTex.Length; i++)
        {
          if (this.SuujiTex[i] != null)
          {
            this.SuujiTex[i].End();
          }
        }
      }
      if (this.SuujiList != null)
      {
        for (int i = 0; i < this.SuujiList.Count; i++)
        {
          if (((Suuji)this.SuujiList[i]) != null)
          {
            ((Suuji)this.SuujiList[i]).End();
          }
        }
      }
    }

    //ほんとに鳥での数字だけひょうじするやつ
    public void OnlyDraw(int num, int x, int y, int alpha, int number_setnum, bool left_shift)
    {
      // Splits the value into digit indexes; for 0 to 999 each falls in 0 to 9, so 372 gives 3, 7
      // and 2.
      int type = number_setnum;//メインで使ってるので気をつける
      int hyaku = num / 100;
      int juu = (num % 100) / 10;
      int i_ti = num % 10;

      this.SuujiTex[type].ChangeAlpha(alpha);

      // Left-aligned mode starts at x with digits 6 pixels apart and no leading zeros; 42 puts 4
      // at x and 2 at x + 6.
      if (left_shift == true)
      {
        if (hyaku > 0)
        {
          this.SuujiTex[type].ChangePosition(x, y);
          this.SuujiTex[type].ChangeUseVertexNum(hyaku);
          this.SuujiTex[type].Draw();
          this.SuujiTex[type].ChangePosition(x + 6, y);
          this.SuujiTex[type].ChangeUseVertexNum(juu);
          this.SuujiTex[type].Draw();
          this.SuujiTex[type].ChangePosition(x + 12, y);
          this.SuujiTex[type].ChangeUseVertexNum(i_ti);
          this.SuujiTex[type].Draw();
        }
        else if (juu > 0)
        {
          this.SuujiTex[type].ChangePosition(x, y);
          this.SuujiTex[type].ChangeUseVertexNum(juu);
          this.SuujiTex[type].Draw();
          this.SuujiTex[type].ChangePosition(x + 6, y);
          this.SuujiTex[type].ChangeUseVertexNum(i_ti);
          this.SuujiTex[type].Draw();
        }
        else//一の位だけ
        {
          if (i_ti == 0)
          {
            // A lone zero is nudged one pixel to the right.
            this.SuujiTex[type].ChangePosition(x + 1, y);
          }
          else
          {
            this.SuujiTex[type].ChangePosition(x, y);
          }
          this.SuujiTex[type].ChangeUseVertexNum(i_ti);
          this.SuujiTex[type].Draw();
        }
      }
      else
      {
        // Right-aligned mode keeps ones at x + 6, tens at x and hundreds at x - 6. So 105 draws 1,
        // 0 and 5 in those places, while 7 draws only at x + 6.
        if (hyaku > 0)
        {
          this.SuujiTex[type].ChangePosition(x - 6, y);
          this.SuujiTex[type].ChangeUseVertexNum(hyaku);
          this.SuujiTex[type].Draw();
          this.SuujiTex[type].ChangePosition(x, y);
          this.SuujiTex[type].ChangeUseVertexNum(juu);
          this.SuujiTex[type].Draw();
        }
        if (juu > 0)
        {
          this.SuujiTex[type].ChangePosition(x, y);
          this.SuujiTex[type].ChangeUseVertexNum(juu);
          this.SuujiTex[type].Draw();
        }
        this.SuujiTex[type].ChangePosition(x + 6, y);
        this.SuujiTex[type].ChangeUseVertexNum(i_ti);
        this.SuujiTex[type].Draw();
      }
      // Alpha is reset because the texture set is shared with other draws.
      this.SuujiTex[type].ChangeAlpha(255);
    }


    public class Suuji : IDisposable
    {
      public int X;
      public int Y;
      public int Type;
      public int Jyuu;
      public int Iti;
      public float Timer;
      public bool IsFlag;

      public int PointNum = -1;

      /// <summary>
      /// Only tens and ones are kept, so num is expected to be 0 to 99; Timer starts at 0.
      /// </summary>
      public Suuji(int po_num, int num, int type, int x, int y, bool isflag)
      {
        this.PointNum = po_num;
        this.X = x;
        this.Y = y;
        this.Type = type;
        this.Jyuu = (num / 10);
        this.Iti = (num % 10);
        this.IsFlag = isflag;
      }

      public void End()
      {
        this.Dispose();
      }

      public void Dispose()
      {
      }
    }


    public void DrawMapSuuji()
    {
      float time = 0;
      for (int i = 0; i < this.SuujiList.Count; i++)
      {
        time = 0;
        // The screen position comes from the point coordinate, POINT_HOSEI and the map scroll,
        // offset by (8, -11).
        int X = ((Suuji)this.SuujiList[i]).X - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.X + 8;
        int Y = ((Suuji)this.SuujiList[i]).Y - ConstParam.POINT_HOSEI + Jalvirix.GV.GD.MoveData.Y - 11;

        int rgb = 255;

        // From Timer 0 to 0.5 the number fades in (alpha 500 * Timer) while rising from 15 pixels
        // below its rest position; Timer 0.25 gives alpha 125 and offset 7. From 0.5 to 1.5 it
        // holds full alpha. Above 1.5 it fades and rises, reaching alpha 5 and offset -15 at 2.0.
        if (((Suuji)this.SuujiList[i]).Timer <= 0.5F)
        {
          rgb = (int)(500f * ((Suuji)this.SuujiList[i]).Timer);
          time = (int)(15f - (((Suuji)this.SuujiList[i]).Timer * 30f));
        }
        else if (((Suuji)this.SuujiList[i]).Timer <= 1.5F)
        {
          rgb = 255;
        }
        else
        {
          rgb = 255 - (int)(500f * (((Suuji)this.SuujiList[i]).Timer - 1.5F));
          time = (int)(-(((Suuji)this.SuujiList[i]).Timer - 1.5F) * 30f);
        }
        Y += (int)(time);

        // The tens glyph is skipped below 10; the ones glyph always draws at X + 6.
        if (((Suuji)this.SuujiList[i]).Jyuu >= 1)
        {
          this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].ChangeAlpha(rgb);
          this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].ChangeUseVertexNum(((Suuji)this.SuujiList[i]).Jyuu);
          this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].ChangePosition(X, Y);
          this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].Draw();
        }

        this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].ChangeAlpha(rgb);
        this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].ChangePosition(X + 6, Y);
        this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].ChangeUseVertexNum(((Suuji)this.SuujiList[i]).Iti);
        this.SuujiTex[((Suuji)this.SuujiList[i]).Type + 1].Draw();


        // IsFlag is cleared once Timer passes 2, before the number itself is removed after 2.5.
        if (((Suuji)this.SuujiList[i]).Timer > 2f && ((Suuji)this.SuujiList[i]).IsFlag == true)
        {
          ((Suuji)this.SuujiList[i]).IsFlag = false;
        }
        if (((Suuji)this.SuujiList[i]).Timer > 2.5f)
        {
          ((Suuji)this.SuujiList[i]).End();
          // Stepping i back after removal keeps the next entry from being skipped.
          this.SuujiList.RemoveAt(i);
          i--;

        }
      }
    }

    public void DeleteTargetSuuji(int po_num)
    {
      for (int i = 0; i < this.SuujiList.Count; i++)
      {
        if (((Suuji)this.SuujiList[i]).PointNum == po_num)
        {
          ((Suuji)this.SuujiList[i]).End();
          this.SuujiList.RemoveAt(i);
          i--;
          // Stops early once the list is empty; the loop bound would end it anyway.
          if (this.SuujiList.Count == 0)
          {
            break;
          }
        }
      }
    }

    public void SetSuuji(int po_num, int num, int x, int y, int type, bool isendflag)
    {
      // SetSuuji takes x and y before type, while the Suuji constructor takes type first, so the
      // arguments are reordered here.
      this.SuujiList.Add(new Suuji(po_num, num, type, x, y, isendflag));
    }
  }
}
