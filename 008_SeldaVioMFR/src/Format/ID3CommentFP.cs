/*
 * A format provider that returns the Comment field of an MP3 file's ID3 tag by calling the base
 * getID3Field lookup.
 */
using Monotic.Multimedia;

namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Provides ID3 comment
	/// </summary>
	[FpInfoAttribute("Comment", @"MP3\ID3", "Use Comment info from ID3 tag of MP3 file", "id3-comment")]
	public class ID3CommentFP : ID3FieldFP
	{
		public override string Apply()
		{
			return getID3Field("Comment");
		}
	}
}
