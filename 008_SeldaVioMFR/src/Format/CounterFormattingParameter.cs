/*
 * Produces a serial number for each item in a rename group, optionally zero-padded and optionally
 * restarted whenever the item's folder changes. BeforeGroupApply must run before the items are
 * processed: it resets the running value and builds the padding format. Apply then returns the
 * current value and advances it by IncBy, so the state it shares with BeforeGroupApply carries
 * from one item to the next. GetFormatString and SetFormatString convert the five settings to and
 * from their text form.
 */
using System;
using System.Windows.Forms;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Format
{
	[FormattingParameterInfo("Counter", "General", "Adds a serial number according to file's position in Rename List", "counter")]
	public class CounterFormattingParameter : FormattingParameter
	{
		// format string : >^:<start from>,<increment>,<LZM>,<custom LZM length>,<reset after folder change>
		public int StartFrom;
		public int IncBy;
		public LeadingZerosMode LeadingZerosMode;
		public int CustomLzmLength;
		public bool ResetOnFolderChange;

		/// <summary>
		/// Next number Apply will return; set to StartFrom by BeforeGroupApply and again on each
		/// folder change.
		/// </summary>
		private int CurrentValue;
		/// <summary>
		/// Folder of the previous item; BeforeGroupApply sets it to the empty string.
		/// </summary>
		string LastFolder;
		/// <summary>
		/// A run of zeros, such as "000", used as a custom numeric format so that 7 becomes "007";
		/// it is built in BeforeGroupApply.
		/// </summary>
		string FormatString;

		public CounterFormattingParameter()
		{
			this.InitValues();
		}

		protected override Control CreateEditor()
		{
			return new CounterFPEditor(this);
		}

		public override string GetFormatString()
		{
			return string.Format("{0}:{1},{2},{3},{4},{5}",
				FormattingParameterInfo.Initial,
				this.StartFrom,
				this.IncBy,
				(int)this.LeadingZerosMode,
				this.CustomLzmLength,
				FilterUtils.BoolToChar(this.ResetOnFolderChange));
		}

		private void InitValues()
		{
			this.StartFrom = 1;
			this.IncBy = 1;
			this.LeadingZerosMode = LeadingZerosMode.None;
			this.CustomLzmLength = 2;
			this.ResetOnFolderChange = true;
		}

		public override void SetFormatString(string Text)
		{
			FormatStringReader fsp = new FormatStringReader(Text);

			// A format string holding only the initial restores every setting to its default.
			if (fsp.IsInitialOnly(this.FormattingParameterInfo.Initial))
			{
				this.InitValues();
				return;
			}

			fsp.ReadInitial(this.FormattingParameterInfo.Initial);
			this.StartFrom = fsp.ReadNumericParam("start-from");
			this.IncBy = fsp.ReadNumericParam("inc-by");
			// The extra arguments give the allowed range, 0 to 2, for the value that is cast to
			// LeadingZerosMode.
			this.LeadingZerosMode = (LeadingZerosMode)fsp.ReadNumericParam("leading-zeros-mode", 0, 2);
			this.CustomLzmLength = fsp.ReadNumericParam("leading-zeros-total-length", 1, 100);
			this.ResetOnFolderChange = fsp.ReadBoolParam("reset-on-folder-change");
		}

		public override string Apply()
		{
			if (this.ResetOnFolderChange)
			{
				// Example with StartFrom 1 and IncBy 1: items in folders A, A, B get 1, 2, 1.
				if (this.LastFolder != this.FilterApplyContext.RenameItem.Folder)
				{
					this.LastFolder = this.FilterApplyContext.RenameItem.Folder;
					this.CurrentValue = this.StartFrom;
				}
			}
			// Padding only widens: with "000", 1234 stays "1234" and -7 becomes "-007".
			string s = CurrentValue.ToString(FormatString);
			CurrentValue += IncBy;
			return s;
		}

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();

			this.CurrentValue = this.StartFrom;
			this.LastFolder = string.Empty;
			int FixedPositions;
			switch (this.LeadingZerosMode)
			{
				// Covers None, where a single zero gives no padding.
				default:
					FixedPositions = 1;
					break;
				case LeadingZerosMode.Custom:
					FixedPositions = this.CustomLzmLength;
					break;
				case LeadingZerosMode.Auto:
					// Last value in the group; for example StartFrom 1, IncBy 1 and 120 items give
					// 120, which needs 3 digits. Both ends are measured and the longer one is
					// kept, because a negative IncBy can make the start the widest.
					int MaxCounter = this.StartFrom + this.IncBy * (this.FilterApplyContext.RenameInfo.RenameItemList.Count - 1);
					FixedPositions = Math.Abs(this.StartFrom).ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
					int MaxCounterPositions = Math.Abs(MaxCounter).ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
					if (MaxCounterPositions > FixedPositions)
					{
						FixedPositions = MaxCounterPositions;
					}
					break;
			}
			this.FormatString = string.Empty;
			for (int i = 0; i < FixedPositions; i++)
			{
				this.FormatString += "0";
			}
		}
	}
}
