namespace SeldaVio.MEX.Utils.Win32
{
	/// <summary>
	/// Offsets, from the first command id, of the shell's own commands in an item context menu.
	/// </summary>
	internal enum KnownIDs
	{
		RenameID = 0x12,
	}
}
