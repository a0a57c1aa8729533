/*
 * A filter that changes no file name and, for each rename item, writes a single value into that
 * item's "MediaTag"/"RemoveTags" property status; its editor only shows the filter's short
 * description.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.Filters.Audio.AudioTagRemoverFilter
{
	[FilterInfo("Audio Tag Remover", "ID3", "Delete all tags in audio file. Warning: this operation cannot be undone.",
		"id3tagremoverfilter.html", 11)]
	[XmlRoot("ID3RemoverFilter")]
	public class AudioTagRemoverFilter : Filter
	{
		public AudioTagRemoverFilter()
		{
			ApplyTarget = null;
		}

		public override void Apply(ref string CurrentName)
		{
		}

		public override void Apply()
		{
			// Runs once per rename item through the base filter's apply context; the per-name
			// overload above does nothing, so this is the filter's only effect.
			FilterApplyContext.RenameItem.GetPropStatus("MediaTag", "RemoveTags").SetValue(false);
		}

		protected override Control CreateEditor()
		{
			return new SimpleFilterEditor(GetFilterInfo().ShortDesc);
		}
	}
}
