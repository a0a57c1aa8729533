/*
 * Strips every character listed in CharsToClean from a name, or swaps each one for ReplaceWith
 * when IsReplaceWith is set; CleanerFilterEditor edits these three public fields.
 */
namespace SeldaVio.MFR.Filters
{
  using System;
  using SeldaVio.MFR;
  using System.Windows.Forms;
  using System.Globalization;

  [FilterInfo("Cleaner", "Replace", "Clean unwanted characters from names", "cleanerfilter.html", 20.0)]
  public class CleanerFilter : Filter
  {
    public string CharsToClean = "!\"#$%&'()*+,/:;<=>?@[]\\^`{}|~";
    public bool IsReplaceWith = false;
    public string ReplaceWith = " ";

    public override void Apply(ref string CurrentName)
    {
      string replacement = IsReplaceWith ? ReplaceWith : String.Empty;
      
      string l = CharsToClean;

      // Each listed character is replaced throughout the whole name, in list order, so with the
      // defaults "a:b?c" becomes "abc"; an empty list leaves the name unchanged.
      for(int c = 0; c < l.Length; c ++)
      {
        char ch = l[c];

        CurrentName = CurrentName.Replace(ch.ToString(CultureInfo.InvariantCulture), replacement);
      }
    }

    protected override Control CreateEditor()
    {
      return new CleanerFilterEditor(this);
    }
  }
}
