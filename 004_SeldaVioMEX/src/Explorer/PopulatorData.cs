/*
 * Holds, as public fields, the state passed to an EnumChildrenHandler, with slots for the
 * collected Items and a LastError.
 */
using System.Windows.Forms;
using SeldaVio.MEX.Utils.Win32;
using System.Collections;

namespace SeldaVio.MEX.Explorer
{
	internal class PopulatorData
	{
		public FileExplorer FileExplorer;
		public ShellIFolder ParentFolder;
		public ExplorerFilter ExplorerFilter;
		public string DateFormatString;
		public Columns Columns;
		public View View;
		public System.Exception LastError;
		public ArrayList Items;
	}
}
