using System;
using System.Windows.Forms;
using SeldaVio.MEX.Utils.Text;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer
{
	/// <summary>
	/// Receives all of its input and output through a single PopulatorData.
	/// </summary>
	delegate void EnumChildrenHandler(PopulatorData pd);

	#region SpecialFolder

	/// <summary>
	/// Allows to get one of the standard windows folders
	/// </summary>
	public enum SpecialFolder: uint
	{
		/// <summary>
		/// A virtual folder that represents the Windows desktop, the root of the namespace
		/// </summary>
		Desktop  = 0,
		/// <summary>
		/// A virtual folder that represents Internet Explorer
		/// </summary>
		Internet = 1,
		/// <summary>
		/// A folder which represents the file system directory that contains user application 
		/// shortcuts
		/// </summary>
		Programs = 2,
		/// <summary>
		/// A Windows XP folder that represents the file system directory that contains application 
		/// shortcuts for the configuration and management tools
		/// </summary>
		ControlPanel = 3,
		/// <summary>
		/// A Windows XP folder that represents the file system directory that serves as a common 
		/// repository for printers and fax printers
		/// </summary>
		PrintersAndFaxes = 4,
		/// <summary>
		/// A folder which represents the file system directory used to physically store a user's 
		/// common repository of documents
		/// </summary>
		MyDocumentsDirectory = 5,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository 
		/// for the user's favorite items
		/// </summary>
		Favorites = 6,
		/// <summary>
		/// A folder which represents the file system directory that corresponds to the user's 
		/// Startup program group
		/// </summary>
		Startup = 7,
		/// <summary>
		/// A folder which represents the file system directory that contains shortcut objects for 
		/// the user's recently used documents. 
		/// </summary>
		RecentDocuments = 8,
		/// <summary>
		/// A folder which represents the file system directory that contains the programs and folders 
		/// that appear on the Send To menu
		/// </summary>
		SendTo = 9,
		/// <summary>
		/// A virtual folder that represents the Recycle Bin
		/// </summary>
		RecycleBin = 10,
		/// <summary>
		/// A folder which represents the file system directory that contains Start menu items
		/// </summary>
		StartMenu = 11,
		/// <summary>
		/// A folder which represents the file system directory used to physically store a user's 
		/// common repository of documents
		/// </summary><remarks>Same as <see cref="MyDocumentsDirectory"/> but contains 
		/// <see cref="ShellFolder"/> info</remarks>
		MyDocuments = 12,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository 
		/// for music files
		/// </summary>
		MyMusic = 13,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository 
		/// for video files
		/// </summary>
		MyVideo = 14,
		/// <summary>
		/// A folder which represents the file system directory used to physically store file objects 
		/// on the desktop 
		/// </summary>
		DesktopDirectory = 16,
		/// <summary>
		/// A virtual folder that represents My Computer
		/// </summary>
		MyComputer = 17,
		/// <summary>
		/// A virtual folder that represents Network Neighborhood, the root of the network namespace 
		/// hierarchy
		/// </summary>
		NetworkNeighborhood = 18,
		/// <summary>
		/// A folder which represents the file system directory that contains the link objects 
		/// that appear in My Network Places
		/// </summary>
		MyNetworkPlaces = 19,
		/// <summary>
		/// A virtual folder that contains fonts
		/// </summary>
		Fonts = 20,
		/// <summary>
		/// A folder which represents the file system directory that contains the templates
		/// </summary>
		Templates = 21,
		/// <summary>
		/// A folder which represents the file system directory that contains the items that appear 
		/// in the Start menu for all users
		/// </summary>
		CommonStartMenu = 22,
		/// <summary>
		/// A folder which represents the file system directory that contains the directories for 
		/// the common program groups that appear in the Start menu for all users
		/// </summary>
		CommonPrograms = 23,
		/// <summary>
		/// A folder which represents the file system directory that corresponds to the Startup program 
		/// group for all users
		/// </summary>
		CommonStartup = 24,
		/// <summary>
		/// A folder which represents the file system directory that contains files and folders that 
		/// appear on the desktop for all users
		/// </summary>
		CommonDesktopDirectory = 25,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// application-specific data
		/// </summary>
		ApplicationData = 26,
		/// <summary>
		/// A folder which represents the file system directory that contains the link objects 
		/// that appear in the Printers folder
		/// </summary>
		PrintHood = 27,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// application-specific data that is unique for the current machine
		/// </summary>
		LocalApplicationData = 28,
		/// <summary>
		/// A file system directory that corresponds to the user's nonlocalized Startup program group
		/// </summary>
		AltStartup = 29,
		/// <summary>
		/// A file system directory that corresponds to the nonlocalized Startup program group 
		/// for all users
		/// </summary>
		CommonAltStartup = 30,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// favorites common to all users
		/// </summary>
		CommonFavorites = 31,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// Internet cache files
		/// </summary>
		TemporaryInternetFiles = 32,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// Internet cookies
		/// </summary>
		Cookies = 33,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// Internet history items
		/// </summary>
		History = 34,
		/// <summary>
		/// A folder which represents the file system directory that contains application data 
		/// for all users
		/// </summary>
		CommonApplicationData = 35,
		/// <summary>
		/// A folder which represents the Windows directory on the boot drive 
		/// </summary>
		Windows = 36,
		/// <summary>
		/// A folder which represents the Windows system directory
		/// </summary>
		System = 37,
		/// <summary>
		/// A folder which represents the Program Files folder
		/// </summary>
		ProgramFiles = 38,
		/// <summary>
		/// A folder which represents the file system directory that serves as a common repository for 
		/// image files
		/// </summary>
		MyPictures =39,
		/// <summary>
		/// A folder which represents the user's profile folder
		/// </summary>
		Profile = 40,
		/// <summary>
		/// A folder which represents the Windows system directory for 32-bit applications
		/// </summary>
		SystemX86 = 41,
		/// <summary>
		/// A folder which represents the Program Files folder for 32-bit applications
		/// </summary>
		ProgramFilesX86 = 42,
		/// <summary>
		/// A folder which represents the file system directory that contains the common files shared 
		/// by all applications
		/// </summary>
		CommonProgramFiles = 43,
		/// <summary>
		/// A folder which represents the Program Files\Common folder for 32-bit applications
		/// </summary>
		CommonProgramFilesX86 = 44,
		/// <summary>
		/// A folder which represents the file system directory that contains the templates that are 
		/// available to all users
		/// </summary>
		CommonTemplates = 45,
		/// <summary>
		/// A folder which represents the file system directory that contains documents common to all users
		/// </summary>
		CommonDocuments = 46,
		/// <summary>
		/// A folder which represents the file system directory that contains administrative tools for 
		/// all users of the computer
		/// </summary>
		CommonAdminisrativeTools = 47,
		/// <summary>
		/// A folder which represents the file system directory that is used to store administrative tools 
		/// for an individual user
		/// </summary>
		AdminisrativeTools = 48,
		/// <summary>
		/// A virtual folder that represents the network and dial-up connections folder
		/// </summary>
		Connections = 49,
		/// <summary>
		/// A folder which represents the file system directory that serves as a repository for music 
		/// files common to all users
		/// </summary>
		CommonMusic = 53,
		/// <summary>
		/// A folder which represents the file system directory that serves as a repository for image 
		/// files common to all users
		/// </summary>
		CommonPictures = 54,
		/// <summary>
		/// A folder which represents the file system directory that serves as a repository for video 
		/// files common to all users
		/// </summary>
		CommonVideo = 55,
		/// <summary>
		/// A folder which represents the file system directory that contains resource data
		/// </summary>
		Resources = 56,
		/// <summary>
		/// A folder which represents the file system directory that contains localized resource data
		/// </summary>
		LocalizedResources = 57,
		/// <summary>
		/// A folder which represents the link folder that contais links for common tasks
		/// </summary>
		OEMLinks = 58,
		/// <summary>
		/// A folder which is used to store temporary file-staging area when writing files to CD
		/// </summary>
		CDBurnData = 59,
		/// <summary>
		/// Computers Near Me folder which represents a view into the user's physical network 
		/// neighborhood
		/// </summary>
		ComputersNearMe = 61,
	}
	#endregion

	#region SortOrder

	/// <summary>
	/// Specifies whether sorting is ascending or descending
	/// </summary>
	public enum SortOrder
	{
		/// <summary>
		/// Sorting is ascending
		/// </summary>
		Ascending, 
		/// <summary>
		/// Sorting is descending
		/// </summary>
		Decending,
	}
	#endregion

	#region internal enums

	/// <summary>
	/// NotStarted is the default value, so a newly created field of this type reads as not started.
	/// </summary>
	enum PopulatorThreadStatus
	{
		NotStarted, 
		Running, 
		Done, 
		Failed
	}


	#endregion // internal enums

	#region Internal Flags

	/// <summary>
	/// These bits are the shell's SHCONTF folder, non-folder and include-hidden flags, and they
	/// combine: Folders | NonFolders = 0x60 lists both kinds.
	/// </summary>
	[Flags]
	internal enum ShellItemFilter: uint
	{
		Folders = 0x00000020,
		NonFolders = 0x00000040,
		/// <summary>
		/// When this bit is clear, SHCONTF enumeration leaves hidden items out.
		/// </summary>
		Hidden = 0x00000080,
	}
	#endregion // Internal Flags
}
