/*
 * Replaces each name with the output of a Formatter built from FormatString. BeforeGroupApply
 * creates the Formatter, Apply reads names from it, and AfterGroupApply ends the group on that
 * same instance.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	public abstract class BaseFormatterFilter : Filter
	{
		[XmlAttribute]
		public string FormatString = string.Empty;

		private SeldaVio.MFR.Format.Formatter mFormatter = null;


		protected BaseFormatterFilter()
		{
		}

		public override void BeforeGroupApply()
		{
			base.BeforeGroupApply ();

			mFormatter = new Formatter( this.FormatString );
			mFormatter.BeforeGroupApply();
		}

		public override void Apply( ref string CurrentName )
		{
			// Needs BeforeGroupApply to have run first, since that creates mFormatter; the
			// incoming name is discarded.
			mFormatter.Apply( out CurrentName );
		}

		public override void AfterGroupApply()
		{
			base.AfterGroupApply ();

			mFormatter.AfterGroupApply();
		}

		protected override Control CreateEditor()
		{
			return new FormatterFilterEditor( this );
		}

		protected override System.Xml.Serialization.XmlAttributeOverrides  getXmlAttributeOverrides( System.Xml.XmlNode pNode)
		{
			XmlAttributeOverrides attrOverrides = base.getXmlAttributeOverrides( pNode );

			// If the XML has no FilterVersion text, an empty XmlAttributes override drops
			// [XmlAttribute], so FormatString is read as a child element instead.
			if( pNode.InnerXml.IndexOf("FilterVersion") < 0)
				attrOverrides.Add( typeof(BaseFormatterFilter), "FormatString", 
					new System.Xml.Serialization.XmlAttributes() );

			return attrOverrides;
		}

	}
}
