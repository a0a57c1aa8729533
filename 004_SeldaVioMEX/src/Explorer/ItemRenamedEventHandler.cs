/*
 * Declares the handler signature for rename notifications, taking the sender and an
 * ItemRenamedEventArgs.
 */
using System.Windows.Forms;
using SeldaVio.MEX.Utils.Text;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Explorer
{
	#region Delegates

	public delegate void ItemRenamedEventHandler(object Sender, ItemRenamedEventArgs e);

	#endregion // Delegates
}
