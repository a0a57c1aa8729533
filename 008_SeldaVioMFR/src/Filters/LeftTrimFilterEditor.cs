namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Editor of LeftTrimFilter: the count of characters to remove from the left.
	/// </summary>
	public class LeftTrimFilterEditor : TrimLenFilterEditor
	{
		public LeftTrimFilterEditor(LeftTrimFilter f) : base(f, "Remove", "left", "trim")
		{
		}

		protected override int TrimLen
		{
			get { return ((LeftTrimFilter)mFilter).TrimLen; }
			set { ((LeftTrimFilter)mFilter).TrimLen = value; }
		}
	}
}
