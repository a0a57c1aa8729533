/*
 * Tests that drive the whole rename engine through the session in Context.Current. They fill a
 * list from a temporary folder and preview it through a chain of filters. They then apply it with
 * confirm and progress handlers, sort it by preset fields, and work MainForm through its private
 * handlers by reflection. A preview may still run when a test ends, so NewContext waits for it
 * before starting a new session. Each test makes its own folder under the temp path and deletes it
 * at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SeldaVio.MFR;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Format;
using SeldaVio.MFR.Forms;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Presets;
using Xunit;

namespace MFR.Tests
{
	/// <summary>
	/// Tests that use Context.Current and ApplyContext.Current run one at a time, apart from all others.
	/// </summary>
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	[Collection("Engine")]
	public class EngineTests
	{
		private static string NewFolder(params string[] Names)
		{
			string dir = Path.Combine(Path.GetTempPath(), "mfr-" + Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			foreach (string n in Names)
				File.WriteAllText(Path.Combine(dir, n), "");
			return dir;
		}

		/// <summary>
		/// A new session; a preview of the one before may still run, and it shares ApplyContext.Current.
		/// </summary>
		internal static void NewContext()
		{
			// Waits at most a minute (the timeout is in milliseconds) for the old list's preview
			// before Init replaces the session.
			if (Context.Current != null)
				Context.Current.RenameItemList.WaitForCalc(60000);
			Context.Init();
		}

		private static RenameItemList NewSession(string Folder)
		{
			NewContext();
			// Adds the folder's files matching "*.*" to the new session's list.
			new Adder("*.*", Context.Current.RenameItemList).AddPath(Folder);
			return Context.Current.RenameItemList;
		}

		private static string NewName(IRenameItem ri)
		{
			// With Preview true the value is the name the last preview computed, not the name on
			// disk.
			return (string)ri.GetPropStatus("Basic", "FullName").GetValue(true);
		}

		/// <summary>
		/// Logs each call; a custom-apply one appends its ID to the extension itself.
		/// </summary>
		private class Rec : Filter
		{
			public static List<string> Log = new List<string>();
			private string mID;
			public string ThrowOn;

			public Rec(string ID, bool Custom)
			{
				mID = ID;
				// A null ApplyTarget makes the engine call Apply() instead of Apply(ref string).
				// The filter then reads and writes the extension itself, logging "!".
				if (Custom)
					ApplyTarget = null;
			}

			public override void BeforeGroupApply() { Log.Add(mID + "{"); }
			public override void AfterGroupApply() { Log.Add(mID + "}"); }
			public override void BeforeApply() { Log.Add(mID + "<"); }
			public override void AfterApply() { Log.Add(mID + ">"); }

			public override void Apply()
			{
				FilterApplyContext.SetPropertyValue("Basic", "Extension", FilterApplyContext.GetPropertyValue("Basic", "Extension") + mID);
				Log.Add(mID + "!");
			}

			public override void Apply(ref string CurrentName)
			{
				Log.Add(mID + ":" + CurrentName);
				// Throwing on one chosen name lets the test check that the error lands on that
				// item and that AfterApply still runs.
				if (CurrentName == ThrowOn)
					throw new Exception("no " + CurrentName);
				CurrentName += mID;
			}

			protected override Control CreateEditor() { return null; }
		}

		private static string ItemLog(string Name)
		{
			// The expected log of one item. A sees the bare name, and B, working on the extension,
			// logs only '!'. The disabled C is absent, and D sees A's output. The closing marks
			// come in reverse order.
			return string.Format("A< A:{0} B< B! D< D:{0}A D> B> A> ", Name);
		}

		[Fact]
		public void PreviewRunsFiltersInOrderAndApplyHonoursConfirm()
		{
			string dir = NewFolder("p.txt", "q.txt", "y.txt", "z.txt");
			RenameItemList list = NewSession(dir);
			Rec disabled = new Rec("C", false);
			disabled.Enabled = false;
			ReplacerFilter colon = new ReplacerFilter();
			colon.SearchString = "z";
			colon.ReplaceString = ":";
			// D throws on "yA", the name A makes from y. The replacer turns z into ':', which the
			// engine reports as an illegal character.
			foreach (Filter f in new Filter[] { new Rec("A", false), new Rec("B", true), disabled, new Rec("D", false) { ThrowOn = "yA" }, colon })
				Context.Current.AppliedFilters.Add(f);
			Rec.Log.Clear();

			// The preview is started and then waited for, so the log and the previewed names are
			// complete before they are read.
			list.StartCalcPreview(true);
			list.WaitForCalc(Timeout.Infinite);

			// Groups around the items; per item the filters in order, AfterApply in reverse, also
			// after a filter's error; the disabled filter not at all.
			Assert.Equal("A{ B{ D{ " + ItemLog("p") + ItemLog("q") + ItemLog("y") + ItemLog("z") + "A} B} D}",
				string.Join(" ", Rec.Log));
			Assert.Same(list, ApplyContext.Current.RenameInfo.RenameItemList);
			Assert.True(ApplyContext.Current.RenameInfo.IsPreview);
			// For p, A and D append to the name ("pAD"), while B appends to the extension
			// (".txtB").
			Assert.Equal("pAD.txtB", NewName(list.GetItem(0)));
			Assert.Equal("p.txt", list.GetItem(0).GetPropStatus("Basic", "FullName").GetValue(false));
			Assert.Equal("no yA", ((RenameItem)list.GetItem(2)).PreviewError.Desc);
			Assert.StartsWith("Target name contains illegal characters", ((RenameItem)list.GetItem(3)).PreviewError.Desc);
			// Two of the four items, y and z, carry preview errors; the other two, p and q, have
			// new names.
			Assert.Equal(2, list.GetErrorCount(true));
			Assert.Equal(2, list.GetChangedCount());

			// q is refused; the items with errors are skipped but reported.
			List<int> reported = new List<int>();
			// q (index 1) is refused and gets no ApplyProgress call. The progress handler returns
			// false for every item, yet it is still called for 0, 2 and 3, so returning false does
			// not stop the apply.
			list.ApplyConfirm += (s, i, ri, log) => ri.FullName != "q.txt";
			list.ApplyProgress += (s, i, ri, log) => { reported.Add(i); return false; };
			list.Apply();
			Assert.Equal(new int[] { 0, 2, 3 }, reported);
			// Only p was renamed, so the undo log holds a single entry.
			Assert.Single(list.UndoLog.LogData);
			string[] files = Array.ConvertAll(Directory.GetFiles(dir), Path.GetFileName);
			Array.Sort(files, StringComparer.Ordinal);
			Assert.Equal(new string[] { "pAD.txtB", "q.txt", "y.txt", "z.txt" }, files);
			// The item's path follows the file to its new name.
			Assert.Equal(Path.Combine(dir, "pAD.txtB"), list.GetItem(0).FullPath);
			Directory.Delete(dir, true);
		}

		[Fact]
		public void PresetKeepsWhitespaceSettingsAndSortsFirstFieldFirstKeepingOrderOfEquals()
		{
			string dir = NewFolder("b9.txt", "B10.txt", "a.txt", "c.doc");
			RenameItemList list = NewSession(dir);
			string file = Path.Combine(dir, "s.mfp");
			Preset p = new Preset(file);
			p.FilterList.Add(new CleanerFilter { InstanceName = "Cleaner" });
			p.SortFields = new SortField[] { new SortField("Basic", "Extension", false), new SortField("Basic", "Name", false) };
			p.Save();
			p = new Preset(file);
			p.Load();
			// The Cleaner's one-space ReplaceWith survives the save and load, not trimmed away.
			Assert.Equal(" ", p.FilterList.Cast<CleanerFilter>().First().ReplaceWith);

			// On a fresh home the preset folder is there before the preset dialogs open in it.
			string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			// XDG_CONFIG_HOME points at a folder not yet made; reading PresetPath must create it.
			// The old value is put back in finally so later tests use it.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
			try
			{
				Assert.True(Directory.Exists(Context.Current.PresetPath));
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			}

			list.Sort(p.SortFields);
			// Extension first puts c.doc ahead. Among the .txt names, "a" comes before "B10"
			// despite the capital, and "B10" before "b9" since '1' sorts before '9'.
			Assert.Equal("c.doc a.txt B10.txt b9.txt", Names(list));
			list.Sort(new SortField[] { new SortField("Basic", "FileNameLength", true) });
			// Length descending gives 7, 6, then c.doc and a.txt, both of 5. These two keep the
			// order the sort before gave them, so equal items stay in place.
			Assert.Equal("B10.txt b9.txt c.doc a.txt", Names(list));
			Directory.Delete(dir, true);
		}

		private static string Names(RenameItemList List)
		{
			List<string> names = new List<string>();
			foreach (RenameItem ri in List)
				names.Add(ri.FullName);
			return string.Join(" ", names);
		}

		private static object Call(MainForm Form, string Method, params object[] Args)
		{
			// Handlers are found by their names, so renaming one of them breaks these calls.
			return typeof(MainForm).GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, Args);
		}

		private static DragEventArgs Drop(IDataObject Data)
		{
			return new DragEventArgs(Data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
		}

		private class TestDropTextBox : DropTextBox
		{
			/// <summary>
			/// Exposes the protected OnDragDrop so a drop can be raised without a real drag.
			/// </summary>
			public void Drop(DragEventArgs e) { OnDragDrop(e); }
		}

		[Fact]
		public void MainWindowAddsDroppedFilesPreviewsDragsItemsOutAndApplies()
		{
			string dir = NewFolder("apple.txt", "banana.txt");
			NewContext();
			MainForm form = new MainForm();
			ListView lv = (ListView)typeof(MainForm).GetField("lvItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			// The list selects only with a window handle; making it does not load the form.
			Assert.NotEqual(IntPtr.Zero, lv.Handle);
			RenameItemList list = Context.Current.RenameItemList;

			// The drop handler gets a file-drop list of the two paths, as a file manager would
			// hand it over.
			Call(form, "lvItems_DragDrop", null, Drop(new DataObject(DataFormats.FileDrop,
				new string[] { Path.Combine(dir, "apple.txt"), Path.Combine(dir, "banana.txt") })));
			Preset p = new Preset(Path.Combine(dir, "p.mfp"));
			ReplacerFilter f = new ReplacerFilter();
			f.InstanceName = "Replacer";
			f.SearchString = "a";
			f.ReplaceString = "o";
			p.FilterList.Add(f);
			p.Save();
			form.LoadPreset(Path.Combine(dir, "p.mfp"));
			// Loading the preset starts a preview. It is waited for before FillItems copies the
			// new names into the list view's second column.
			list.WaitForCalc(Timeout.Infinite);
			Call(form, "FillItems");
			Assert.Equal("opple.txt", lv.Items[0].SubItems[1].Text);
			Assert.Equal("bonono.txt", lv.Items[1].SubItems[1].Text);

			// Items dragged out: the editors' boxes take them; dropped back on the list they are not added again.
			lv.Items[1].Selected = true;
			IDataObject data = (IDataObject)Call(form, "GetDragData");
			TextBox tb = new TextBox();
			// The trim helper takes the dragged item's name without its extension.
			TrimHelper.OnTrimHelperDragDrop(Drop(data), f, tb);
			Assert.Equal("banana", tb.Text);
			// A file dragged from a file manager carries only the file-drop format.
			DragEventArgs fileDrop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/x/y.txt" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
			TrimHelper.OnTrimHelperDragEnter(fileDrop);
			Assert.Equal(DragDropEffects.Copy, fileDrop.Effect);
			TrimHelper.OnTrimHelperDragDrop(fileDrop, f, tb);
			Assert.Equal("/x/y.txt", tb.Text);
			TestDropTextBox dtb = new TestDropTextBox();
			dtb.Drop(Drop(data));
			// DropTextBox takes the item's full file name, extension included.
			Assert.Equal("banana.txt", dtb.Text);
			Call(form, "lvItems_DragDrop", null, Drop(data));
			// Dropping the list's own items back adds nothing, so the count stays at two.
			Assert.Equal(2, list.Count);
			// An editor opened now finds the list.
			TrimHelper.OnTrimHelperInit(f, tb);
			Assert.Equal("apple", tb.Text);

			string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
			try
			{
				// The apply writes its log under the config folder set just above, and one log
				// file is expected there.
				Call(form, "miApply_Click", null, EventArgs.Empty);
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			}
			Assert.True(File.Exists(Path.Combine(dir, "opple.txt")));
			Assert.True(File.Exists(Path.Combine(dir, "bonono.txt")));
			Assert.Single(Directory.GetFiles(Path.Combine(dir, "config", "SeldaVio", "MFR", "Logs")));

			// Pointing at a parameter of the format editor's list shows its description in the status
			// bar; clicking it puts it into the format string, and the preview follows.
			list.WaitForCalc(Timeout.Infinite);
			FormatterFilter ff = new FormatterFilter();
			// The counter clicked below is put in at the caret, which is set to the start. The
			// previewed name thus becomes "1-opple.txt".
			ff.FormatString = "-<file-name>";
			Context.Current.AppliedFilters.Add(ff);
			Call(form, "FillApplied", -1);
			Call(form, "ShowEditor", ff);
			// The editor shows the filter's settings once its window is made.
			Assert.NotEqual(IntPtr.Zero, ff.GetEditor().Handle);
			FormatEditor fe = FiltersTests.FormatEditors(form).First();
			// The value is dropped. The property is read so that mMenuHt holds the menu items,
			// each mapped to its parameter.
			typeof(FormatEditor).GetProperty("Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fe);
			Hashtable menu = (Hashtable)typeof(FormatEditor).GetField("mMenuHt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fe);
			MenuItem counter = menu.Keys.Cast<MenuItem>().First(mi => menu[mi] is CounterFormattingParameter);
			// Selecting an item, not clicking it, is what puts the parameter's short description
			// into the first status panel.
			counter.PerformSelect();
			StatusBar sb = (StatusBar)typeof(MainForm).GetField("statusBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			Assert.Equal(((FormattingParameter)menu[counter]).FormattingParameterInfo.ShortDesc, sb.Panels[0].Text);
			fe.TextBox.Select(0, 0);
			counter.PerformClick();
			list.WaitForCalc(Timeout.Infinite);
			Call(form, "FillItems");
			Assert.Equal("1-opple.txt", lv.Items[0].SubItems[1].Text);
			// Once the preview is done, the first panel starts with the item count.
			Assert.StartsWith("2 items", sb.Panels[0].Text);
			form.Dispose();
			Directory.Delete(dir, true);
		}
	}
}
