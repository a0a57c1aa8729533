/*
 * Static string helpers for filters: capitalising, splitting and joining words on SpaceChar,
 * sentence-end tests, mapping 1-based or negative positions onto a string, number and
 * bool-character checks, escaping of formatting-parameter literals, and small utilities. SpaceChar
 * and SentenceEndChars are public static fields, so changing them alters every later call.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SeldaVio.MFR.Filters
{
	public class FilterUtils
	{
		public static char SpaceChar = ' ';
		public static string SentenceEndChars = ".-!";

		public static Random Rand = new Random();

		public static string FirstLetterUp(string s, bool LowerNextLetters)
		{
			if (s == null)
				throw new ArgumentNullException("s");
			if (s.Length == 0)
				return s;

			if (LowerNextLetters)
				s = s.ToLower();

			// Only the first character is raised: with LowerNextLetters false, "hELLO" gives
			// "HELLO"; with true, it gives "Hello".
			return Char.ToUpper(s[0]).ToString() + s.Substring(1);
		}

		public static string CapitalizeAfter(string s, string CharList)
		{
			if (CharList == null)
				throw new ArgumentNullException("CharList");
			if (s == null)
				throw new ArgumentNullException("s");
			if (s.Length == 0)
				return s;

			StringBuilder sb = new StringBuilder(s.Length);
			sb.Append(s[0]);
			for (int i = 1; i < s.Length; i++)
			{
				char c = s[i];
				char PrevC = s[i - 1];
				// A character is uppercased when the character before it in the input is in
				// CharList, and the first character is copied as is; "a.b" with "." gives "a.B".
				if (CharList.IndexOf(PrevC) >= 0)
					sb.Append(Char.ToUpper(c));
				else
					sb.Append(c);
			}

			return sb.ToString();
		}

		public static string CharArrayToString(char[] ca)
		{
			if (ca == null)
				throw new ArgumentNullException("ca");

			StringBuilder sb = new StringBuilder(ca.Length);
			sb.Append(ca);
			return sb.ToString();
		}

		public static string[] SplitToWords(string s)
		{
			return s.Split(new char[] { SpaceChar });
		}

		public static bool IsSentenceEndChar(char c)
		{
			return SentenceEndChars.IndexOf(c) >= 0;
		}

		public static bool IsSentenceEndString(string s)
		{
			if (s == null)
				throw new ArgumentNullException("s");

			if (s == String.Empty)
				return false;

			return IsSentenceEndChar(s[s.Length - 1]);
		}

		public static string JoinWords(string[] Words)
		{
			return String.Join(SpaceChar.ToString(), Words);
		}

		public static string ReplaceWithSpaceChar(string s, string TextToReplace)
		{
			return s.Replace(TextToReplace, SpaceChar.ToString());
		}

		/// <summary>
		/// The regex escape of the char. Example: ' ' gives "\u0020".
		/// </summary>
		public static string GetCharHex(char c)
		{
			int i = c;
			string hx = i.ToString("x4");

			return @"\u" + hx;
		}

		public static string GetSpaceCharHex()
		{
			return GetCharHex(SpaceChar);
		}

		private static int GetActualPos(int CurrentNameLen, int Pos)
		{
			if (Pos == 0)
				throw new ArgumentException("Pos must not be 0");
			if (CurrentNameLen < 0)
				throw new ArgumentException("CurrentNameLen must not be negative");

			// Positions count from 1 at the start or are negative from the end. For length 5, Pos
			// 1 gives index 0 and Pos -1 gives index 4; Pos 0 is rejected.
			if (Pos < 0)
				return CurrentNameLen + Pos; // Pos = -1
			else
				return Pos - 1;
		}

		public static Segment GetStringSegment(string String, Segment InputSeg)
		{
			if (String == null)
				throw new ArgumentNullException("String");

			// Returns the intersection between String and InputSeg
			int Lgt = String.Length;
			if (Lgt == 0)
				return null;

			Segment StrSeg = new Segment(0, Lgt - 1);

			// This overwrites the fields of the caller's segment. For "hello", [2,-2] becomes
			// [1,3], which is the result, while a range wholly outside the string gives null.
			InputSeg.Start = FilterUtils.GetActualPos(Lgt, InputSeg.Start);
			InputSeg.End = FilterUtils.GetActualPos(Lgt, InputSeg.End);

			return Segment.Intersection(StrSeg, InputSeg);
		}

		public static bool IsNumeric(string s)
		{
			return Regex.IsMatch(s, @"^-?\d+$");
		}

		public static bool IsPositiveNumber(string s)
		{
			return Regex.IsMatch(s, @"^\d+$");
		}

		public static bool IsBool(char c)
		{
			return (c == '0' || c == '1');
		}

		public static bool IsBool(string s)
		{
			return (s == "0" || s == "1");
		}

		public static char BoolToChar(bool b)
		{
			return (b == false ? '0' : '1');
		}

		public static bool CharToBool(char c)
		{
			if (c == '0')
				return false;

			if (c == '1')
				return true;

			throw new ArgumentException("input is not '0' or '1'");
		}

		/// <summary>
		/// Splits a given string into an array along <paramref name="Separator"/>
		/// </summary>
		public static string[] Split(string Source, string Separator)
		{
			// The separator is escaped so that it matches literally, not as a pattern.
			return System.Text.RegularExpressions.Regex.Split(Source, System.Text.RegularExpressions.Regex.Escape(Separator));
		}

		public static string EscapeFormattingParameterLiteral(string literal)
		{
			// Commas and angle brackets become #code; sequences, which
			// UnEscapeFormattingParameterLiteral turns back.
			literal = literal.Replace(",", "#44;");
			literal = literal.Replace("<", "#60;");
			literal = literal.Replace(">", "#62;");
			return literal;
		}

		/// <summary>
		/// Converts literal written as Decimal Escape Sequence into a string, and returns it.
		/// Any non valid Decimal Escape Sequence will be returned unconverted.
		/// </summary>
		public static string UnEscapeFormattingParameterLiteral(string Literal)
		{
			// Each #n; with one to three digits goes to LiteralEntityReplacer, and inputs shorter
			// than four characters are returned unchanged.
			if (Literal.Length >= 4)
			{
				Literal = System.Text.RegularExpressions.Regex.Replace(Literal, @"#([0-9]{1,3});", new System.Text.RegularExpressions.MatchEvaluator(LiteralEntityReplacer));
			}
			return Literal;
		}

		/// <summary>
		/// Match Evaluator for replacing Decimal Escape Sequences to the character they represent
		/// Used by method <see cref="UnEscapeFormattingParameterLiteral"/>
		/// </summary>
		private static string LiteralEntityReplacer(System.Text.RegularExpressions.Match m)
		{
			// Value of character represented by Decimal Escape Sequence
			int code = System.Int32.Parse(m.Groups[1].Value);
			// Invalid value in sequence
			if (code > 0xff || code <= 0)
				return m.Value;
			// Get character represented by Decimal Escape sequence
			byte[] byteData = new byte[] { (byte)code };
			// Codes outside 1 to 255, and codes that decode to a control character, keep their #n;
			// text; "#10;" stays as it is, while "#44;" gives ",".
			string x = System.Text.Encoding.ASCII.GetString(byteData);
			// Invalid character in sequence
			if (x.Length == 0)
				return m.Value;
			// Non printable control character
			if (Char.IsControl(x, 0))
				return m.Value;
			// Return character
			return x;
		}

		public static void SwapReferences(ref int v1, ref int v2)
		{
			int tmp = v1;
			v1 = v2;
			v2 = tmp;
		}

		public static void MinMax(ref int v1, ref int v2)
		{
			// On return: v1 <= v2

			if (v2 < v1)
				SwapReferences(ref v1, ref v2);
		}

		/// <summary>
		/// The result is true when find occurs anywhere inside any element, so an empty find is
		/// true whenever the array has an element.
		/// </summary>
		public static bool SearchString(string[] sa, string find)
		{
			foreach (string s in sa)
			{
				if (s.IndexOf(find) >= 0)
					return true;
			}

			return false;
		}

		public static void EditFile(string path, bool ThrowOnError)
		{
			try
			{
				// The file opens in Notepad, and a failure to start is rethrown only when
				// ThrowOnError is true.
				System.Diagnostics.Process.Start("notepad.exe", path);
			}
			catch (Exception)
			{
				if (ThrowOnError)
					throw;
			}
		}

		public static bool IsWholeWord(string Name, int WordStartPos, int WordLength)
		{
			// A match is whole when the character just before it and the character just after it
			// are each absent or not a letter or digit. "cat" at 0 in "cats" fails because "s"
			// follows it.
			return
				(WordStartPos == 0 || !Char.IsLetterOrDigit(Name[WordStartPos - 1])) &&
				(WordStartPos + WordLength == Name.Length || !Char.IsLetterOrDigit(Name[WordStartPos + WordLength]));
		}
	} // ~FilterUtils
}
