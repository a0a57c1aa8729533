namespace SeldaVio.MEX.Utils.Win32
{
	/// <summary>
	/// The SW values ShowWindow and CMINVOKECOMMANDINFO.nShow take.
	/// </summary>
	internal enum ShowWindowStyles
	{
		SW_SHOWNORMAL = 1,
	}
}
