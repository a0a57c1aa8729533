// Stand-in for the CF_HDROP block in global memory (DROPFILES followed by the paths) that
// Explorer's data object hands out, DragQueryFile reads and ReleaseStgMedium frees. The paths are
// held in managed memory under a handle that fits STGMEDIUM.hGlobal.
using System.Collections.Generic;

namespace ShellLib
{
	public static class DropList
	{
		private static readonly Dictionary<uint, string[]> s_lists = new Dictionary<uint, string[]>();
		private static uint s_lastHandle;

		public static uint Alloc(string[] files)
		{
			lock (s_lists)
			{
				s_lists[++s_lastHandle] = (string[])files.Clone();
				return s_lastHandle;
			}
		}

		internal static string[] Get(uint hDrop)
		{
			lock (s_lists)
			{
				string[] files;
				return s_lists.TryGetValue(hDrop, out files) ? files : new string[0];
			}
		}

		internal static void Free(uint hDrop)
		{
			lock (s_lists)
				s_lists.Remove(hDrop);
		}
	}
}
