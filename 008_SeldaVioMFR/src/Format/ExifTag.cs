namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// This is class to store a metadata tag with the according template id. 
	/// </summary>
	public class ExifTag : System.IComparable
	{
		public readonly string Name;
		public readonly int ID;

		/// <summary>
		/// The display name doubles as the sort key, so tags order alphabetically by Name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
		public ExifTag(int ID, string Name)
		{
			this.ID = ID;
			this.Name = Name;
		}
		/// <summary>
		/// Compares display strings, so any object with a matching ToString sorts with the tags.
		/// </summary>
		public int CompareTo(object obj)
		{
			return System.String.Compare(this.ToString(), obj.ToString());
		}

	}
}
