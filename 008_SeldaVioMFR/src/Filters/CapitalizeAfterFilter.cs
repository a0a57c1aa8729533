/*
 * Defines a rename filter that uppercases each letter whose preceding character is in CharList,
 * handing the work to FilterUtils.CapitalizeAfter. CreateEditor builds a
 * CapitalizeAfterFilterEditor bound to this same instance, so edits made there change CharList
 * directly. getXmlAttributeOverrides changes how CharList is read from XML, depending on the XML
 * being loaded.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace SeldaVio.MFR.Filters {
    /// <summary>
    /// Uppercases each letter whose preceding character appears in a defined list
    /// </summary>
    [FilterInfoAttribute(
     "Capitalize After",
     "Case",
     "Uppercase each letter which it's preceding character appears at a defined list. Any other letter is left unchanged.",
     "capafterfilter.html",
     15d)]
    public class CapitalizeAfterFilter : Filter
    {
        /// <summary>
        /// Default set of trigger characters, serialized as an XML attribute on the filter element.
        /// </summary>
        [XmlAttribute]
        public string CharList = ",!()[]{};-";
        #region Constuctors
        public CapitalizeAfterFilter() {}
        #endregion

        #region Member functions
        public override void Apply(ref string CurrentName)
        {
            CurrentName = FilterUtils.CapitalizeAfter(CurrentName, CharList);
        }

        #region Filter member functions
        protected override Control CreateEditor() {
            return new CapitalizeAfterFilterEditor(this);
        }

        protected override XmlAttributeOverrides getXmlAttributeOverrides(XmlNode pNode)
        {
            XmlAttributeOverrides val = base.getXmlAttributeOverrides(pNode);
            // If the node's XML contains no "FilterVersion" text, CharList is remapped with empty
            // XmlAttributes. That drops the [XmlAttribute] mapping, so the serializer reads
            // CharList as a child element instead.
            if (pNode.InnerXml.IndexOf("FilterVersion") < 0) {
                val.Add(base.GetType(), "CharList", new XmlAttributes());
            }
            return val;
        }
        #endregion
        #endregion
    }
}
