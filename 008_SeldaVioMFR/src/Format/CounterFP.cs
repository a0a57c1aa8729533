/*
 * Produces the serial-number text for each item in a rename group. The settings round-trip through
 * the format string as the initial, a colon and five comma-separated values in the order
 * SetFormatString reads them. BeforeGroupApply must run before the group's Apply calls, because it
 * resets the counter and builds the zero-padding pattern that Apply depends on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SeldaVio.MFR.Format {
	[FpInfo("Counter", "General", "Adds a serial number according to file's position in Rename List", "counter")]
	public class CounterFP : Fp {
		public int StartFrom;
		public int IncBy;

		public LeadingZerosMode LeadingZerosMode;
		public int CustomLzmLength;
		public bool ResetOnFolderChange;

		/// <summary>
		/// The next number to return; it is set to StartFrom by BeforeGroupApply and again whenever
		/// the folder changes.
		/// </summary>
		private int CurrentValue;
		private String LastFolder;
		private String FormatString;

		public CounterFP() {
			InitValues();
		}

		protected override Control CreateEditor() { 
 			return new CounterFPEditor(this);
 		}

		public override String GetFormatString() {
			return String.Format("{0}:{1},{2},{3},{4},{5}", Info.Initial, StartFrom, IncBy, (int)LeadingZerosMode, CustomLzmLength,
				Filters.FilterUtils.BoolToChar(ResetOnFolderChange));
		}

		private void InitValues() {
			StartFrom = 1;
			IncBy = 1;
			LeadingZerosMode = LeadingZerosMode.None;
			CustomLzmLength = 2;
			ResetOnFolderChange = true;
		}

		public override void SetFormatString(String Text) {
			var fsr = new FormatStringReader(Text);
			if(fsr.IsInitialOnly(Info.Initial)) {
				InitValues();
				return;
			}

			fsr.ReadInitial(Info.Initial);

			StartFrom = fsr.ReadNumericParam("start-from");
			IncBy = fsr.ReadNumericParam("inc-by");
			// The mode is read with bounds 0 to 2 before the enum cast, and the custom length is
			// read with bounds 1 to 100.
			int t = fsr.ReadNumericParam("leading-zeros-mode", 0, 2);
			LeadingZerosMode = (LeadingZerosMode)t;
			CustomLzmLength = fsr.ReadNumericParam("leading-zeros-total-length", 1, 100);
			ResetOnFolderChange = fsr.ReadBoolParam("reset-on-folder-change");
		}

		public override System.String Apply() {
			// LastFolder starts empty, so the first item normally resets the counter too; after
			// that, an item resets it only when its folder differs from the previous item's
			// folder.
			if(ResetOnFolderChange && LastFolder != FilterApplyContext.RenameItem.Folder) {
				LastFolder = FilterApplyContext.RenameItem.Folder;
				CurrentValue = StartFrom;
			}

			var result = CurrentValue.ToString(FormatString); 
			CurrentValue += IncBy;
			return result;
		}

		public override void BeforeGroupApply() {
			base.BeforeGroupApply();

			CurrentValue = StartFrom;
			LastFolder = string.Empty;

			int charCount;

			switch(LeadingZerosMode) {
				case LeadingZerosMode.Custom:
					charCount = CustomLzmLength;
					break;

				case LeadingZerosMode.Auto:
					// Example: StartFrom 1, IncBy 1 and 120 items give lastNumber 120, so the
					// width is 3 and 5 prints as 005. The width covers the whole list even when
					// counting restarts per folder.
					int lastNumber = StartFrom + IncBy * (FilterApplyContext.RenameInfo.RenameItemList.Count - 1);

					var startFromLen = Math.Abs(StartFrom).ToString().Length;
					charCount = startFromLen;

					var lastNumberLen = Math.Abs(lastNumber).ToString().Length;
					if(lastNumberLen > charCount)
						charCount = lastNumberLen;

					break;

				default:
					charCount = 1;
					break;
			}

			// One '0' per digit; a single "0" adds no padding.
			FormatString = String.Empty;
			for(int i = 0; i<charCount; i++) {
				FormatString += "0";
			}
		}

	}
}
