// Stand-in for com.drew.metadata's AbstractDirectory (Drew Noakes' metadata library in its old
// com.drew namespaces is not part of this source). Each directory hands on to one or more
// directories of the MetadataExtractor NuGet package.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.drew.metadata
{
	public abstract class AbstractDirectory
	{
		/// <summary>
		/// Tag number to tag name, for each directory type.
		/// </summary>
		public static readonly Dictionary<Type, Dictionary<int, string>> tagNameMap = new Dictionary<Type, Dictionary<int, string>>();

		/// <summary>
		/// The MetadataExtractor directory types behind each directory type, in the order they are asked.
		/// </summary>
		private static readonly Dictionary<Type, Type[]> mSources = new Dictionary<Type, Type[]>();

		private readonly List<MetadataExtractor.Directory> mDirectories = new List<MetadataExtractor.Directory>();

		static AbstractDirectory()
		{
			register(typeof(ExifDirectory), typeof(MetadataExtractor.Formats.Exif.ExifIfd0Directory),
				typeof(MetadataExtractor.Formats.Exif.ExifSubIfdDirectory));
			register(typeof(ExifInteropDirectory), typeof(MetadataExtractor.Formats.Exif.ExifInteropDirectory));
			register(typeof(GpsDirectory), typeof(MetadataExtractor.Formats.Exif.GpsDirectory));
			register(typeof(IptcDirectory), typeof(MetadataExtractor.Formats.Iptc.IptcDirectory));
			register(typeof(JpegDirectory), typeof(MetadataExtractor.Formats.Jpeg.JpegDirectory));
		}

		/// <summary>
		/// The names are the ones MetadataExtractor gives the tags of its directories.
		/// </summary>
		private static void register(Type pType, params Type[] pSources)
		{
			mSources.Add(pType, pSources);
			Dictionary<int, string> names = new Dictionary<int, string>();
			foreach (Type source in pSources)
			{
				MetadataExtractor.Directory dir = (MetadataExtractor.Directory) Activator.CreateInstance(source);
				for (int tag = 0; tag <= 0xFFFF; tag++)
				{
					if (!names.ContainsKey(tag) && dir.HasTagName(tag))
						names.Add(tag, dir.GetTagName(tag));
				}
			}
			tagNameMap.Add(pType, names);
		}

		/// <summary>
		/// The directory types that stand for the MetadataExtractor directories read from a file.
		/// </summary>
		internal static IEnumerable<Type> Types
		{
			get { return mSources.Keys; }
		}

		/// <summary>
		/// Takes the directory if it is one of this type's sources.
		/// </summary>
		internal bool Take(MetadataExtractor.Directory pDirectory)
		{
			if (!mSources[GetType()].Contains(pDirectory.GetType()))
				return false;
			mDirectories.Add(pDirectory);
			return true;
		}

		internal bool IsEmpty
		{
			get { return mDirectories.Count == 0; }
		}

		public abstract string GetName();

		/// <summary>
		/// The tag's value as text, or null when the file does not have the tag.
		/// </summary>
		public string GetDescription(int pTagType)
		{
			// The source types are asked in their registered order (IFD0 before SubIFD).
			foreach (Type source in mSources[GetType()])
			{
				foreach (MetadataExtractor.Directory dir in mDirectories.Where(d => d.GetType() == source))
				{
					if (dir.ContainsTag(pTagType))
						return describe(dir, pTagType);
				}
			}
			return null;
		}

		protected virtual string describe(MetadataExtractor.Directory pDirectory, int pTagType)
		{
			return pDirectory.GetDescription(pTagType);
		}
	}
}
