/*
 * Builds a format string from a prefix, a parameter name in angle brackets and a suffix, then lets
 * BaseFormatterFilter build and run the formatter from it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using SeldaVio.MFR.Props;
using SeldaVio.MFR.Format;

namespace SeldaVio.MFR.Filters
{
	public abstract class FPFilter : BaseFormatterFilter
	{
		[XmlAttribute] public string FPString = string.Empty;
		[XmlAttribute] public string Prefix = string.Empty;
		[XmlAttribute] public string Suffix = string.Empty;

		protected FPFilter()
		{
		}
	
		public override void BeforeGroupApply()
		{
			// Must run before the base call, which builds the Formatter from FormatString, and it
			// overwrites any FormatString set elsewhere: Prefix "a", FPString "counter", Suffix
			// "b" gives "a<counter>b".
			this.FormatString = Prefix + "<" + FPString + ">" + Suffix;

			base.BeforeGroupApply ();
		}

		protected override System.Xml.Serialization.XmlAttributeOverrides  getXmlAttributeOverrides( System.Xml.XmlNode pNode)
		{
			XmlAttributeOverrides attrOverrides = base.getXmlAttributeOverrides( pNode );

			if( pNode.InnerXml.IndexOf("FilterVersion") < 0 )
			{
				attrOverrides.Add( this.GetType(), "FPString", new System.Xml.Serialization.XmlAttributes() );
				attrOverrides.Add( this.GetType(), "Prefix", new System.Xml.Serialization.XmlAttributes() );
				attrOverrides.Add( this.GetType(), "Suffix", new System.Xml.Serialization.XmlAttributes() );
			}

			return attrOverrides;
		}
	}
}
