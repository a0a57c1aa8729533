/*
 * Formatting parameter that fetches one metadata value from a JPEG's properties, chosen by a
 * directory name and a numeric tag ID. It saves these two settings to a short format string and
 * reads them back, and ExifFPEditor edits them.
 */
using System.Drawing;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;


namespace SeldaVio.MFR.Format
{
  [FormattingParameterInfo( "Metadata Field", @"Image\EXIF", @"A custom field from EXIF tag in Jpeg file", "exif" )]
  public class ExifFP : FormattingParameter
  {
    #region Data members
    public string DirectoryName = "ExifDirectory";
    public int TagID = 36867;
    #endregion
    //---------------------------------------------------------------------
    public ExifFP()
    {
    }
    //---------------------------------------------------------------------
    protected override System.Windows.Forms.Control CreateEditor()
    {
      return new ExifFPEditor( this );
    }
    //---------------------------------------------------------------------
    public override string GetFormatString()
    {
      // The directory name is escaped because it is free text. The tag ID is written as a plain
      // number after the comma.
      return string.Format( "{0}:{1},{2}", FormattingParameterInfo.Initial, FilterUtils.EscapeFormattingParameterLiteral( DirectoryName ), TagID );
    }
    //---------------------------------------------------------------------
    public override void SetFormatString( string Text )
    {
      FormatStringReader sr = new FormatStringReader( Text );
      sr.ReadInitial( FormattingParameterInfo.Initial );

      // Fields are read in the same order GetFormatString writes them, and the tag ID must parse
      // as a positive number.
      DirectoryName = sr.ReadString( "directory-name" );
      TagID = sr.ReadPositiveNumber( "tag-id" );
    }
    //---------------------------------------------------------------------
    public override string Apply()
    {
      // The property key is the directory name, an asterisk and the tag ID, so the defaults give
      // "ExifDirectory*36867". A missing value returns null rather than an empty string.
      object value = FilterApplyContext.GetPropertyValue( "Jpeg", DirectoryName + '*' + TagID );
      return value == null ? null : value.ToString();
    }

    //---------------------------------------------------------------------
  }
}
