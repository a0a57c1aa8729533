using System;
using System.IO;

namespace KFile
{
	/// <summary>
	/// The key file and the folder that holds it.
	/// </summary>
	public class KFile
	{
		private const string FileName = "mfr.key";

		private static string StorageDir
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SeldaVio", "MFR"); }
		}

		/// <summary>
		/// Creates the folder that holds the key file.
		/// </summary>
		public static void InitStorageDir()
		{
			Directory.CreateDirectory(StorageDir);
		}

		/// <summary>
		/// Removes the key file.
		/// </summary>
		public static void Delete()
		{
			string path = Path.Combine(StorageDir, FileName);
			if (File.Exists(path))
				File.Delete(path);
		}
	}
}
