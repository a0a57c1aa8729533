/*
 * Removes every bracketed span, including the brackets, from a name, for the one bracket kind that
 * Type selects. BeforeGroupApply must run before Apply, because it sets the bracket characters
 * that Apply searches for.
 */
namespace SeldaVio.MFR.Filters
{
  using System;
  using System.Collections.Generic;
  using SeldaVio.MFR;
  using System.Windows.Forms;

  [FilterInfo("Strip Parentheses", "Misc", "String all parentheses and text within.", "stripparfilter.html", 13.0)]
  public class StripParFilter : Filter
  {
    public int Type = 0;

    char mOpenChar;
    char mCloseChar;

    public override void BeforeGroupApply()
    {
      base.BeforeGroupApply();

      // Type 0 selects round brackets, 1 selects square, and any other value selects curly.
      switch (Type)
      {
        case 0: mOpenChar = '('; mCloseChar = ')'; break;
        case 1: mOpenChar = '['; mCloseChar = ']'; break;
        default: mOpenChar = '{'; mCloseChar = '}'; break;
      }
    }

    public override void Apply(ref string CurrentName)
    {
      int r = 0;

      // Each closing bracket pairs with the nearest opening bracket before it, so nested spans go
      // inside out: "a(b(c)d)e" loses "(c)" to become "a(bd)e", then "(bd)" to become "ae"; an
      // unmatched closer, as in "x)y", is skipped and kept.
      while (true)
      {
        r = CurrentName.IndexOf(mCloseChar, r);

        if (r < 0) break;

        int l = -1;

        for(int c = r - 1; c >= 0 ; c --)
          if (CurrentName[c] == mOpenChar)
          {
            l = c; break;
          }

        if (l == -1)
        {
          r ++;
        }
        else
        {
          CurrentName = CurrentName.Remove(l, r - l + 1);
          r = l;
        }
      }
    }


    protected override Control CreateEditor()
    {
      return new StripParFilterEditor(this);
    }

  }
}
