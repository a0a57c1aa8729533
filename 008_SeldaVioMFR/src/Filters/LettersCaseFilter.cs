/*
 * Rewrites a filename's letter case in the style chosen by Style, each style being one branch of
 * the switch in Apply; an empty name is left unchanged. WeirdCase either gives each letter a
 * CapitalPercent chance of being uppercase using FilterUtils.Rand, or, with FixedPlaces, spreads
 * capitals evenly by keeping a running share of uppercased characters. CreateEditor passes the
 * filter to its editor control.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Defines filename string case.
	/// </summary>
	[Serializable]
	[FilterInfo("Letters Case", "Case", 
		"Change filename's letters casing style.", "letterscasefilter.html", 10)]
	public class LettersCaseFilter : Filter
	{
		/// <summary>
		/// Capitalization style to use.
		/// </summary>
		public LettersCaseStyle Style;

		/// <summary>
		/// The amount of capitals in WeirdCase.
		/// Used when WeirdCase style is active.
		/// </summary>
		public int CapitalPercent = 50;

		/// <summary>
		/// If true, WeirdCase places capitals at regular positions instead of random ones.
		/// </summary>
		public bool FixedPlaces = false;

		#region Filter Members
		/// <summary>
		/// Applies filter to the filename.
		/// </summary>
		/// <param name="CurrentName"></param>
		public override void Apply(ref string CurrentName)
		{
			if (0 == CurrentName.Length)
			{
				return;
			}

			switch(Style)
			{
				case LettersCaseStyle.FirstLetterUp:
					CurrentName = FilterUtils.FirstLetterUp(CurrentName, true);
					break;
				case LettersCaseStyle.UpperCase:
					CurrentName = CurrentName.ToUpper();
					break;
				case LettersCaseStyle.LowerCase:
					CurrentName = CurrentName.ToLower();
					break;
				case LettersCaseStyle.SentenceCase:
					char[] chars = CurrentName.ToCharArray();
					// Starts true so that the first letter of the name is uppercased.
					bool HaveSentenceEnd = true;
					for(int i=0; i<chars.Length; i++)
					{
						char c = chars[i];
						if (HaveSentenceEnd)
						{
							if (!char.IsLetter(c))
							{
								// Skipping also skips the flag update below, so characters between
								// a sentence end and the next letter keep the flag set.
								continue;
							}
							chars[i] = char.ToUpper(c);
						}
						else
						{
							chars[i] = char.ToLower(c);
						}
						// Uses the original character, so the flag follows the source text, not
						// the cased output.
						HaveSentenceEnd = FilterUtils.IsSentenceEndChar(c);
					}
					CurrentName = FilterUtils.CharArrayToString(chars);
					break;
				case LettersCaseStyle.Capitalize:
					CurrentName = FilterUtils.FirstLetterUp(CurrentName, true);
					// Uppercases the first letter, then each letter that follows a space.
					CurrentName = FilterUtils.CapitalizeAfter(CurrentName, FilterUtils.SpaceChar.ToString());
					break;
				case LettersCaseStyle.ToggleCase:
				{
					StringBuilder sb = new StringBuilder(CurrentName.Length);
					foreach (char c in CurrentName)
					{
						// Non-letters are copied unchanged; letters swap case.
						if (!char.IsLetter(c))
						{
							sb.Append(c);
							continue;
						}

						if (char.IsUpper(c))
						{
							sb.Append(char.ToLower(c));
						}
						else
						{
							sb.Append(char.ToUpper(c));
						}
					}
					CurrentName = sb.ToString();
					break;
				}
				case LettersCaseStyle.WeirdCase:
				{
					StringBuilder sb = new StringBuilder(CurrentName.Length);

					if (!FixedPlaces)
					{
						foreach (char c in CurrentName)
						{
							if (!char.IsLetter(c))
							{
								sb.Append(c);
							}
							else
							if (FilterUtils.Rand.Next(0,100)<CapitalPercent)
							{
								sb.Append(char.ToUpper(c));
							}
							else
							{
								sb.Append(char.ToLower(c));
							}
						}
					}
					else
					{
						int UpperCount=0;
						int TotalCount=0;
						foreach (char c in CurrentName)
						{
							// Uppercases while capitals so far over characters so far plus one, in
							// percent, is below CapitalPercent. With 50 and "abcd": 0/1 gives A,
							// 1/2 gives b, 1/3 gives C and 2/4 gives d, making "AbCd". Non-letters
							// are counted here as well.
							if (((double)(UpperCount) / (double)(TotalCount + 1)) * 100d < CapitalPercent)
							{
								sb.Append(char.ToUpper(c));
								UpperCount++;
							}
							else
							{
								sb.Append(char.ToLower(c));
							}

							TotalCount++;
						}
					}

					CurrentName = sb.ToString();
					break;
				}
			}
		}
		#endregion
	
		/// <summary>
		/// Creates this filter's editor.
		/// </summary>
		/// <returns></returns>
		protected override Control CreateEditor()
		{
			return new LettersCaseFilterEditor(this);
		}
	}
}
