/*
 * Creates files in a fresh temporary folder for each test instance: plain text, bare MPEG frames
 * tagged through TagLib, and small bitmaps with optional EXIF. Run resets the shared context, adds
 * the items and filters, and waits for the preview. Value and Format read the previewed
 * properties, and Apply writes renames, dates, attributes and tags, which the tests then read back
 * with TagLib or System.IO. Tests that reach FreeDB or GeoNames point those static service
 * addresses at a local server and restore them in finally, because every test in the Engine
 * collection shares them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BenjaminSchroeter.GeoNames;
using SeldaVio.MFR;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Filters.Filters.Audio.AudioTagRemoverFilter;
using SeldaVio.MFR.Filters.Filters.Audio.AudioTagSetterFilter;
using SeldaVio.MFR.Filters.Filters.Audio.FreeDbFilter;
using SeldaVio.MFR.Filters.Filters.Audio.ID3V2SetterFilter;
using SeldaVio.MFR.Items;
using Xunit;

namespace MFR.Tests
{
	/// <summary>
	/// Property groups, formatting parameters and writing filters on files made here, through the
	/// engine (Context, RenameItemList preview and Apply); FreeDB and GeoNames ask the stand-in
	/// server in stubs/FreedbGeoServer.
	/// </summary>
	[Collection("Engine")]
	public class MediaTests
	{
		// The parameter and group lists take the assemblies loaded at their first use.
		static MediaTests()
		{
			// Touching every type makes sure the filters assembly is loaded before the first list
			// is built.
			typeof(FormatterFilter).Assembly.GetTypes();
		}

		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own random folder.
		/// </summary>
		private readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		private static RenameItemList Run(string[] Paths, params Filter[] Filters)
		{
			// Resets the shared context first, so items and filters from an earlier test never
			// carry over into this run.
			EngineTests.NewContext();
			RenameItemList list = Context.Current.RenameItemList;
			foreach (string p in Paths)
				((IList)list).Add(new RenameItem(p));
			foreach (Filter f in Filters)
				Context.Current.AppliedFilters.Add(f);
			// Starts the preview and waits up to 60 seconds; until Apply is called, the changed
			// values exist only in the preview.
			list.StartCalcPreview(true);
			list.WaitForCalc(60000);
			return list;
		}

		private static object Value(RenameItemList List, int Index, string Group, string Prop)
		{
			// GetValue(true) reads the value after the filters, while GetValue(false) reads the
			// original; for "a 12.txt" with "-x" appended, these are "a 12-x.txt" and "a 12.txt".
			return List.GetItem(Index).GetPropStatus(Group, Prop).GetValue(true);
		}

		private static FormatterFilter Formatter(string Format, string Group = "Basic", string Prop = "Name")
		{
			FormatterFilter f = new FormatterFilter();
			f.FormatString = Format;
			// ApplyTarget selects the property that the format string is written into; by default
			// this is the Basic name.
			f.ApplyTarget.PropertyGroupID = Group;
			f.ApplyTarget.PropertyID = Prop;
			return f;
		}

		/// <summary>
		/// The values of '|'-separated parameters for one file, or the preview error.
		/// </summary>
		private static string[] Format(string Path, string Format)
		{
			RenameItemList list = Run(new[] { Path }, Formatter(Format));
			RenameItem ri = (RenameItem)list.GetItem(0);
			// A preview error comes back as one string starting with "error: ". Otherwise the
			// result is split on '|', so a format with n parameters gives n strings unless a value
			// itself holds '|'.
			if (ri.PreviewError != null && ri.PreviewError.Exception != null)
				return new[] { "error: " + ri.PreviewError.Exception };
			return ((string)Value(list, 0, "Basic", "Name")).Split('|');
		}

		private string File(string Name, string Text = "text")
		{
			// Overwrites any existing file of that name in the test folder.
			string p = Path.Combine(mDir, Name);
			System.IO.File.WriteAllText(p, Text);
			return p;
		}

		/// <summary>
		/// 20 MPEG-1 layer III frames (128 kbit/s, 44.1 kHz) with ID3v1 and/or ID3v2 tags.
		/// </summary>
		private string Mp3(string Name, bool V1, bool V2)
		{
			string p = Path.Combine(mDir, Name);
			// Twenty 417-byte slots, each starting with the same three header bytes and zero after
			// them.
			byte[] frames = new byte[417 * 20];
			for (int i = 0; i < frames.Length; i += 417)
			{
				frames[i] = 0xFF;
				frames[i + 1] = 0xFB;
				frames[i + 2] = 0x90;
			}
			System.IO.File.WriteAllBytes(p, frames);
			// With no tags requested, the raw frames are returned untouched.
			if (!V1 && !V2)
				return p;
			using (TagLib.File f = TagLib.File.Create(p))
			{
				// TagLib adds both tags to an MPEG file it reads.
				f.RemoveTags(TagLib.TagTypes.AllTags);
				if (V2)
				{
					TagLib.Tag t = f.GetTag(TagLib.TagTypes.Id3v2, true);
					t.Title = "Song";
					t.Performers = new[] { "Band" };
					t.Album = "Album";
					t.Year = 2001;
					t.Track = 3;
					t.TrackCount = 9;
					t.Genres = new[] { "Rock" };
					t.Comment = "Nice";
					t.Composers = new[] { "Writer" };
				}
				if (V1)
				{
					TagLib.Tag t = f.GetTag(TagLib.TagTypes.Id3v1, true);
					t.Title = "Song1";
					t.Performers = new[] { "Band1" };
					t.Year = 1999;
					t.Track = 4;
				}
				f.Save();
			}
			return p;
		}

		private string Image(string Name, bool Exif)
		{
			string p = Path.Combine(mDir, Name);
			using (Bitmap bmp = new Bitmap(8, 6))
				bmp.Save(p, Name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
			if (Exif)
			{
				using (TagLib.File f = TagLib.File.Create(p))
				{
					// Creating the TIFF IFD tag gives the combined ImageTag a place to store the
					// EXIF fields set below; the coordinates are also used by the nearby-place
					// test.
					f.GetTag(TagLib.TagTypes.TiffIFD, true);
					TagLib.Image.CombinedImageTag t = ((TagLib.Image.File)f).ImageTag;
					t.Make = "Cam";
					t.Model = "X1";
					t.Software = "Soft";
					t.DateTime = new DateTime(2020, 5, 6, 7, 8, 9);
					t.Latitude = 48.75;
					t.Longitude = 2.25;
					f.Save();
				}
			}
			return p;
		}

		[Fact]
		public void FileGroupsReadAndWriteNamesDatesAndContents()
		{
			// The name "a 12.txt" yields the numeric part 12 and the length 8 that are asserted
			// below.
			string a = File("a 12.txt", "hello");
			string b = File("b.txt");
			// A file read as UTF-16 by its byte order mark is written back in UTF-16.
			System.IO.File.WriteAllText(b, "hello", System.Text.Encoding.Unicode);
			string sub = Directory.CreateDirectory(Path.Combine(mDir, "sub")).FullName;

			// The folder sits between the two files, so index 1 is the folder. The first formatter
			// appends "-x" to each name and the second replaces each file's contents.
			RenameItemList list = Run(new[] { a, sub, b },
				Formatter("<file-name>-x", "Basic", "Name"), Formatter("new text", "Contents", "Contents"));
			Assert.Equal(new object[] { "a 12.txt", "txt", mDir, "File", 12L, 8 },
				new[] { "FullName", "Extension", "Folder", "ItemType", "FileNameNumeric", "FileNameLength" }.Select(k => list.GetItem(0).GetPropStatus("Basic", k).GetValue(false)));
			Assert.Equal("a 12-x.txt", Value(list, 0, "Basic", "FullName"));
			// Size 5 is the byte count of "hello"; FileCount is 2 while mDir holds two files and
			// the subfolder.
			Assert.Equal(5L, Value(list, 0, "Extended", "Size"));
			Assert.Equal(2, Value(list, 0, "Extended", "FileCount"));
			Assert.Equal("Folder", Value(list, 1, "Basic", "ItemType"));
			Assert.Equal(0L, Value(list, 1, "Extended", "Size"));
			// A folder has no contents to read.
			Assert.NotNull(((RenameItem)list.GetItem(1)).PreviewError);

			list.Apply();
			Assert.Equal("new text", System.IO.File.ReadAllText(Path.Combine(mDir, "a 12-x.txt")));
			// The first three bytes are the UTF-16 little-endian byte order mark followed by the
			// low byte of 'n'.
			Assert.Equal(new byte[] { 0xFF, 0xFE, (byte)'n' }, System.IO.File.ReadAllBytes(Path.Combine(mDir, "b-x.txt")).Take(3));
		}

		[Fact]
		public void FoldersAreRenamedAndMovedByMover()
		{
			string sub = Directory.CreateDirectory(Path.Combine(mDir, "sub")).FullName;
			string f = File("c.txt");
			// The mover places the file under RootFolder plus ParentFolder, so c.txt ends up in
			// mDir/moved.
			MoverFilter mover = new MoverFilter();
			mover.RootFolder = mDir;
			mover.ParentFolder = "moved";
			RenameItemList list = Run(new[] { f }, mover);
			list.Apply();
			Assert.True(System.IO.File.Exists(Path.Combine(mDir, "moved", "c.txt")));

			// This run renames the folder itself; the undo log must then hold exactly one entry,
			// with no error.
			list = Run(new[] { sub }, Formatter("renamed"));
			list.Apply();
			Assert.Null(list.UndoLog.LogData.Cast<LogDataEntry>().Single().Error);
			Assert.True(Directory.Exists(Path.Combine(mDir, "renamed")));
		}

		/// <summary>
		/// Sets the attributes of the Extended group by mask, as the group takes them.
		/// </summary>
		private class AttrsFilter : Filter
		{
			/// <summary>
			/// Mask is written unchanged into the Extended Attrs property; ApplyTarget is null
			/// because Apply sets the property directly, and the name overload does nothing.
			/// </summary>
			public string Mask;
			public AttrsFilter() { ApplyTarget = null; }
			public override void Apply() { FilterApplyContext.SetPropertyValue("Extended", "Attrs", Mask); }
			public override void Apply(ref string CurrentName) { }
			protected override Control CreateEditor() { return null; }
		}

		[Fact]
		public void DateTimeAndAttributeSettersWriteTheFile()
		{
			string f = File("d.txt");
			System.IO.File.SetLastWriteTime(f, new DateTime(2011, 1, 2, 3, 4, 5));
			DateSetterFilter date = new DateSetterFilter();
			date.Date = new DateTime(2015, 6, 7);
			TimeSetterFilter time = new TimeSetterFilter();
			time.Time = new DateTime(2000, 1, 1, 22, 33, 44);
			RenameItemList list = Run(new[] { f }, date, time);
			// The date filter supplies the day and the time filter the clock time, so 2011-01-02
			// 03:04:05 becomes 2015-06-07 22:33:44; the year 2000 in the time value is not used.
			Assert.Equal(new DateTime(2015, 6, 7, 22, 33, 44), Value(list, 0, "Extended", "LastWriteDate"));
			list.Apply();
			Assert.Equal(new DateTime(2015, 6, 7, 22, 33, 44), System.IO.File.GetLastWriteTime(f));

			// Clearing every attribute is a change too.
			System.IO.File.SetAttributes(f, FileAttributes.ReadOnly);
			list = Run(new[] { f }, new AttrsFilter { Mask = "0000" });
			// With ReadOnly set, the mask "0000" counts as exactly one changed item.
			Assert.Equal(1, list.GetChangedCount());
			list.Apply();
			Assert.Equal((FileAttributes)0, System.IO.File.GetAttributes(f) & FileAttributes.ReadOnly);
		}

		[Fact]
		public void GeneralAndFileParametersGiveTheirValues()
		{
			string sub = Directory.CreateDirectory(Path.Combine(mDir, "Disc 1")).FullName;
			string f = Path.Combine(sub, "ab-cd.txt");
			System.IO.File.WriteAllText(f, new string('x', 2048));
			System.IO.File.SetCreationTime(f, new DateTime(2012, 3, 4));
			System.IO.File.SetLastWriteTime(f, new DateTime(2013, 4, 5));
			string names = File("names.txt", "first\nsecond\n");

			// For example, 2048 bytes give "2KB", token 2 of "ab-cd" split at '-' is "cd", and the
			// first item takes the first line of names.txt.
			Assert.Equal(new[] { "ab-cd", "txt", "ab-cd.txt", "2013-04-05", "Disc 1", "2KB", "1", "1", "1", "q", "b-", "cd", "first" },
				Format(f, "<file-name>|<file-extension>|<full-name>|<file-date:yyyy-MM-dd,1>|<parent-folder:1>|<file-size:0,0>|<file-count>"
				          + "|<item-count>|<counter>|<random-char:q,q>|<substr:2,3,<file-name>>|<token:2,-,0,0,<file-name>>|<name-list-entry:" + names + ">"));
			// The disk label: a text, no error (kernel32 through stubs/native under Mono).
			Assert.DoesNotContain("error", Format(f, "<label>")[0]);
			string[] drive = Format(f, "<drive-letter>");
			// Slashes and colons are trimmed from both sides, so the comparison holds whichever
			// root form the platform uses.
			Assert.Equal(Path.GetPathRoot(f).TrimEnd('/', '\\', ':'), drive[0].TrimEnd('/', '\\', ':'));

			Clipboard.SetText("clip");
			Assert.Equal(new[] { "clip" }, Format(f, "<clipboard>"));
		}

		[Fact]
		public void AudioGroupsReadTheTags()
		{
			// One file with both tags, one with ID3v1 only, and one with no tag.
			string both = Mp3("both.mp3", true, true), v1 = Mp3("v1.mp3", true, false), none = Mp3("none.mp3", false, false);

			RenameItemList list = Run(new[] { both, v1, none });
			// The combined ID3 group takes the ID3v2 title when there is one ("Song"), falls back
			// to ID3v1 ("Song1"), and gives an empty string when neither exists.
			Assert.Equal(new object[] { true, "Song", "Band", "3", "9", "Song1", "Band1", "4", "Song", "Song1", "" },
				new object[] { Value(list, 0, "ID3v2", "Exist"), Value(list, 0, "ID3v2", "Title"), Value(list, 0, "ID3v2", "Artist"),
				               Value(list, 0, "ID3v2", "Track"), Value(list, 0, "ID3v2", "TrackCount"), Value(list, 0, "ID3v1", "Title"),
				               Value(list, 0, "ID3v1", "Artist"), Value(list, 0, "ID3v1", "Track"),
				               Value(list, 0, "ID3", "Title"), Value(list, 1, "ID3", "Title"), Value(list, 2, "ID3", "Title") });
			Assert.Equal(false, Value(list, 2, "ID3v2", "Exist"));
			Assert.Equal("Song", Value(list, 0, "MediaTag", "Title"));
			Assert.Equal("Band", Value(list, 0, "MediaTag", "Performers"));
			Assert.Contains("Id3v2", (string)Value(list, 0, "MediaTag", "TagTypes"));
			Assert.Equal("", Value(list, 2, "MediaTag", "Title"));
			// Bitrate and frequency come from the frame headers written by Mp3; they are compared
			// as strings so the value type does not matter.
			Assert.Equal("128", Convert.ToString(Value(list, 0, "MPEG", "Bitrate")));
			Assert.Equal("44100", Convert.ToString(Value(list, 0, "MPEG", "Frequency")));
			Assert.Equal("128", Convert.ToString(Value(list, 0, "MediaProperties", "AudioBitrate")));
			Assert.Equal("taglib/mp3", Value(list, 0, "MediaProperties", "MimeType"));
		}

		[Fact]
		public void AudioParametersGiveTheTagFields()
		{
			string f = Mp3("p.mp3", true, true);
			// <id3v2:TALB> reads one frame by its four-letter id and gives the same album as
			// <id3-album>.
			Assert.Equal(new[] { "Band", "3", "Song", "Album", "2001", "Rock", "Nice", "Album", "Song", "Band", "Writer", "9", "2", "128" },
				Format(f, "<id3-artist>|<id3-track>|<id3-title>|<id3-album>|<id3-year>|<id3-genre>|<id3-comment>|<id3v2:TALB>"
				          + "|<mediatag-Title>|<mediatag-Performers>|<mediatag-Composers>|<mediatag-TrackCount>|<mediaproperties-AudioChannels>"
				          + "|<mediaproperties-AudioBitrate>"));
		}

		[Fact]
		public void AudioTagFiltersWriteTheFile()
		{
			string a = Mp3("a.mp3", false, false), b = Mp3("b.mp3", false, false);
			AudioTagSetterFilter setter = new AudioTagSetterFilter();
			// Only fields whose state is Enabled are written. The title is a format, so b.mp3 gets
			// the title "b", and as the second item it gets track 8 from a start of 7.
			setter.ArtistState = setter.TitleState = setter.AlbumState = setter.TrackNumState = FieldState.Enabled;
			setter.Artist = "Art";
			setter.Title = "<file-name>";
			setter.Album = "Alb";
			setter.TrackNum = 7;
			ID3V2SetterFilter v2 = new ID3V2SetterFilter();
			// Frame TPE2 is read back through TagLib as the first album artist.
			v2.FrameID = "TPE2";
			v2.FormatString = "Orchestra";
			Run(new[] { a, b }, setter, v2).Apply();
			using (TagLib.File f = TagLib.File.Create(b))
				Assert.Equal(new object[] { "Art", "b", "Alb", 8u, "Orchestra" },
					new object[] { f.Tag.FirstPerformer, f.Tag.Title, f.Tag.Album, f.Tag.Track, f.Tag.FirstAlbumArtist });

			// A field set to the value it holds changes nothing, the tag's version neither.
			ID3V2SetterFilter same = new ID3V2SetterFilter();
			same.FrameID = "TIT2";
			same.FormatString = "Song";
			// c.mp3 already has the ID3v2 title "Song", so writing the same title to TIT2 counts
			// as no change.
			Assert.Equal(0, Run(new[] { Mp3("c.mp3", false, true) }, same).GetChangedCount());

			// After the remover runs, no tag type is left on disk.
			Run(new[] { a }, new AudioTagRemoverFilter()).Apply();
			using (TagLib.File f = TagLib.File.Create(a))
				Assert.Equal(TagLib.TagTypes.None, f.TagTypesOnDisk);
		}

		[Fact]
		public void Id3v2TrackFieldsAreSetOnAFileWithoutTag()
		{
			string f = Mp3("t.mp3", false, false);
			// Both values go into an ID3v2 tag, which is created because the file had none.
			Run(new[] { f }, Formatter("5", "ID3v2", "Track"), Formatter("12", "ID3v2", "TrackCount")).Apply();
			using (TagLib.File t = TagLib.File.Create(f))
				Assert.Equal(new uint[] { 5, 12 }, new[] { t.Tag.Track, t.Tag.TrackCount });
		}

		[Fact]
		public void ImageGroupsAndParametersReadExifAndSize()
		{
			string jpg = Image("p.jpg", true), png = Image("p.png", false);
			RenameItemList list = Run(new[] { jpg, png });
			// The Jpeg key and the ImageTag both read back the Make written by Image.
			Assert.Equal("Cam", Value(list, 0, "Jpeg", "ExifDirectory*271"));
			Assert.Equal("Cam", Value(list, 0, "ImageTag", "Make"));
			Assert.Equal("6", Convert.ToString(Value(list, 1, "Image", "Height")));
			Assert.Equal("taglib/png", Value(list, 1, "MediaProperties", "MimeType"));

			// Date choice 3 takes the EXIF date 2020-05-06 and gives "06-05-2020"; on a JPEG
			// without EXIF the same parameter gives an empty string.
			Assert.Equal(new[] { "JPEG", "8", "6", "Cam", "X1", "Soft", "06-05-2020", "Cam", "X1", "48.75", "2.25", "8" },
				Format(jpg, "<image-format>|<image-width>|<image-height>|<exif:ExifDirectory,271>|<imagetag-Model>|<imagetag-Software>"
				            + "|<file-date:dd-MM-yyyy,3>|<imagetag-Make>|<exif:ExifDirectory,272>|<imagetag-Latitude>|<imagetag-Longitude>|<mediaproperties-PhotoWidth>"));
			Assert.Equal(new[] { "PNG", "8" }, Format(png, "<image-format>|<image-width>"));
		}

		[Fact]
		public void ErrorsOfMissingFilesFoldersAndFilesWithoutData()
		{
			string missing = Path.Combine(mDir, "gone.mp3"), txt = File("x.mp3", "not mpeg"), png = Image("n.png", false), jpg = Image("n.jpg", false);
			// Item 0 is a missing file, item 1 the folder itself, item 2 text with an .mp3
			// extension, and item 3 a JPEG without EXIF.
			RenameItemList list = Run(new[] { missing, mDir, txt, jpg });
			// For a missing file, the value read back is the FileNotFoundException itself; no
			// exception is thrown.
			Assert.IsType<FileNotFoundException>(Value(list, 0, "ID3v2", "Title"));
			Assert.IsType<FileNotFoundException>(Value(list, 0, "MediaTag", "Title"));
			Assert.True(list.GetItem(1).GetPropStatus("ID3v1", "Title").IsError);
			Assert.True(list.GetItem(1).GetPropStatus("Jpeg", "ExifDirectory*271").IsError);
			Assert.True(list.GetItem(2).GetPropStatus("MediaTag", "Title").IsError);
			// A JPEG without EXIF gives null rather than an error, and its nearby place reads "No
			// Location".
			Assert.Null(Value(list, 3, "Jpeg", "ExifDirectory*271"));
			Assert.Equal("No Location", Value(list, 3, "JpegGeo", "Nearby3"));

			Assert.StartsWith("error", Format(missing, "<id3-title>")[0]);
			Assert.Equal(new[] { "" }, Format(jpg, "<file-date:dd,3>"));
		}

		[Fact]
		public void NearbyPlaceComesFromTheGeoNamesStandIn()
		{
			FreedbGeoServer.Server server = new FreedbGeoServer.Server(0, null);
			// The address is static and shared, so it is pointed at the local server and restored
			// in finally even when an assert fails.
			string old = GeoNamesService.FindNearbyAddress;
			try
			{
				GeoNamesService.FindNearbyAddress = "http://" + server.Address + "/findNearby";
				// The latitude 48.75 and longitude 2.25 written by Image are the coordinates the
				// lookup is made for.
				string jpg = Image("g.jpg", true);
				Assert.Equal(new[] { "Paris", "Ile-de-France", "France" },
					Format(jpg, "<image-nearby-place>|<image-nearby-region>|<image-nearby-country>"));
			}
			finally
			{
				GeoNamesService.FindNearbyAddress = old;
				server.Stop();
			}
		}

		[Fact]
		public void SetFromFreeDbFindsAnAlbumAndWritesNamesAndTags()
		{
			FreedbGeoServer.Server server = new FreedbGeoServer.Server(0, null);
			string oldSearch = FreeDbSearcher.SearchAddress, oldSite = Freedb.FreedbHelper.SiteAddress;
			try
			{
				// The search and the site address both point at the local server, which answers
				// both searching and reading an album.
				FreeDbSearcher.SearchAddress = Freedb.FreedbHelper.SiteAddress = server.Address;
				FreeDbFilter filter = new FreeDbFilter();
				Exception error = null;
				// The full-text search for "song" finds two albums before any UI is involved.
				Assert.Equal(2, new FreeDbSearcher().SearchFullText(new[] { "song" }).Length);
				// The editor searches and shows AlbumSelectForm; the second album is chosen.
				Thread ui = new Thread(() =>
				{
					try
					{
						// The editor is hosted in a shown form on this STA thread so its controls
						// and the album dialog can run.
						Form host = new Form();
						Control editor = filter.GetEditor();
						host.Controls.Add(editor);
						host.Show();
						editor.Controls.Find("rbSearchFreeText", true).OfType<RadioButton>().Single().Checked = true;
						editor.Controls.Find("tbSearch", true).Single().Text = "song";
						// The timer ticks on this thread's message loop while the search runs.
						// Once AlbumSelectForm is open, it selects the second album and sets
						// DialogResult, which closes the form and lets PerformClick return.
						System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
						timer.Tick += delegate
						{
							AlbumSelectForm asf = Application.OpenForms.OfType<AlbumSelectForm>().FirstOrDefault();
							if (asf == null)
								return;
							timer.Stop();
							ListView lv = asf.Controls.OfType<ListView>().Single();
							Assert.Equal(2, lv.Items.Count);
							lv.Items[1].Selected = true;
							asf.DialogResult = DialogResult.OK;
						};
						timer.Start();
						editor.Controls.Find("btnSearch", true).OfType<Button>().Single().PerformClick();
						timer.Stop();
						host.Close();
					}
					catch (Exception ex)
					{
						error = ex;
					}
				});
				ui.IsBackground = true;
				ui.SetApartmentState(ApartmentState.STA);
				ui.Start();
				Assert.True(ui.Join(20000));
				Assert.Null(error);
				// Choosing the second album sets the filter's CD entry to "Quiet Songs".
				Assert.Equal("Quiet Songs", filter.CDEntry.Title);

				string a = Mp3("01.mp3", false, true), b = Mp3("02.mp3", false, false);
				// The second item takes the album's second track, so its new name and tags carry
				// track 2 of 2.
				RenameItemList list = Run(new[] { a, b }, filter, Formatter("<freedb-artist> - <freedb-title> (<freedb-album>, <freedb-year>, <freedb-genre>)"));
				list.Apply();
				string moved = Path.Combine(mDir, "Other Band - Still (Quiet Songs, 2003, Folk).mp3");
				Assert.True(System.IO.File.Exists(moved));
				using (TagLib.File t = TagLib.File.Create(moved))
					Assert.Equal(new object[] { "Still", "Other Band", "Quiet Songs", 2u, 2u, "Folk", 2003u },
						new object[] { t.Tag.Title, t.Tag.FirstPerformer, t.Tag.Album, t.Tag.Track, t.Tag.TrackCount, t.Tag.FirstGenre, t.Tag.Year });
			}
			finally
			{
				// The static addresses are restored and the server stopped whether or not the test
				// passed.
				FreeDbSearcher.SearchAddress = oldSearch;
				Freedb.FreedbHelper.SiteAddress = oldSite;
				server.Stop();
			}
		}
	}
}
