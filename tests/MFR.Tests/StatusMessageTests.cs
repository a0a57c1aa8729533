/*
 * Tests hint lookup in StatusMessage: a temporary hints file is loaded through the static
 * InitStatusMessage, then a hint set on a control appears in the StatusBar panel when the mouse
 * enters it. The first test covers keys, a lone hash, chained keys, values containing '=', plain
 * text, empty and missing hints; the second covers load errors.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ExtendedInterface;
using Xunit;

namespace MFR.Tests
{
	public class StatusMessageTests
	{
		/// <summary>
		/// Writes the text to a new temporary file and returns its path.
		/// </summary>
		private static string WriteHints(string text)
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// Shows the panel text after a simulated mouse enter, so each assertion checks what the
		/// user would see.
		/// </summary>
		private static string Hint(StatusMessage sm, Control c, string message)
		{
			sm.SetStatusMessage(c, message);
			sm.OnControlMouseEnter(c);
			return sm.StatusBar.Text;
		}

		[Fact]
		public void HintsResolveKeysLoneHashAndChains()
		{
			// The comment and blank lines are skipped, smChain refers on to smKey, and smEq keeps
			// "a=b" after its first '='.
			StatusMessage.InitStatusMessage(WriteHints("; comment\n\nsmKey=Saves the list\nsmBtn=From name\nsmChain=#smKey\nsmEq=a=b\n"));
			StatusMessage sm = new StatusMessage();
			sm.StatusBar = new StatusBarPanel();
			Button btn = new Button();
			btn.Name = "smBtn";

			Assert.Equal("Saves the list", Hint(sm, btn, "#smKey"));
			Assert.Equal("From name", Hint(sm, btn, "#"));
			Assert.Equal("Saves the list", Hint(sm, btn, "#smChain"));
			Assert.Equal("a=b", Hint(sm, btn, "#smEq"));
			Assert.Equal("plain text", Hint(sm, btn, "plain text"));
			Assert.Equal(string.Empty, Hint(sm, btn, string.Empty));
			// An unknown key leaves the panel text null rather than empty.
			Assert.Null(Hint(sm, btn, "#smMissing"));

			// A control without a registered message clears the panel to empty.
			sm.OnControlMouseEnter(new Button());
			Assert.Equal(string.Empty, sm.StatusBar.Text);
		}

		[Fact]
		public void InvalidAndDuplicateLinesThrowWithLineNumber()
		{
			Exception ex = Assert.Throws<Exception>(() => StatusMessage.InitStatusMessage(WriteHints("smOk=1\n=no name\n")));
			Assert.Contains("line 1: Invalid line", ex.Message);
			// A key with no text after '=' is rejected.
			Assert.Throws<Exception>(() => StatusMessage.InitStatusMessage(WriteHints("smNoText=\n")));
			ex = Assert.Throws<Exception>(() => StatusMessage.InitStatusMessage(WriteHints("smDup=1\nsmDup=2\n")));
			Assert.Contains("Hint key already exist: 'smDup'", ex.Message);
		}
	}
}
