using System;
using System.IO;
using Microsoft.Win32;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Items;

namespace SeldaVio.MFR
{
	/// <summary>
	/// The program's session: shared by the GUI and the console program.
	/// </summary>
	public class Context
	{
		private static Context mCurrent = null;

		/// <summary>
		/// Where the user's settings are kept, under HKEY_CURRENT_USER.
		/// </summary>
		private const string SettingsKey = @"Software\SeldaVio\MFR";

		public static Context Current
		{
			get { return mCurrent; }
		}

		/// <summary>
		/// Creates the session. Called once at start, before any other member is used.
		/// </summary>
		public static void Init()
		{
			mCurrent = new Context();
		}

		/// <summary>
		/// The items of the session.
		/// </summary>
		public readonly RenameItemList RenameItemList = new RenameItemList();

		/// <summary>
		/// The filters that the preview runs, in order.
		/// </summary>
		public readonly FilterList AppliedFilters = new FilterList();

		public string Company
		{
			get { return "SeldaVio"; }
		}

		public string AppNameVer
		{
			get { return "Magic File Renamer " + typeof(Context).Assembly.GetName().Version.ToString(); }
		}

		/// <summary>
		/// The extension of preset files, without the dot.
		/// </summary>
		public string PresetFileExtension
		{
			get { return "mfp"; }
		}

		/// <summary>
		/// The user's data folder of the program, for presets and logs.
		/// </summary>
		internal string DataPath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SeldaVio", "MFR"); }
		}

		/// <summary>
		/// The folder of the presets, a user setting; by default Presets in the user's data folder,
		/// created when missing.
		/// </summary>
		public string PresetPath
		{
			get
			{
				string path = null;
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
					if (key != null)
						path = key.GetValue("PresetPath") as string;

				if (path == null || path.Length == 0)
					path = Directory.CreateDirectory(Path.Combine(DataPath, "Presets")).FullName;
				return path;
			}
			set
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
					key.SetValue("PresetPath", value);
			}
		}

		/// <summary>
		/// The path of a file that comes with the program, given relative to the program's folder.
		/// </summary>
		public string GetLocalFilePath(string RelativePath)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RelativePath.Replace('\\', Path.DirectorySeparatorChar));
		}
	}
}
