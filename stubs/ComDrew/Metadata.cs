// Stand-in for com.drew.metadata's Metadata and com.drew.imaging.jpg's JpegMetadataReader (Drew
// Noakes' old metadata library is not part of this source). The file is read by the
// MetadataExtractor NuGet package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.drew.metadata;

namespace com.drew.metadata
{
	/// <summary>
	/// The directories found in one file; only those that have tags in it.
	/// </summary>
	public class Metadata
	{
		private readonly List<AbstractDirectory> mDirectories;

		internal Metadata(IEnumerable<MetadataExtractor.Directory> pDirectories)
		{
			List<AbstractDirectory> all = new List<AbstractDirectory>();
			foreach (Type type in AbstractDirectory.Types)
				all.Add((AbstractDirectory) Activator.CreateInstance(type));
			foreach (MetadataExtractor.Directory dir in pDirectories)
			{
				foreach (AbstractDirectory d in all)
				{
					if (d.Take(dir))
						break;
				}
			}
			mDirectories = all.FindAll(d => !d.IsEmpty);
		}

		public IEnumerator GetDirectoryIterator()
		{
			return mDirectories.GetEnumerator();
		}
	}
}

namespace com.drew.imaging.jpg
{
	public static class JpegMetadataReader
	{
		/// <summary>
		/// Throws when the file is no JPEG.
		/// </summary>
		public static Metadata ReadMetadata(FileInfo pFile)
		{
			return new Metadata(MetadataExtractor.Formats.Jpeg.JpegMetadataReader.ReadMetadata(pFile.FullName, null));
		}
	}
}
