/*
 * Unit tests of two parts of the rename engine. ApplyTarget splits a property value into name,
 * prefix and suffix by whole value, character range or separated token, and joins it back.
 * FormatStringParser turns a format string into its list of literals and parameters, or reports
 * where it fails. ApplyTarget reads its item from ApplyContext.Current, state shared across the
 * program. Its tests therefore join the Engine collection, which runs without parallelism.
 */
using System;
using System.IO;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Format;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Props;
using Xunit;

namespace MFR.Tests
{
	[Collection("Engine")]
	public class ApplyTargetTests
	{
		// One property value, read and written by ApplyTarget through ApplyContext.
		private class Item : IRenameItem, IPropStatus
		{
			public object Value;
			public IPropStatus GetPropStatus(string PropertyGroupID, string PropertyID) { return this; }
			public object GetValue(bool Preview) { return Value; }
			public void SetValue(object Value) { this.Value = Value; }
			public bool IsError { get { return false; } }
			public Exception Error { get { return null; } }
			public string FullName { get { return null; } }
			public string Folder { get { return null; } }
			public string FullPath { get; set; }
			public bool IsFolder { get { return false; } }
			public bool Exists { get { return true; } }
			public FileSystemInfo FileSystemInfo { get { return null; } }
			public FileInfo FileInfo { get { return null; } }
			public DirectoryInfo DirectoryInfo { get { return null; } }
			public void ReReadFileSystemInfo() { }
		}

		/// <summary>
		/// Each call puts a fresh item with the given value into the shared context, so the target
		/// reads exactly that value. The result comes back as name, prefix, suffix.
		/// </summary>
		private static string[] Parts(ApplyTarget target, object value)
		{
			ApplyContext.Current.RenameItem = new Item { Value = value };
			string name, prefix, suffix;
			target.GetValue(out name, out prefix, out suffix);
			return new string[] { name, prefix, suffix };
		}

		[Fact]
		public void SplitsWholeSubstringAndToken()
		{
			ApplyTarget target = new ApplyTarget();
			Assert.Equal(new string[] { "hello world", "", "" }, Parts(target, "hello world"));

			target.ApplyPart = ApplyPart.Substring;
			// Ranges count from 1 and include both ends. Characters 1 to 5 of "hello world" are
			// "hello", leaving " world" as the suffix.
			target.StartRange = 1;
			target.EndRange = 5;
			Assert.Equal(new string[] { "hello", "", " world" }, Parts(target, "hello world"));
			// Negative ends count from the back. -5 to -1 are the last five characters, "world",
			// with "hello " as the prefix.
			target.StartRange = -5;
			target.EndRange = -1;
			Assert.Equal(new string[] { "world", "hello ", "" }, Parts(target, "hello world"));
			// A range wholly past the end gives a null name with empty prefix and suffix.
			target.StartRange = 20;
			target.EndRange = 30;
			Assert.Equal(new string[] { null, "", "" }, Parts(target, "hello world"));

			target.ApplyPart = ApplyPart.Token;
			target.TokenSepString = "-";
			// Tokens count from 1. Token 2 of "a-bb-c" is "bb", and each separator stays with the
			// prefix or the suffix around it.
			target.TokenNum = 2;
			Assert.Equal(new string[] { "bb", "a-", "-c" }, Parts(target, "a-bb-c"));
			// "a-bb-c" has three tokens, so token 4 gives a null name.
			target.TokenNum = 4;
			Assert.Equal(new string[] { null, "", "" }, Parts(target, "a-bb-c"));
		}

		[Fact]
		public void SetValueRebuildsTheValueAroundThePart()
		{
			ApplyTarget target = new ApplyTarget();
			target.ApplyPart = ApplyPart.Token;
			target.TokenNum = 2;
			Item item = new Item { Value = "a-bb-c" };
			ApplyContext.Current.RenameItem = item;
			string name, prefix, suffix;
			target.GetValue(out name, out prefix, out suffix);
			// The changed part is joined back with the prefix and suffix that GetValue gave. Only
			// the token changes in the stored value.
			target.SetValue(name.ToUpper(), prefix, suffix);
			Assert.Equal("a-BB-c", item.Value);
		}

		[Fact]
		public void UnreadableValuesThrow()
		{
			ApplyTarget target = new ApplyTarget();
			// A null value, an exception held as the value and a non-string value each throw
			// ApplyTargetException. For the exception, the held exception's message is carried
			// into the thrown one.
			Assert.Throws<ApplyTargetException>(() => Parts(target, null));
			Assert.Contains("disk", Assert.Throws<ApplyTargetException>(() => Parts(target, new IOException("disk"))).Message);
			Assert.Throws<ApplyTargetException>(() => Parts(target, 5));
		}
	}

	public class FormatStringParserTests
	{
		// FpList lists the parameters of the assemblies loaded at its first use, as in the program,
		// where the filters are loaded before any format string is parsed.
		static FormatStringParserTests()
		{
			// Only the side effect counts: naming a filter type makes its assembly loaded before
			// FpList is first used. The returned types are dropped.
			typeof(SeldaVio.MFR.Filters.LettersCaseFilter).Assembly.GetTypes();
		}

		[Fact]
		public void LiteralsAreUnescaped()
		{
			FormatStringParser parser = new FormatStringParser();
			// "#44;" escapes a character by its code, here a comma. The list therefore holds one
			// literal, "a,b".
			parser.ParseFormatString("a#44;b");
			Assert.True(parser.LastParserResult.Success);
			Assert.Equal(new object[] { "a,b" }, parser.FPList.ToArray());

			parser.ParseFormatString("");
			// An empty string gives the shared Successfull instance itself, not a new result, and
			// an empty list.
			Assert.Same(ParserResult.Successfull, parser.LastParserResult);
			Assert.Empty(parser.FPList);
		}

		[Fact]
		public void BracketErrorsGivePosition()
		{
			FormatStringParser parser = new FormatStringParser();
			parser.ParseFormatString("ab<cd");
			Assert.False(parser.LastParserResult.Success);
			Assert.Equal("Missing '>' at end of format string", parser.LastParserResult.ErrorMessage);
			// The error span starts at the '<' (offset 2, counted from 0) and covers the three
			// characters "<cd" to the end.
			Assert.Equal(2, parser.LastParserResult.ErrorPosition);
			Assert.Equal(3, parser.LastParserResult.ErrorLength);

			parser.ParseFormatString("ab>");
			// The message counts from 1 while ErrorPosition counts from 0. The stray '>' is
			// character 3 at offset 2.
			Assert.Equal("Extra '>' at position 3", parser.LastParserResult.ErrorMessage);
			Assert.Equal(2, parser.LastParserResult.ErrorPosition);

			parser.ParseFormatString("x<Nope:1>");
			Assert.False(parser.LastParserResult.Success);
			Assert.Contains("'Nope' does not match any known formatting parameter initial", parser.LastParserResult.ErrorMessage);
			// The span covers the whole bracket "<Nope:1>": offset 1, eight characters long.
			Assert.Equal(1, parser.LastParserResult.ErrorPosition);
			Assert.Equal(8, parser.LastParserResult.ErrorLength);
		}
	}
}
