/*
 * Writes a formatted value into one ID3v2 frame of each item and leaves the name untouched,
 * because the rename-string Apply overload is empty. BeforeGroupApply builds a Formatter from
 * FormatString once per group. Each Apply then evaluates it for one item and stores the result
 * through that item's ID3v2 property status. AfterGroupApply lets the formatter finish. mFormatter
 * is only set by BeforeGroupApply, so that call must come first.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using SeldaVio.MFR.Format;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.Filters.Audio.ID3V2SetterFilter
{
	/// <summary>
	/// Set ID3v2 Field
	/// </summary>
	[FilterInfo("ID3v2 Field Setter", "ID3", 
		 "Set a frame (field) of ID3v2 tag in MP3 file.",
		 "id3v2fieldsetterfilter.html",
		 12)]
	public class ID3V2SetterFilter : Filter
	{
		public bool EmptyOnly;

		public string FrameID;
		
		[XmlAttribute]
		public string FormatString;

		public ID3V2SetterFilter()
		{
			FrameID = "TIT2";
			FormatString = "";
			ApplyTarget = null;
		}

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply();

			mFormatter = new Formatter(FormatString);
			mFormatter.BeforeGroupApply();
		}

		public override void Apply(ref string CurrentName)
		{
		}

		public override void Apply()
		{
			base.Apply();
				
			// Make sure we don't overwrite non-empty field
			if (EmptyOnly && (string)FilterApplyContext.GetPropertyValue(
				"ID3v2", FrameID) != String.Empty)
			{
				// When EmptyOnly is set, the write goes ahead only if the current value equals
				// String.Empty.
				return;
			}

			string val;
			mFormatter.Apply(out val);
			
			FilterApplyContext.RenameItem.GetPropStatus("ID3v2", FrameID).SetValue(val);
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply();
			mFormatter.AfterGroupApply();
		}

		protected override Control CreateEditor()
		{
			return new ID3V2SetterFilterEditor(this);
		}

		protected override XmlAttributeOverrides getXmlAttributeOverrides(XmlNode pNode)
		{
			XmlAttributeOverrides xao = base.getXmlAttributeOverrides(pNode);
			// A plain substring search over the node's inner XML decides which layout applies.
			if( pNode.InnerXml.IndexOf("FilterVersion") < 0 )
			{
				// data without FilterVersion: FormatString is not read as an attribute
				xao.Add(this.GetType(), "FormatString", new XmlAttributes());
			}
			return xao;
		}

		Formatter mFormatter;
	}
}
