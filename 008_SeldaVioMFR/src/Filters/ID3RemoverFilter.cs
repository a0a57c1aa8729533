/*
 * Filter that leaves names alone and, when applied, sets the "Exist" property of the current
 * item's ID3v1 and ID3v2 groups to false, each according to its own flag.
 */
using System.Windows.Forms;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("ID3 Tag Remover", "ID3", "Delete ID3 tags in MP3 files.", "id3tagremoverfilter.html", 11.0d)]
	public class ID3RemoverFilter : Filter
	{
		public bool RemoveV1 = true;
		public bool RemoveV2 = true;

		public ID3RemoverFilter()
		{
			ApplyTarget = null;
		}

		/// <summary>
		/// The name pass does nothing; the tag work runs in the parameterless Apply.
		/// </summary>
		public override void Apply(ref string CurrentName) { }

        public override void Apply()
        {
            if (RemoveV1) FilterApplyContext.RenameItem.GetPropStatus("ID3v1", "Exist").SetValue(false);
            if (RemoveV2) FilterApplyContext.RenameItem.GetPropStatus("ID3v2", "Exist").SetValue(false);
        }

        protected override System.Windows.Forms.Control CreateEditor()
		{
			return new ID3RemoverFilterEditor(this);
		}
	}
}
