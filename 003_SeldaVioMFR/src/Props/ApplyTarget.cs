/*
 * Picks a part of one property of the current rename item: the whole value, a character range, or
 * the Nth token. GetValue reads the value through ApplyContext.Current and splits it into the text
 * before the part, the part itself and the text after it. SetValue writes Prefix + NewValue +
 * Suffix back, so the surrounding text is kept.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Props
{
	[Serializable()]
	public class ApplyTarget
	{
		/// <summary>
		/// Writes through the PropStatus of the current RenameItem for this group and property.
		/// </summary>
		public void SetValue(string NewValue, string Prefix, string Suffix)
		{
			string String = Prefix + NewValue + Suffix;
			ApplyContext.Current.RenameItem.GetPropStatus(mPropertyGroupID, mPropertyID).SetValue(String);
		}

		/// <summary>
		/// ApplyName stays null when nothing can be selected (no segment, an empty separator, too
		/// few tokens). Those early returns leave Prefix and Suffix empty.
		/// </summary>
		public void GetValue(out string ApplyName, out string Prefix, out string Suffix)
		{
			int Start = 0;
			int End = 0;

			Prefix = string.Empty;
			Suffix = string.Empty;
			ApplyName = null;

			// get the property value 
			object oVal;
			try
			{
				oVal = ApplyContext.Current.GetPropertyValue(mPropertyGroupID, mPropertyID);
			}
			catch(Exception ex)
			{
				throw new ApplyTargetException(mPropertyID, ex.Message);
			}

			if (oVal == null)
				throw new ApplyTargetException(mPropertyID, "current value is null");

			if (oVal is Exception)
				throw new ApplyTargetException(mPropertyID, ((Exception)oVal).Message);

			if (!(oVal is string))
				throw new ApplyTargetException(mPropertyID, "value is not string: " + oVal.ToString());

			string prop = (string)oVal;

			if (ApplyPart == ApplyPart.Whole)
			{
				ApplyName = prop;
				return;
			}
			else if (ApplyPart == ApplyPart.Substring)
			{
				// FilterUtils.GetStringSegment turns the 1-based-looking StartRange and EndRange
				// into a segment, or into null when none applies. Its End is inclusive.
				Segment PropSegment = new Segment(StartRange, EndRange);
				PropSegment = FilterUtils.GetStringSegment(prop, PropSegment);
				if (PropSegment == null)
					return;
					
				ApplyName = prop.Substring(PropSegment.Start, PropSegment.End-PropSegment.Start+1);
				Start = PropSegment.Start;
				End = PropSegment.End;
			}
			else if (ApplyPart == ApplyPart.Token)
			{
				if (TokenSepString.Length == 0)
					return;

				string[] Tokens = FilterUtils.Split(prop, TokenSepString);

				// if the number of tokens is smaller that the selected token
				if (Tokens.Length <= TokenNum-1)
					return;
				
				// Start adds up the length of each earlier token plus one separator. Example: with
				// tokens "ab","cd","ef", separator "-" and TokenNum 2, Start is 3 and End is 4,
				// giving "cd", Prefix "ab-" and Suffix "-ef".
				for (int i=0; i<TokenNum-1; i++)
					Start += Tokens[i].Length + TokenSepString.Length;

				End = Start + Tokens[TokenNum-1].Length - 1;

				ApplyName = prop.Substring(Start, End - Start + 1);
			}

			// init suffix and prefix
			Prefix = prop.Substring(0, Start);
			Suffix = string.Empty;
			// End is the last selected index, so a suffix exists only when characters follow it.
			if (End < prop.Length-1)
				Suffix = prop.Substring(End+1);
		}

		private string mPropertyGroupID = "Basic";

		public string PropertyID
		{
			get
			{
				return mPropertyID;
			}
			set
			{
				mPropertyID = value;
			}
		}

		public string PropertyGroupID
		{
			get
			{
				return mPropertyGroupID;
			}
			set
			{
				mPropertyGroupID = value;
			}
		}

		public ApplyPart ApplyPart
		{
			get
			{
				return mApplyPart;
			}
			set
			{
				mApplyPart = value;
			}
		}
	
		public int StartRange
		{
			get
			{
				return mStartRange;
			}
			set
			{
				mStartRange = value;
			}
		}
	
		public int EndRange
		{
			get
			{
				return mEndRange;
			}
			set
			{
				mEndRange = value;
			}
		}
	
		/// <summary>
		/// When the XmlSerializer is used, this is written as an attribute instead of an element.
		/// </summary>
		[XmlAttribute]
		public string TokenSepString
		{
			get
			{
				return mTokenSepString;
			}
			set
			{
				mTokenSepString = value;
			}
		}
	
		public int TokenNum
		{
			get
			{
				return mTokenNum;
			}
			set
			{
				mTokenNum = value;
			}
		}
	
		private ApplyPart mApplyPart;
		private string mPropertyID = "Name";
		private int mStartRange = 1;
		private int mEndRange = 5;
		private string mTokenSepString = "-";
		private int mTokenNum = 1;
	}

	public class ApplyTargetException : FilterException
	{
		public ApplyTargetException(string PropertyID, string msg) : base("Unable to apply to property: " + PropertyID + ":\n" + msg)
		{
		}
	}
}
