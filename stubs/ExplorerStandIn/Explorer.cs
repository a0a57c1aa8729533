// Stand-in for Windows Explorer's part in a context-menu shell extension (Explorer is not on these
// machines). Like Explorer it creates the extension's COM class in-process by its CLSID, hands
// IShellExtInit.Initialize a data object holding the selection as CF_HDROP, collects the entries of
// IContextMenu.QueryContextMenu, shows them, and calls InvokeCommand for the one picked.
//   mono ExplorerStandIn.exe [/invoke] path...     (/invoke picks the first entry without a menu)
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ShellLib;

namespace ExplorerStandIn
{
	/// <summary>
	/// The data object Explorer passes to Initialize: the selected paths as CF_HDROP in an HGLOBAL.
	/// </summary>
	public class SelectionDataObject : ShellLib.IDataObject
	{
		private const int DV_E_FORMATETC = unchecked((int)0x80040064);
		private readonly string[] m_files;

		public SelectionDataObject(string[] files)
		{
			m_files = files;
		}

		public int GetData(ref FORMATETC format, ref STGMEDIUM medium)
		{
			if (format.cfFormat != CLIPFORMAT.CF_HDROP || (format.tymed & TYMED.TYMED_HGLOBAL) == 0)
				return DV_E_FORMATETC;
			medium.tymed = TYMED.TYMED_HGLOBAL;
			medium.hGlobal = DropList.Alloc(m_files);
			return 0;
		}
	}

	public static class Explorer
	{
		/// <summary>
		/// The CLSID that registration writes under ContextMenuHandlers\MFR6.
		/// </summary>
		public static readonly Guid HandlerClsid = new Guid("81FB47E2-5390-4ada-9BFA-E4A7EC886568");
		public const int FirstCommand = 1;

		/// <summary>
		/// CoCreateInstance of an in-process managed server: the class with the CLSID in the
		/// assembly that registration names as its code base; Explorer holds it by its IUnknown.
		/// </summary>
		public static object CreateHandler(string assemblyPath)
		{
			Type type = Assembly.LoadFrom(assemblyPath).GetExportedTypes().First(t => t.IsClass && t.GUID == HandlerClsid);
			IntPtr unknown = Marshal.GetIUnknownForObject(Activator.CreateInstance(type));
			try { return Marshal.GetObjectForIUnknown(unknown); }
			finally { Marshal.Release(unknown); }
		}

		/// <summary>
		/// Hands the selection to the handler; null stands for no data object. Returns its HRESULT.
		/// </summary>
		public static uint Initialize(object handler, string[] files)
		{
			IntPtr dataObject = files == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(new SelectionDataObject(files));
			try { return ((IShellExtInit)handler).Initialize(IntPtr.Zero, dataObject, 0); }
			finally { if (dataObject != IntPtr.Zero) Marshal.Release(dataObject); }
		}

		public static HMenu QueryContextMenu(object handler)
		{
			HMenu menu = new HMenu();
			((IContextMenu)handler).QueryContextMenu(menu, 0, FirstCommand, 0x7FFF, CMF.CMF_NORMAL);
			return menu;
		}

		public static int InvokeCommand(object handler, HMenuItem item)
		{
			INVOKECOMMANDINFO ici = new INVOKECOMMANDINFO();
			ici.cbSize = Marshal.SizeOf(typeof(INVOKECOMMANDINFO));
			ici.verb = (int)item.Id - FirstCommand;
			ici.nShow = 1;
			IntPtr pici = Marshal.AllocHGlobal(ici.cbSize);
			try
			{
				Marshal.StructureToPtr(ici, pici, false);
				return ((IContextMenu)handler).InvokeCommand(pici);
			}
			finally
			{
				Marshal.DestroyStructure(pici, typeof(INVOKECOMMANDINFO));
				Marshal.FreeHGlobal(pici);
			}
		}

		[STAThread]
		private static int Main(string[] args)
		{
			bool invoke = args.Length > 0 && args[0].ToUpper() == "/INVOKE";
			string[] files = args.Skip(invoke ? 1 : 0).Select(Path.GetFullPath).ToArray();
			if (files.Length == 0)
			{
				Console.WriteLine("Usage: ExplorerStandIn.exe [/invoke] path...");
				return 2;
			}
			object handler = CreateHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MFRContextMenuHandler.exe"));
			uint hr = Initialize(handler, files);
			if (hr != 0)
			{
				Console.WriteLine("Initialize failed: 0x" + hr.ToString("X8"));
				return 1;
			}
			HMenu menu = QueryContextMenu(handler);
			foreach (HMenuItem item in menu.Items)
				Console.WriteLine(item.Text);
			if (menu.Items.Count == 0)
				return 1;
			if (invoke)
				return InvokeCommand(handler, menu.Items[0]);

			// The selection in a window, and the menu over it as a right click opens it.
			Form form = new Form();
			form.Text = "Explorer stand-in";
			form.ClientSize = new Size(480, 320);
			ListBox list = new ListBox();
			list.Dock = DockStyle.Fill;
			list.Items.AddRange(files);
			form.Controls.Add(list);
			ContextMenuStrip strip = new ContextMenuStrip();
			foreach (HMenuItem item in menu.Items)
			{
				HMenuItem picked = item;
				Image image = item.UncheckedBitmap == IntPtr.Zero ? null : Image.FromHbitmap(item.UncheckedBitmap);
				strip.Items.Add(item.Text, image, (s, e) => { InvokeCommand(handler, picked); form.Close(); });
			}
			list.ContextMenuStrip = strip;
			form.Shown += (s, e) => strip.Show(list, new Point(40, 40));
			Application.Run(form);
			return 0;
		}
	}
}
