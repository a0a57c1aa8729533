/*
 * Builds a name by walking the item list of a parsed format. Plain String items are copied, and
 * FormattingParameter items contribute their Apply result. Calls must follow a fixed cycle:
 * BeforeGroupApply once, then Apply any number of times, then AfterGroupApply, which returns the
 * object to its starting stage so the cycle can repeat. Each phase walks the list through
 * FpIterator, which forwards every item to the matching handler below.
 */
using System;
using System.Collections;

namespace SeldaVio.MFR.Format
{
	public class Formatter
    {
        /// <summary>
        /// Tracks where the object is in the group cycle; a call out of order throws
        /// InvalidOperationException.
        /// </summary>
        private enum Stages
        {
            NotInitialized = 0,
            Initialized = 1
        }

        private Stages mLastStage;

        private ArrayList mFormattingParamList;
        private String mApplyResult;

		/// <summary>
		/// A format string that fails to parse raises FormattingException carrying the parser's
		/// error message.
		/// </summary>
		public Formatter(String FormatString)
        {
            FormatStringParser fsp = new FormatStringParser();
            fsp.ParseFormatString(FormatString);
            initialize(fsp);
		}

        public Formatter(FormatStringParser FormatStringParser)
        {
            if (FormatStringParser == null)
                throw new ArgumentNullException("FormatStringParser");

            initialize(FormatStringParser);
        }

        private void initialize(FormatStringParser fsp)
        {
            if (!fsp.LastParserResult.Success)
                throw new FormattingException(fsp.LastParserResult.ErrorMessage);

            initialize(fsp.FPList);
        }


        public Formatter(ArrayList FPList)
        {
            if (FPList == null)
                throw new ArgumentNullException("FPList");

            initialize(FPList);

        }

        private void initialize(ArrayList FPList)
        {
            mFormattingParamList = FPList;
        }

        public bool Enabled
        {
            get { return mFormattingParamList != null; }
        }

        public void BeforeGroupApply()
        {
            if (mLastStage != Stages.NotInitialized)
            {
                throw new InvalidOperationException("Operation cannot be called at stage " + mLastStage);
            }

            // The stage moves before the Enabled check, so the call order is enforced even without
            // a parameter list.
            mLastStage = Stages.Initialized;

            if (!Enabled)
            {
                return;
            }

            FpIterator fpit = new FpIterator();
            fpit.IterationOccurred += new IterationOccurredEventHandler(BeforeApply_IterationOccurred);
            fpit.Iterate(mFormattingParamList);
        }

        public void Apply(out String CurrentName)
        {
            if (mLastStage != Stages.Initialized)
            {
                throw new InvalidOperationException("Operation cannot be called at stage " + mLastStage);
            }

            CurrentName = null;
            if (!Enabled)
            {
                return;
            }

            FpIterator fpit = new FpIterator();
            fpit.IterationOccurred += new IterationOccurredEventHandler(Apply_IterationOccurred);

            // mApplyResult collects the handler's output during the walk; it starts empty and is
            // reset to null once copied out. Example: items "IMG_", a parameter whose Apply gives
            // "007", and ".jpg" yield "IMG_007.jpg".
            this.mApplyResult = String.Empty;
            fpit.Iterate(mFormattingParamList);
            CurrentName = this.mApplyResult;
            this.mApplyResult = null;
        }

        public void AfterGroupApply()
        {
            if (mLastStage != Stages.Initialized)
            {
                throw new InvalidOperationException("Operation cannot be called at stage " + mLastStage);
            }

            mLastStage = Stages.NotInitialized;

            if (!Enabled)
            {
                return;
            }

            FpIterator fpit = new FpIterator();
            fpit.IterationOccurred += new IterationOccurredEventHandler(AfterApply_IterationOccurred);
            fpit.Iterate(mFormattingParamList);
        }

		#region EventHandlers

        private void Apply_IterationOccurred(Object Item)
        {
            String s = null;
            if (Item is String)
                s = (String)Item;
            else
                s = ((FormattingParameter)Item).Apply();

            // A parameter returning null adds nothing to the name.
            if (s != null)
                this.mApplyResult += s;
        }

        private void AfterApply_IterationOccurred(object item)
        {
            if (item is FormattingParameter)
                ((FormattingParameter)item).AfterGroupApply();
        }

        private void BeforeApply_IterationOccurred(object item)
        {
            if (item is FormattingParameter)
                ((FormattingParameter)item).BeforeGroupApply();
        }
		#endregion

	}
}
