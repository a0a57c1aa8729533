using System;

namespace SeldaVio.MEX.Utils.Win32
{
	#region Context Menu Structures, Interfaces and Enums

	#region Get Attributes Flags

	/// <summary>
	/// DROPEFFECT and SFGAO values share this enum and its bits. DROPEFFECT_COPY equals
	/// SFGAO_CANCOPY, and DROPEFFECT_SCROLL equals SFGAO_HASSUBFOLDER, so testing that bit cannot
	/// tell them apart. SFGAO_CAPABILITYMASK works out to 1|2|4|0x10|0x20|0x40|0x100 = 0x177.
	/// </summary>
	[Flags]
	internal enum GetAttributeOfFlags: uint
	{
		DROPEFFECT_NONE = 0,
		DROPEFFECT_COPY = 1,
		DROPEFFECT_MOVE = 2,
		DROPEFFECT_LINK = 4,
		DROPEFFECT_SCROLL = 0x80000000,

		// Indicates that the selected objects can be copied
		SFGAO_CANCOPY = DROPEFFECT_COPY,
		// Indicates that the selected objects can be moved
		SFGAO_CANMOVE = DROPEFFECT_MOVE,
		// Indicates that a link can be created for the selected objects(s). 
		SFGAO_CANLINK = DROPEFFECT_LINK,
		// Indicates that the selected objects can be renamed
		SFGAO_CANRENAME = 0x00000010,
		// Indicates that the selected objects can be deleted
		SFGAO_CANDELETE = 0x00000020,
		// Indicates that the selected objects have property sheets
		SFGAO_HASPROPSHEET = 0x00000040,

		///<summary>
		/// Item is a drop handler, which can be used as a drag-and-drop target.
		/// </summary>
		SFGAO_DROPTARGET = 0x00000100,

		/// <summary>
		/// Combines all capability flags
		/// </summary>
		SFGAO_CAPABILITYMASK = SFGAO_CANCOPY | SFGAO_CANMOVE 
			| SFGAO_CANLINK | SFGAO_CANRENAME 
			| SFGAO_CANDELETE | SFGAO_HASPROPSHEET 
			| SFGAO_DROPTARGET,

		SFGAO_LINK = 0x00010000,
		// Indicates that the objects are shared
		SFGAO_SHARE = 0x00020000,
		// Item is read-only.
		SFGAO_READONLY = 0x00040000,
		// Item is displayed ghosted
		SFGAO_GHOSTED = 0x00008000,

		// Hidden object.
		SFGAO_HIDDEN = 0x00080000,
		
		/// <summary>
		/// This is 0x10000 | 0x20000 | 0x40000 | 0x8000 | 0x80000 = 0xF8000.
		/// </summary>
		SFGAO_DISPLAYATTRMASK = SFGAO_LINK | SFGAO_SHARE 
			| SFGAO_READONLY | SFGAO_GHOSTED
			| SFGAO_HIDDEN,
		// For FileSytem objects. the object and its ancestors are in 
		// the NameSpace and can be enumerated by IEnumIDList
		SFGAO_FILESYSANCESTOR = 0x10000000,
		// objects contains or is a folder
		SFGAO_FOLDER = 0x20000000,
		// Object is part of the filesystem (folder/driver/file)
		SFGAO_FILESYSTEM = 0x40000000,
		// Object contains or hides at least one Namespace folder.
		SFGAO_HASSUBFOLDER = 0x80000000,

		// Combines all contents flags values
		SFGAO_CONTENTSMASK = 0x80000000,

		// Cached information about the objects should be validated
		SFGAO_VALIDATE = 0x01000000,

		SFGAO_REMOVABLE = 0x02000000,

		SFGAO_COMPRESSED = 0x04000000,

		SFGAO_BROWSABLE = 0x08000000,

		SFGAO_NONENUMERATED = 0x00100000,

		SFGAO_NEWCONTENT = 0x00200000,
	}
	#endregion // Get Attributes Flags

	#region GetCommandString

	/// <summary>
	/// The W forms are the A forms plus GCS_UNICODE (4): GCS_HELPTEXTW = 1 | 4 = 5. The unsuffixed
	/// names equal the A forms.
	/// </summary>
	internal enum GetCommandStringFlags: uint
	{
		GCS_VERB = 0,
		GCS_HELPTEXT = 0x00000001,
		GCS_VALIDATE = 0x00000002,

		GCS_VERBA = 0x00000000,          
		GCS_HELPTEXTA = 0x00000001,      
		GCS_VALIDATEA = 0x00000002,      
		GCS_VERBW = 0x00000004,          
		GCS_HELPTEXTW = 0x00000005,      
		GCS_VALIDATEW = 0x00000006,      
		GCS_UNICODE = 0x00000004,        
	}
	#endregion // GetCommandString

	#endregion // Context Menu Structures, Interfaces and Enums
}
