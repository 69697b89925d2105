/*
 * Draws the unit customization screen for the PlayerSyozoku entry of S_Data and applies an upgrade
 * when a row is clicked. The constructor builds a grid of two columns by twelve rows of buttons,
 * plus the textures and text objects that every row shares. Draw runs each frame: it paints the
 * header with the current Gijyutu points and the panel background, then paints each row through
 * DrawContent. DrawContent decides whether a row can be bought, draws it, and returns its index on
 * a click; Draw passes that index straight to UnitKyouka, which raises the level and charges the
 * cost. End releases every texture, text object and created button.
 */
namespace RendaVia
{
  using System;
  using System.Drawing;

  public class CustomModeSystem
  {
    private Jalvirix.Tex2D TitileTex;
    private Jalvirix.Tex2D BackTex;
    private Jalvirix.Tex2D UnitMarkTex;
    private Jalvirix.Tex2D MainWakuTex;

    private Jalvirix.JalvirixButton[] ItemButton;

    private Jalvirix.TextDraw[] ContentsText;
    private Jalvirix.TextDraw[] CostText;
    private Jalvirix.TextDraw GijyutuText;


    public CustomModeSystem()
    {
      // The array is sized by CARD_MAX, but the loops below fill only indices 0 to 23. End skips
      // null slots, so any unfilled entries are passed over there.
      this.ItemButton = new Jalvirix.JalvirixButton[ConstParam.CARD_MAX];
      for (int i = 0; i < 2; i++)
      {
        for (int j = 0; j < 12; j++)
        {
          // Index j + 12 * i maps row j of column i to a slot; column 1, row 3 is slot 15 at (410,
          // 218). Draw passes the same coordinates to DrawContent, so the icon, labels and frame
          // line up with the button.
          this.ItemButton[j + (12 * i)] = new Jalvirix.JalvirixButton(0, 160 + (250 * i), 116 + (j * 34), 256, 32, 240, 32, CL7M.ButtonClickSound);

          this.ItemButton[j + (12 * i)].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL, 240, 120);
          this.ItemButton[j + (12 * i)].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.ON, 512, 192);
          this.ItemButton[j + (12 * i)].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.DOWN, 512, 192);
          this.ItemButton[j + (12 * i)].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.CLICK, 512, 192);
          // NOUSE_0 is the disabled look that DrawContent switches to for rows that cannot be
          // bought.
          this.ItemButton[j + (12 * i)].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0, 256, 224);
          this.ItemButton[j + (12 * i)].ChangeAlpha(120);
        }
      }

      this.TitileTex = new Jalvirix.Tex2D(4, 1, 150f, 65f, 512, 64);
      this.TitileTex.SetTexUV(0, 0, 152, 512, 64);

      // There is one vertex per unit entry in the master data, so ChangeUseVertexNum can take a
      // card's Type directly.
      this.UnitMarkTex = new Jalvirix.Tex2D(2, MD.GetDataNum(DDT.UNIT), 0f, 0f, 32, 32);
      for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
      {
        // Icons sit in a grid of 32-pixel cells, 32 per row, starting at y 960; unit 33 gives X 1
        // and Y 1, so its UV origin is (32, 992).
        int X = i % 32;
        int Y = i / 32;
        this.UnitMarkTex.SetTexUV(i, X * 32, 960 + (Y * 32), 32, 32);
      }

      // The texture has three pieces: vertex 0 is the top edge, 1 is a middle row repeated for
      // each grid row, and 2 is the bottom edge.
      this.BackTex = new Jalvirix.Tex2D(4, 3, 150f, 80f, 512, 32);
      this.BackTex.SetTexUV(0, 0, 60, 512, 32);
      this.BackTex.SetTexUV(1, 0, 80, 512, 32);
      this.BackTex.SetTexUV(2, 0, 120, 512, 32);

      this.MainWakuTex = new Jalvirix.Tex2D(0, 1, 0f, 0f, 256, 32);
      this.MainWakuTex.SetTexUV(0, 256, 192, 256, 32);


      // Index 0 (white) is for buyable rows and index 1 (light gray) for disabled ones;
      // DrawContent picks the entry by its costflag.
      this.ContentsText = new Jalvirix.TextDraw[2];
      this.CostText = new Jalvirix.TextDraw[2];

      this.ContentsText[0] = new Jalvirix.TextDraw(false, 14, Color.White, 0, 0, 200, false);
      this.ContentsText[1] = new Jalvirix.TextDraw(false, 14, Color.LightGray, 0, 0, 200, false);

      this.CostText[0] = new Jalvirix.TextDraw(false, 16, Color.White, 0, 0, 20, false);
      this.CostText[1] = new Jalvirix.TextDraw(false, 16, Color.LightGray, 0, 0, 20, false);

      this.GijyutuText = new Jalvirix.TextDraw(false, 21, Color.White, 0, 0, 15, false);

    }

    public void Draw(MAINMODE m_mode)
    {
      // Drawing and buying happen only in the UNIT_CUSTOM sub mode of the MAIN_MY main mode.
      if (CL8MC.GetCurSMode() != (int)DMAIN_MY.UNIT_CUSTOM || m_mode != MAINMODE.MAIN_MY)
      {
        return;
      }

      // Cleared every frame so that it stays -1 unless DrawContent finds an interacted row during
      // this frame.
      CL8G.CurSelectedCustomCardNum = -1;

      this.TitileTex.Draw();

      int X = 620;
      int Gijyutu = (int)GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu;
      // The number moves left as it gains digits so that it stays roughly right-aligned: 7 draws
      // at x 627, 42 at 619 and 350 at 614.
      if (Gijyutu < 10)
      {
        X = 627;
      }
      else if (Gijyutu < 100)
      {
        X = 619;
      }
      else
      {
        X = 614;
      }

      this.GijyutuText.ChangePosition(X, 75);
      this.GijyutuText.SetMessage(Gijyutu.ToString(), false);
      this.GijyutuText.Draw();


      // The top piece goes at y 100 and the twelve middle pieces at 132 through 484; the bottom
      // piece goes at 516, which is 100 + 32 * 13.
      this.BackTex.ChangePosition(150f, 100);
      this.BackTex.ChangeUseVertexNum(0);
      this.BackTex.Draw();

      this.BackTex.ChangeUseVertexNum(1);
      for (int i = 0; i < 12; i++)
      {
        this.BackTex.ChangePosition(150f, 100 + (32 * (i + 1)));
        this.BackTex.Draw();
      }

      this.BackTex.ChangeUseVertexNum(2);
      this.BackTex.ChangePosition(150f, 516f);
      this.BackTex.Draw();


      int CustomCardNum = -1;//カスタマイズしないときはどーせ-1
      for (int i = 0; i < 2; i++)
      {
        for (int j = 0; j < 12; j++)
        {
          // A click is handled inside the loop, so rows drawn later in the same frame already see
          // the reduced points, while the header number above was drawn with the old value.
          CustomCardNum = DrawContent(j + (12 * i), 160 + (250 * i), 116 + (j * 34));

          if (CustomCardNum != -1)
          {
            //カスタマイズの制御
            UnitKyouka(CustomCardNum);
          }
        }
      }
    }

    public int DrawContent(int contents_num, int x, int y)
    {
      int customizenum = -1;

      Jalvirix.JalvirixButton.ButtonStatus status = Jalvirix.JalvirixButton.ButtonStatus.NORMAL;

      int costflag = 0;

      // Type is checked against UNIT_NO here first, so the master-data lookups in the branches
      // below are reached only for real unit types. Each disabling branch sets costflag to 1,
      // which hides the icon and selects the gray text.
      if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Gijyutu > GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu ||
          GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type == ConstParam.UNIT_NO ||
          GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList == 9)
      {
        this.ItemButton[contents_num].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0);
        costflag = 1;
      }
      else if( MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type, (int)UNIT_DATA.SYUBETSU) == 4)
      {
        //カスタムになる資格のないものチェック
        this.ItemButton[contents_num].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0);
        costflag = 1;
      }
      else if (MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type, (int)UNIT_DATA.SYUBETSU) == 3 &&
               GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList == 1)
      {
        //カスタムになる資格のないものチェック
        this.ItemButton[contents_num].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0);
        costflag = 1;
      }
      else if (this.ItemButton[contents_num].GetButtonStatus() == Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0)
      {
        // Re-enables a button that was disabled on an earlier frame once the row qualifies again,
        // for example after the points rise; otherwise the button keeps its current state.
        this.ItemButton[contents_num].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NORMAL);
      }

      // The returned status drives both the click result and the selection marker.
      status = this.ItemButton[contents_num].GetButtonStatusAndDraw();

      if (status == Jalvirix.JalvirixButton.ButtonStatus.CLICK)
      {
        customizenum = contents_num;
      }

      // Any pointer interaction, not only a click, marks this row as the selected card for the
      // frame.
      if (status == Jalvirix.JalvirixButton.ButtonStatus.ON || status == Jalvirix.JalvirixButton.ButtonStatus.ON || status == Jalvirix.JalvirixButton.ButtonStatus.DOWN || status == Jalvirix.JalvirixButton.ButtonStatus.CLICK)
      {
        CL8G.CurSelectedCustomCardNum = contents_num;
      }


      if (costflag == 0)
      {
        this.UnitMarkTex.ChangePosition(x, y);
        this.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type);
        this.UnitMarkTex.Draw();
      }


      int level = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList;
      string str = "";

      // The label is a dash placeholder for an empty slot, the make-hireable text for level 0, and
      // the strengthen text for higher levels.
      if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type == ConstParam.UNIT_NO)
      {
        str = "  　 　　 －";
      }
      else if (level == 0)
      {
        str = MD.GetName(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type) + "：雇用可能化";
      }
      else
      {
        str = MD.GetName(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type) + "：強化";
      }

      this.ContentsText[costflag].SetMessage(str, false);

      this.ContentsText[costflag].ChangePosition(x + 35, y + 14);
      this.ContentsText[costflag].Draw();

      // The cost column shows a dash for empty or disabled rows and otherwise the card's own
      // Gijyutu cost, which UnitKyouka recomputes after each purchase.
      if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type == ConstParam.UNIT_NO)
      {
        this.CostText[costflag].SetMessage("－", false);
      }
      else if (costflag == 1)
      {
        this.CostText[costflag].SetMessage("－", false);
      }
      else
      {
        this.CostText[costflag].SetMessage(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Gijyutu.ToString(), false);
      }

      this.CostText[costflag].ChangePosition(x + 213, y + 13);
      this.CostText[costflag].Draw();


      // The frame is drawn last so that it sits over the button, icon and text.
      this.MainWakuTex.ChangePosition(x, y);
      this.MainWakuTex.Draw();

      // Returns the row index only on a frame where the button reports CLICK; otherwise it returns
      // -1.
      return customizenum;
    }

    public void UnitKyouka(int card_num)
    {
      //レベルアップの処理
      if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList == 0)
      {
        // A level 0 card is set to level 1 twice, first with the second argument false and then
        // with it true; any other level goes up by one.
        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelSet(1, false, true, true);
        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelSet(1, true, true, true);
      }
      else
      {
        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelSet(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList + 1, true, true, true);
      }

      //技術ポイントを減らす処理
      float up = (1 + (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList * 0.5f));
      // No balance check is made here; the method relies on DrawContent disabling rows whose cost
      // exceeds the points.
      GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu -= GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Gijyutu;
      // The new cost is the unit's base value in data column 2 times (1 + 0.5 * level), truncated,
      // with level read after LevelSet. A base of 40 at level 2 gives 80, and a base of 30 at
      // level 3 gives 75.
      GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Gijyutu = (int)((MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Type, 2)) * up);

      GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Time = ConstParam.CARDTIME_MAX;
    }

    public void End()
    {
      // Each resource is ended only if it was created; button slots that the constructor never
      // filled are skipped.
      if (this.TitileTex != null)
      {
        this.TitileTex.End();
      }
      if (this.BackTex != null)
      {
        this.BackTex.End();
      }
      if (this.UnitMarkTex != null)
      {
        this.UnitMarkTex.End();
      }
      if (this.MainWakuTex != null)
      {
        this.MainWakuTex.End();
      }
      if (this.ContentsText != null)
      {
        for (int i = 0; i < this.ContentsText.Length; i++)
        {
          this.ContentsText[i].End();
        }
      }
      if (this.CostText != null)
      {
        for (int i = 0; i < this.CostText.Length; i++)
        {
          this.CostText[i].End();
        }
      }
      if (this.GijyutuText != null)
      {
        this.GijyutuText.End();
      }
      if (this.ItemButton != null)
      {
        for (int i = 0; i < this.ItemButton.Length; i++)
        {
          if (this.ItemButton[i] != null)
          {
            this.ItemButton[i].End();
          }
        }
      }
    }
  }

}
