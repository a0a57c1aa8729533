namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of RightExtractFilter: the count of characters to keep from the right.
	/// </summary>
	public class RightExtractFilterEditor : TrimLenFilterEditor
	{
		public RightExtractFilterEditor(RightExtractFilter f) : base(f, "Remove all but", "right", "extract")
		{
		}

		protected override int TrimLen
		{
			get { return ((RightExtractFilter)mFilter).TrimLen; }
			set { ((RightExtractFilter)mFilter).TrimLen = value; }
		}
	}
}
