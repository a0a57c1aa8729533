using System;

namespace SeldaVio.MFR.Filters
{
	// Segment is a pair of int's: start & end. i.e: "hello world", [6, 10] == "world"
	// Note that start & end must both be non-negative for standard operation
	public class Segment
	{
		public int Start;
		public int End;

		public Segment(int Start, int End)
		{
			this.Start = Start;
			this.End = End;
		}

		/// <summary>
		/// Reorders the fields in place, so Intersection changes both arguments.
		/// </summary>
		private void Fix()
		{
			// make Start & End in correct order
			int NewStart = Math.Min(this.Start, this.End);
			int NewEnd = Math.Max(this.Start, this.End);

			Start = NewStart;
			End = NewEnd;
		}

		/// <summary>
		/// Returns a new Segment object that is the intersection between Seg1 and Seg2
		/// </summary>
		public static Segment Intersection( Segment s1, Segment s2 )
		{
			if (s1 == null)
				throw new ArgumentNullException("s1");
			if (s2 == null)
				throw new ArgumentNullException("s2");

			s1.Fix();
			s2.Fix();

			// Takes max start & min end
			int Start = Math.Max(s1.Start, s2.Start);
			int End = Math.Min(s1.End, s2.End);

			// If the segment is invalid return null
			if (Start > End)
				return null;

			return new Segment(Start, End);
		}
	}
}
