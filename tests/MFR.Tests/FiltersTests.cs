/*
 * Runs names through the rename engine the way the main window joins filters, then checks every
 * catalogue editor. Each Run makes empty files in a fresh temporary folder, collects them with an
 * Adder, puts them into Context.Current's rename list, appends the filters in argument order and
 * reads each item's preview name or error once the calculation ends. Sharing Context.Current is
 * why the class is in the xUnit "Engine" collection, whose tests do not run in parallel with each
 * other. The editor test builds all its controls on one STA thread and asserts only after that
 * thread has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SeldaVio.MFR;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Format;
using SeldaVio.MFR.Items;
using Xunit;

namespace MFR.Tests
{
	/// <summary>
	/// The text filters on real files through the engine as the main window joins them, and every
	/// catalogue filter's and parameter's editor.
	/// </summary>
	[Collection("Engine")]
	public class FiltersTests
	{
		// The parameter list takes the assemblies loaded at its first use.
		static FiltersTests()
		{
			// Enumerating this assembly's types in the static constructor loads it before any test
			// in the class runs.
			typeof(LettersCaseFilter).Assembly.GetTypes();
		}

		private static string TempDir()
		{
			// A new random folder on each call keeps one Run's files apart from another's; the
			// folders are not deleted.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		}

		/// <summary>
		/// New names (or "error: " and the preview error) of files made with these names.
		/// </summary>
		private static string[] Run(string[] Names, params Filter[] Filters)
		{
			// Called before the Adder and before any read of Context.Current below.
			EngineTests.NewContext();
			string dir = TempDir();
			// Items are added in the order of Names, and list index i is later read as file i, so
			// Run(...)[1] is the second name given.
			Adder ad = new Adder("*.*", null);
			foreach (string n in Names)
			{
				File.WriteAllText(Path.Combine(dir, n), "");
				ad.AddPath(Path.Combine(dir, n));
			}
			RenameItemList list = Context.Current.RenameItemList;
			list.InsertListAt(ad.RenameItemList, 0);
			// Filters are applied in argument order, so a filter sees the name left by the one
			// before it.
			foreach (Filter f in Filters)
				Context.Current.AppliedFilters.Add(f);
			// Nothing is read until WaitForCalc returns or its 60000 ms run out.
			list.StartCalcPreview(true);
			list.WaitForCalc(60000);
			string[] result = new string[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				RenameItem ri = (RenameItem)list.GetItem(i);
				// A preview error takes precedence over the name; FullName includes the extension,
				// e.g. "a-a-A.txt" through a to b gives "b-b-b.txt".
				result[i] = ri.PreviewError != null ? "error: " + ri.PreviewError.Desc
					: (string)ri.GetPropStatus("Basic", "FullName").GetValue(true);
			}
			return result;
		}

		private static string Run1(string Name, params Filter[] Filters)
		{
			return Run(new string[] { Name }, Filters)[0];
		}

		[Fact]
		public void CaseFiltersChangeTheNameOnly()
		{
			Assert.Equal("HELLO WORLD.txt", Run1("hello world.txt", new LettersCaseFilter { Style = LettersCaseStyle.UpperCase }));
			Assert.Equal("Hello. World again.txt", Run1("hello. WORLD again.txt", new LettersCaseFilter { Style = LettersCaseStyle.SentenceCase }));
			Assert.Equal("hELLO World.txt", Run1("Hello wORLD.txt", new LettersCaseFilter { Style = LettersCaseStyle.ToggleCase }));
			// With FixedPlaces, case alternates by position starting upper: "abcd" gives "AbCd".
			Assert.Equal("AbCd.txt", Run1("abcd.txt", new LettersCaseFilter { Style = LettersCaseStyle.WeirdCase, FixedPlaces = true }));

			// A casing list that the editor rejected does not stay in force once another file is set.
			string dir = TempDir();
			File.WriteAllText(Path.Combine(dir, "bad.txt"), "a b");
			File.WriteAllText(Path.Combine(dir, "good.txt"), "MFR");
			CasingListFilter casing = new CasingListFilter();
			Assert.False(casing.LoadWords(Path.Combine(dir, "bad.txt")));
			casing.CasingListPath = Path.Combine(dir, "good.txt");
			Assert.Equal("MFR files.txt", Run1("mfr files.txt", casing));
		}

		[Fact]
		public void ReplacerAndReplaceListFilters()
		{
			// Matching ignores case unless MatchCase is set, so "A" is replaced here as well but
			// kept in the next case.
			Assert.Equal("b-b-b.txt", Run1("a-a-A.txt", new ReplacerFilter { SearchString = "a", ReplaceString = "b" }));
			Assert.Equal("b-b-A.txt", Run1("a-a-A.txt", new ReplacerFilter { SearchString = "a", ReplaceString = "b", MatchCase = true }));
			Assert.Equal("b-a-A.txt", Run1("a-a-A.txt", new ReplacerFilter { SearchString = "a", ReplaceString = "b", MatchCase = true, FirstOnly = true }));
			Assert.Equal("dog catalog.txt", Run1("cat catalog.txt", new ReplacerFilter { SearchString = "cat", ReplaceString = "dog", WholeWords = true }));
			// Groups are swapped by $2+$1: "a-b" becomes "b+a", and the third part "-A" is left as
			// it is.
			Assert.Equal("b+a-A.txt", Run1("a-b-A.txt", new ReplacerFilter { SearchString = @"(\w)-(\w)", ReplaceString = "$2+$1", IsRegEx = true }));
			// The second item, b.txt, gets counter value 2 inside the replacement.
			Assert.Equal("x2.txt", Run(new[] { "a.txt", "b.txt" }, new ReplacerFilter { SearchString = "b", ReplaceString = "x<counter:1,1,0,1,0>" })[1]);
			Assert.StartsWith("error: Invalid regular expression", Run1("a.txt", new ReplacerFilter { SearchString = "(", IsRegEx = true }));

			// Pairs of lines, comments and blank lines skipped, each pair working on the last one's result.
			string list = Path.Combine(TempDir(), "list.txt");
			File.WriteAllText(list, "\\\\ a to b, then b to c\na\nb\n\nb\nc\n");
			Assert.Equal("c-c-A.txt", Run1("a-a-A.txt", new ReplaceListFilter { ReplaceListPath = list, MatchCase = true }));
			// Three lines leave "c" without a partner, and the name comes back unchanged.
			File.WriteAllText(list, "a\nb\nc\n");
			Assert.Equal("a-a-A.txt", Run1("a-a-A.txt", new ReplaceListFilter { ReplaceListPath = list }));
			Assert.StartsWith("error: Failed to read replace list file", Run1("a.txt", new ReplaceListFilter { ReplaceListPath = list + ".missing" }));
		}

		[Fact]
		public void TrimAndExtractFilters()
		{
			// Trimming and extracting work on the name only: "abcdef" loses or keeps two or three
			// characters, and ".txt" stays.
			Assert.Equal("cdef.txt", Run1("abcdef.txt", new LeftTrimFilter { TrimLen = 2 }));
			Assert.Equal("abcd.txt", Run1("abcdef.txt", new RightTrimFilter { TrimLen = 2 }));
			Assert.Equal("ab.txt", Run1("abcdef.txt", new LeftExtractFilter { TrimLen = 2 }));
			Assert.Equal("def.txt", Run1("abcdef.txt", new RightExtractFilter { TrimLen = 3 }));
			// From 4 to 2 removes characters 2 to 4 ("bcd"), so the bounds can be given in either
			// order; negative bounds count from the end, and -1 with -2 removes "ef".
			Assert.Equal("aef.txt", Run1("abcdef.txt", new TrimBetweenFilter { TrimFrom = 4, TrimTo = 2 }));
			Assert.Equal("abcd.txt", Run1("abcdef.txt", new TrimBetweenFilter { TrimFrom = -1, TrimTo = -2 }));
			// A character above 0xFF is not the character of its low byte: U+012D is no '-'.
			Assert.Equal("a\u012db--c.txt", Run1("a\u012d\u012d\u012db--c.txt", new RemoveDuplicatesFilter { DupChar = '\u012d' }));
		}

		[Fact]
		public void SpaceFilters()
		{
			// "_" and "%20" both become spaces, then the trailing spaces before the extension are
			// trimmed.
			Assert.Equal("a b c.txt", Run1("a_b%20c  .txt", new SpaceCharFilter(), new RightTrimSpacesFilter()));
			// The chosen space character holds for the filters after it.
			Assert.Equal("a\u2013b\u2013c.txt", Run1("a b_c  .txt", new SpaceCharFilter { DefSpace = false, DefCustom = true, DefCustomChar = '\u2013' }, new RightTrimSpacesFilter()));
			Assert.Equal("x - y, z.txt", Run1("x-y,z.txt", new SpaceAroundFilter(), new SpaceAfterFilter()));
			// On a third token that two-word names lack, it has no Apply, so no AfterApply either.
			SpaceCharFilter third = new SpaceCharFilter();
			third.ApplyTarget.ApplyPart = SeldaVio.MFR.Props.ApplyPart.Token;
			third.ApplyTarget.TokenNum = 3;
			Assert.Equal(new[] { "Aa Bb.txt", "Cc Dd.txt", "Ee Ff.txt" }, Run(new[] { "aa bb.txt", "cc dd.txt", "ee ff.txt" }, new LettersCaseFilter(), third));
			// A custom space character of '\0' makes a preview error.
			Assert.StartsWith("error: Space character not defined", Run1("a.txt", new SpaceCharFilter { DefSpace = false, DefCustom = true, DefCustomChar = '\0' }));
		}

		[Fact]
		public void FormatFilters()
		{
			string[] names = { "one.txt", "two.txt", "three.txt" };
			// The default counter puts "1 - ", "2 - " and so on before each name in list order.
			Assert.Equal(new[] { "1 - one.txt", "2 - two.txt", "3 - three.txt" }, Run(names, new CounterFilter()));
			// The counter here gives 8, 10 and 12, padded to three digits.
			Assert.Equal(new[] { "008-one.txt", "010-two.txt", "012-three.txt" }, Run(names, new FormatterFilter { FormatString = "<counter:8,2,2,3,0>-<file-name>" }));
			Assert.StartsWith("error: ", Run1("a.txt", new FormatterFilter { FormatString = "<no-such-parameter>" }));
			// From the beginning, X becomes the second character; counted from the end with
			// Overwrite, it replaces the last character, so "one" gives "onX".
			Assert.Equal("oXne.txt", Run1("one.txt", new InserterFilter { InsertStr = "X", Pos = 2 }));
			Assert.Equal("onX.txt", Run1("one.txt", new InserterFilter { InsertStr = "X", Pos = 2, FromBeginning = false, Overwrite = true }));

			string list = Path.Combine(TempDir(), "names.txt");
			File.WriteAllText(list, "First\nSecond\n");
			// Line i of the list becomes the name of item i.
			Assert.Equal(new[] { "First.txt", "Second.txt" }, Run(new[] { "a.txt", "b.txt" }, new NameListFilter { FPString = "name-list-entry:" + list }));
			Assert.Contains("Cannot find Name-List file", Run1("a.txt", new NameListFilter { FPString = "name-list-entry:" + list + ".missing" }));

			// By default the first token moves one place; five places stop at the last position,
			// and token 4 of three is an error.
			Assert.Equal("b-a-c.txt", Run1("a-b-c.txt", new TokenMoverFilter()));
			Assert.Equal("b-c-a.txt", Run1("a-b-c.txt", new TokenMoverFilter { MovePlaces = 5 }));
			Assert.StartsWith("error: Token Number exceeds", Run1("a-b-c.txt", new TokenMoverFilter { TokenNum = 4 }));

			// Every number is padded to three digits here; the defaults pad only the first number,
			// to two digits.
			Assert.Equal("track 007 of 012.txt", Run1("track 7 of 12.txt", new FixLZFilter { TargetLen = 3, FirstOnly = false }));
			Assert.Equal("07 8 x9.txt", Run1("7 8 x9.txt", new FixLZFilter()));
		}

		/// <summary>
		/// Depth first through the whole control tree, so FormatEditors nested in panels are found
		/// too.
		/// </summary>
		internal static IEnumerable<FormatEditor> FormatEditors(Control c)
		{
			foreach (Control child in c.Controls)
			{
				if (child is FormatEditor)
					yield return (FormatEditor)child;
				foreach (FormatEditor fe in FormatEditors(child))
					yield return fe;
			}
		}

		[Fact]
		public void EveryEditorOpensAndEveryParameterReadsItsOwnFormatString()
		{
			List<string> failed = new List<string>();
			int filters = 0, editors = 0;
			string current = null;
			// All controls are made and pumped on this thread; failed, filters and editors are
			// read only after Join.
			Thread ui = new Thread(() =>
			{
				// Exceptions thrown in event handlers during DoEvents arrive here and not in the
				// catch blocks below; current names the type whose editor was open.
				Application.ThreadException += (s, e) => failed.Add(current + ": " + e.Exception.Message);
				Form form = new Form();
				form.Show();
				foreach (Assembly a in new[] { typeof(Filter).Assembly, typeof(LettersCaseFilter).Assembly })
					foreach (Type t in a.GetTypes())
					{
						// Only concrete Filter subclasses that carry a FilterInfo attribute count
						// as catalogue filters.
						if (t.IsAbstract || !t.IsSubclassOf(typeof(Filter)) || FilterInfoAttribute.GetFilterInfo(t) == null)
							continue;
						current = t.Name;
						filters++;
						try
						{
							// Each editor replaces the previous one on the single form, and
							// DoEvents lets it be created and laid out.
							Control editor = Filter.CreateFilterFromType(t).GetEditor();
							form.Controls.Clear();
							form.Controls.Add(editor);
							Application.DoEvents();
							// Typing recolours the pattern (user32 LockWindowUpdate, the native stand-in).
							foreach (FormatEditor fe in FormatEditors(editor))
								fe.TextBox.Text = "<counter>-x";
							Application.DoEvents();
						}
						catch (Exception ex)
						{
							failed.Add(t.Name + ": " + ex.Message);
						}
					}
				foreach (FormattingParameter fp in FpList.Instance.List)
				{
					current = fp.GetType().Name;
					try
					{
						// Parameters that cannot be edited are skipped and not counted.
						if (!fp.Editable)
							continue;
						editors++;
						FpEditor fpe = new FpEditor(fp);
						fpe.Show();
						Application.DoEvents();
						fpe.Close();
					}
					catch (Exception ex)
					{
						failed.Add(current + ": " + ex.Message);
					}
				}
				form.Close();
			});
			// A background thread does not keep the test process alive if it hangs past the Join
			// timeout.
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			Assert.True(ui.Join(120000));
			Assert.Empty(failed);
			// The lower bounds catch a run that found almost no types, which would otherwise pass
			// with an empty failure list.
			Assert.True(filters >= 30 && editors >= 10, filters + " filters, " + editors + " parameter editors");

			// A fresh instance of each parameter type must give back the same format string it was
			// given.
			foreach (FormattingParameter fp in FpList.Instance.List)
			{
				FormattingParameter copy = FormattingParameter.CreateFormattingParameterFromType(fp.GetType());
				copy.SetFormatString(fp.GetFormatString());
				Assert.Equal(fp.GetFormatString(), copy.GetFormatString());
			}
			// The size units are those that the size editor lists, Automatic to GB.
			Assert.Contains("Must be within the range 0-4", Assert.ThrowsAny<Exception>(() => new SizeFormattingParameter().SetFormatString("file-size:5,2")).Message);
			// Custom text kept while its replacement is off leaves that box unticked, so another edit keeps it off.
			SpaceCharFilter space = new SpaceCharFilter { ReplaceCustomStr = "x" };
			// Find searches the whole editor tree, and the first match is the box; unticking it
			// clears ReplaceCustom even though custom text is set.
			CheckBox cbRepSpace = (CheckBox)space.GetEditor().Controls.Find("cbRepSpace", true)[0];
			cbRepSpace.Checked = false;
			Assert.False(space.ReplaceCustom);
		}
	}
}
