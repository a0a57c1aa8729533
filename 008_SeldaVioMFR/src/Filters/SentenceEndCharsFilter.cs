/*
 * Changes the shared FilterUtils.SentenceEndChars for the length of an apply pass instead of
 * editing names. Apply() saves the current value and installs CharList, and AfterApply puts the
 * saved value back.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Xml.Serialization;
using SeldaVio.MFR.Filters;

namespace SeldaVio.MFR.Filters
{
	[FilterInfo("Sentence End Characters","Case","Define characters which indicates that a sentence had ended.",
		 "sentendcharsfilter.html", 30)]
	public class SentenceEndCharsFilter : Filter
	{
		[XmlAttribute]
		public string CharList = @"-.!";

		string mOriginalCharList;

		public SentenceEndCharsFilter()
		{
			this.ApplyTarget = null;

		}

		public override void AfterApply()
		{
			base.AfterApply();
			// Relies on Apply() having saved the value first; otherwise it writes back the unset
			// field.
			FilterUtils.SentenceEndChars = mOriginalCharList;
		}

		public override void Apply(ref string CurrentName)
		{
		}

		public override void Apply()
		{
			base.Apply();

			mOriginalCharList = FilterUtils.SentenceEndChars;
			FilterUtils.SentenceEndChars = CharList;
		}

		protected override System.Windows.Forms.Control CreateEditor()
		{
			return new SentenceEndCharsFilterEditor( this );
		}

		protected override System.Xml.Serialization.XmlAttributeOverrides getXmlAttributeOverrides(XmlNode pNode)
		{
			XmlAttributeOverrides attrOverrides = base.getXmlAttributeOverrides( pNode );

			if( pNode.InnerXml.IndexOf("FilterVersion") < 0 )
				attrOverrides.Add( this.GetType(), "CharList", new XmlAttributes());


			return attrOverrides;
		}
	}
}
