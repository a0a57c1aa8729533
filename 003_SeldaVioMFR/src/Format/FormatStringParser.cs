/*
 * Turns a format string into an ordered list of literal strings and FormattingParameter objects.
 * ParseFormatString resets the state, then calls ParseNextFP repeatedly, each call consuming one
 * literal and/or one bracketed parameter from pos. AddFP matches the text before ':' against the
 * initials in FpList.Instance.List and configures a new instance of the matching type. FPPos
 * records where each parameter sat in the string. Parsing stops at the first failure, and the
 * returned ParserResult carries the message and the error range. FormatStringReader is the cursor
 * that parameters use to read their own comma-separated arguments.
 */
using System;
using System.Reflection;
using System.Collections;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	public class FormatStringParser
	{
		public ParserResult LastParserResult
		{
			get
			{
				return mLastParserResult;
			}
		}

		/// <summary>
		/// Holds unescaped literal strings and FormattingParameter objects in their order of
		/// appearance.
		/// </summary>
		public ArrayList FPList
		{
			get
			{
				return mFPList;
			}
		}

		/// <summary>
		/// Holds one FPPos per parameter parsed successfully; each Index points into FPList.
		/// </summary>
		public ArrayList FPPosList
		{
			get
			{
				return mFPPosList;
			}
		}

		/// <summary>
		/// FPText includes both brackets. Example: "&lt;D:1,2&gt;" gives Inside "D:1,2" and Initial
		/// "D", and the whole of Inside, initial included, is passed to SetFormatString. Initials
		/// are compared case-insensitively, and the first match in the list wins.
		/// </summary>
		private ParserResult AddFP(string FPText)
		{
			string Inside = FPText.Substring(1, FPText.Length-2);

			string Initial = Inside;
		
			int ColIndex = Inside.IndexOf(':');
			if (ColIndex >= 0)
				Initial = Inside.Substring(0, ColIndex);

			foreach (FormattingParameter fp in FpList.Instance.List)
			{
				FormattingParameterInfoAttribute fpi = fp.FormattingParameterInfo;
				if (string.Compare(fpi.Initial, Initial, true) == 0)
				{					
					// A fresh instance is created, so the prototype held in FpList is never
					// configured.
					FormattingParameter NewFp = FormattingParameter.CreateFormattingParameterFromType(fp.GetType());

					try
					{
						NewFp.SetFormatString(Inside);
					}
					catch(FormattingException ex)
					{
						string ErrorMessage = FPText + " is not a legal " + fpi.Name + " formatting parameter.\n" + ex.Message;
						return new ParserResult(false, false, ErrorMessage);
					}
					catch(Exception ex)
					{
						string ErrorMessage = "Failed to create formatting parameter " + fpi.Name + " from " + FPText + "\n" + ex.Message;
						return new ParserResult(false, false, ErrorMessage);
					}

					mFPList.Add(NewFp);
					return new ParserResult(true, false, null);
				}
			}

			return new ParserResult(false, false, FPText + ": '" + Initial + "' does not match any known formatting parameter initial");
		}

		private void AddLiteral(string Literal)
		{
			mFPList.Add(FilterUtils.UnEscapeFormattingParameterLiteral(Literal));
		}

		/// <summary>
		/// parses the format string contained in the member variables while
		/// updating mFPList, mFPPosList and pos appropriately
		/// </summary>
		/// <returns>parse result</returns>
		private ParserResult ParseNextFP()
		{
			// Depth counts open brackets, and only the outermost '<' splits off a literal, so
			// nested brackets stay inside the parameter text. Example: "ab<X<y>>c" first adds
			// "ab", then "<X<y>>" as FPPos(2,7,1) with pos set to 8; the next call adds "c" and
			// reports Done.
			int Depth = 0;

			int pCur = pos;

			while (true)
			{
				if (pCur >= mFormatString.Length)
				{
					if (Depth == 0)
					{
						// Added even when empty, so a string ending in '>' leaves an empty string
						// as the last FPList entry.
						AddLiteral(mFormatString.Substring(pos));
						ParserResult ret = new ParserResult(true, true, null);
						pos = pCur;
						return ret;
					}
					else
					{
						// pos sits on the unmatched '<' here, so the error range runs from it to
						// the end of the string.
						ParserResult ret = new ParserResult(false, true, "Missing '>' at end of format string");
						ret.ErrorPosition = pos;
						ret.ErrorLength = pCur - pos;

						pos = pCur;
						return ret;
					}
				}

				char ch = mFormatString[pCur];
				if (ch == '<')
				{
					if (Depth == 0)

						// if a literal precedes the formatting parameter
						if (pCur != pos)
						{
							AddLiteral(mFormatString.Substring(pos, pCur-pos));
							pos = pCur;
						}

					Depth++;
				}
				else if (ch == '>')
				{
					// A '>' met at depth 0 drops Depth to -1, so a bare '>' anywhere outside a
					// parameter fails the parse.
					Depth--;
					if (Depth == 0)
					{
						FPPos FPP = new FPPos(pos, pCur, mFPList.Count);
						string FPText = mFormatString.Substring(pos, FPP.Length);
						ParserResult ret = AddFP(FPText);
						if (ret.Success)
							mFPPosList.Add(FPP);
						else
						{
							// The error range covers the whole bracketed parameter.
							ret.ErrorPosition = pos;
							ret.ErrorLength = FPP.Length;
						}

						pos = pCur+1;
						return ret;
					}
					else if (Depth < 0)
					{
						ParserResult ret = new ParserResult(false, false, "Extra '>' at position " + (pCur+1).ToString());
						ret.ErrorPosition = pCur;
						pos = pCur+1;
						return ret;
					}
				}

				pCur++;
			}
		}

		/// <summary>
		/// New lists are allocated on every call, so lists obtained from an earlier parse are left
		/// unchanged. On failure the lists keep whatever was parsed before the error.
		/// </summary>
		public void ParseFormatString(string FormatString)
		{
			mFormatString = FormatString;

			mFPList = new ArrayList();
			mFPPosList = new ArrayList();

			if (FormatString.Length == 0)
			{
				mLastParserResult = ParserResult.Successfull;
				return;
			}

			pos = 0;

			do
			{
				mLastParserResult = ParseNextFP();

				if (!mLastParserResult.Success)
					return;
			}
			while (!mLastParserResult.Done);
			
			// Replaces the last step's result with the shared success instance.
			mLastParserResult = ParserResult.Successfull;
		}		

		/// <summary>
		/// index refers to FPList, for example an FPPos.Index. An entry that is a literal string
		/// makes the cast throw.
		/// </summary>
		public FormattingParameter GetFPByIndex(int index)
		{
			if (mFPList == null || index >= mFPList.Count)
				return null;

			return (FormattingParameter)mFPList[index];
		}

		private int pos;
		private string mFormatString;
		private ArrayList mFPList;
		private ArrayList mFPPosList;
		private ParserResult mLastParserResult;
	}
	
	/// <summary>
	/// Success false stops the parse; Done true means the end of the string was reached. An
	/// ErrorPosition of -1 means no location was recorded.
	/// </summary>
	public class ParserResult
	{
		public ParserResult(bool Success, bool Done, string ErrorMessage)
		{
			this.ErrorMessage = ErrorMessage;
			this.Success = Success;
			this.Done = Done;
		}

		public string ErrorMessage;
		public bool Success;
		public bool Done;
		public int ErrorPosition = -1;
		public int ErrorLength;

		/// <summary>
		/// A single shared instance is handed out for every successful parse.
		/// </summary>
		public static ParserResult Successfull = new ParserResult(true, true, null);
	}

	/// <summary>
	/// helper class - contains the from/to positions of a formatting parameter
	/// within a format string
	/// </summary>
	public class FPPos
	{
		public readonly int FromChar;
		public readonly int ToChar;
		public readonly int Index;

		public int Length
		{
			get
			{
				// Both ends are inclusive: FromChar 2 and ToChar 7 give 6.
				return ToChar - FromChar + 1;
			}
		}

		public FPPos(int from, int to, int index)
		{
			this.FromChar = from;
			this.ToChar = to;
			this.Index = index;
		}
	}

	/// <summary>
	/// support class to help formatting parameters to parse the parameters
	/// </summary>
	public class FormatStringReader
	{
		/// <summary>
		/// Reads a parameter's inner text, such as "D:1,abc", from left to right. The read calls
		/// must follow the order of the arguments in that text.
		/// </summary>
		public FormatStringReader(string FormatString)
		{
			mFormatString = FormatString;
			mPos = 0;
		}

		private bool Expect(string s)
		{
			int len = s.Length;
            
			// Fails without moving the cursor when too few characters remain.
			if (mPos + len > mFormatString.Length)
				return false;

			bool Result = (string.Compare(s, mFormatString.Substring(mPos, len), true) == 0);
			// The cursor advances even on a mismatch.
			mPos += len;
			return Result;
		}

		public void ReadInitial(string Initial)
		{
			// Consumes the initial and its colon, leaving the cursor on the first argument.
			if (!Expect(Initial + ":"))
				throw new FormattingException("Initial " + Initial + " not found");
		}

		private bool IsAtEnd()
		{
			return (mPos >= mFormatString.Length);
		}

		/// <summary>
		/// Reports "Missing" at the end of the text and "Empty" when the next character is a comma.
		/// </summary>
		private void VerifyReadParam(string ParamDesc)
		{
			if (IsAtEnd())
				throw new FormattingException("Missing parameter: " + ParamDesc);

			if (mFormatString[mPos] == ',')
				throw new FormattingException("Empty parameter: " + ParamDesc);
		}

		/// <summary>
		/// Reads up to and consumes the next comma, with no escape handling. Example: on "12,ab" it
		/// returns "12" and leaves the cursor on 'a'.
		/// </summary>
		public string ReadSimpleParam(string ParamDesc)
		{
			VerifyReadParam(ParamDesc);
			
			string s = string.Empty;

			do
			{
				char ch = mFormatString[mPos];
				mPos++;

				if (ch == ',')
					break;

				s += ch;
			}
			while (mPos < mFormatString.Length);

			return s;
		}

		public string ReadString(string ParamDesc)
		{
			// Unescaping happens after the comma split.
			return FilterUtils.UnEscapeFormattingParameterLiteral(ReadSimpleParam(ParamDesc));
		}
		
		public string ReadLastParamString(string ParamDesc)
		{
			return FilterUtils.UnEscapeFormattingParameterLiteral(ReadLastParam(ParamDesc));
		}

		/// <summary>
		/// The length check applies to the unescaped text.
		/// </summary>
		public char ReadCharParam(string ParamDesc)
		{
			string s = ReadString(ParamDesc);
			if (s.Length != 1)
				throw new FormatParamException(ParamDesc, s, "must be a single character");

			return s[0];
		}

		public int ReadNumericParam(string ParamDesc)
		{
			string sParamValue = ReadSimpleParam(ParamDesc);

			// int.Parse uses the current culture; any failure, overflow included, is reported as
			// "Must be a number".
			try
				{return int.Parse(sParamValue);}
			catch(Exception)
				{throw new FormatParamException(ParamDesc, sParamValue, "Must be a number");}
		}

		public int ReadNumericParam(string ParamDesc, int MinRange, int MaxRange)
		{
			int Val = ReadNumericParam(ParamDesc);

			if (Val < MinRange || Val > MaxRange)
				throw new FormatParamException(ParamDesc, Val.ToString(), "Must be within the range " + MinRange + "-" + MaxRange);

			return Val;
		}

		public int ReadDigit(string ParamDesc)
		{
			// A non-number is also reported as "Must be a digit", using the value captured by the
			// inner exception.
			try
				{return ReadNumericParam(ParamDesc, 0, 9);}
			catch(FormatParamException fpe)
				{throw new FormatParamException(ParamDesc, fpe.ParamValue, "Must be a digit");}
		}

		public bool ReadBoolParam(string ParamDesc)
		{
			string sParamValue = ReadSimpleParam(ParamDesc);

			if (!FilterUtils.IsBool(sParamValue))
				throw new FormatParamException(ParamDesc, sParamValue, "Must be 0 or 1");

			// Once IsBool accepts the text, only its first character decides the result.
			return FilterUtils.CharToBool(sParamValue[0]);
		}

		public int ReadPositiveNumber(string ParamDesc)
		{
			// Zero is accepted.
			try
				{return ReadNumericParam(ParamDesc, 0, int.MaxValue);}
			catch(FormatParamException fpe)
				{throw new FormatParamException(ParamDesc, fpe.ParamValue, "Must be a positive number");}
		}

		public int ReadNaturalNumber(string ParamDesc)
		{
			// Zero is rejected; the minimum is 1.
			try
				{return ReadNumericParam(ParamDesc, 1, int.MaxValue);}
			catch(FormatParamException fpe)
				{throw new FormatParamException(ParamDesc, fpe.ParamValue, "Must be a number and greater than zero");}
		}

		/// <summary>
		/// Takes the whole remainder, commas included, and moves the cursor to the end. Example:
		/// "a,b" comes back whole.
		/// </summary>
		public string ReadLastParam(string ParamDesc)
		{
			VerifyReadParam(ParamDesc);
			string s = mFormatString.Substring(mPos);
			mPos = mFormatString.Length;
			return s;
		}

		public bool IsInitialOnly(string Initial)
		{
			// Compares the whole text, ignoring the cursor and letter case.
			return (string.Compare(mFormatString, Initial, true) == 0);
		}

		private string mFormatString;
		private int mPos;
	}
}
