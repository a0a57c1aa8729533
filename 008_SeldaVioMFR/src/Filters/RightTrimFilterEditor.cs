namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of RightTrimFilter: the count of characters to remove from the right.
	/// </summary>
	public class RightTrimFilterEditor : TrimLenFilterEditor
	{
		public RightTrimFilterEditor(RightTrimFilter f) : base(f, "Remove", "right", "trim")
		{
		}

		protected override int TrimLen
		{
			get { return ((RightTrimFilter)mFilter).TrimLen; }
			set { ((RightTrimFilter)mFilter).TrimLen = value; }
		}
	}
}
