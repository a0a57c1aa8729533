/*
 * Sorts boxed CdInfo records in non-generic collections: by artist then album, by album then
 * artist, or by category alone. Each comparer casts both arguments, so the compared items must be
 * CdInfo values.
 */
namespace SeldaVio.MFR.Filters
{
	using System;

	public class CdInfoArtistComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			CdInfo cdX = (CdInfo)x;
			CdInfo cdY = (CdInfo)y;
			// When two artists are equal, the text after "*" lets the album decide the order.
			return String.Compare(cdX.Artist+"*"+cdX.Album, cdY.Artist+"*"+cdY.Album);
		}
	}

	public class CdInfoAlbumComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			CdInfo cdX = (CdInfo)x;
			CdInfo cdY = (CdInfo)y;
			return String.Compare(cdX.Album+"*"+cdX.Artist, cdY.Album+"*"+cdY.Artist);
		}
	}

	public class CdInfoCatComparer : System.Collections.IComparer
	{
		public int Compare(object x, object y)
		{
			CdInfo cdX = (CdInfo)x;
			CdInfo cdY = (CdInfo)y;
			// Only the category is compared, so records in the same category compare as equal.
			return String.Compare(cdX.Category, cdY.Category);
		}
	}

	public struct CdInfo
	{
		public string DiscId;
		public string Artist;
		public string Album;
		public string Category;
	}
}
