using System;
using System.IO;
using System.Xml;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Items;

namespace SeldaVio.MFR.Presets
{
	/// <summary>
	/// A saved set of filters and sort fields. The file is a &lt;Preset&gt; element holding
	/// &lt;Filter&gt; nodes as Filter.SaveBaseFilter writes them, in run order, then optional
	/// &lt;SortField PropertyGroupID= PropertyID= Descending=&gt; nodes. The name is the file name
	/// without extension.
	/// </summary>
	public class Preset
	{
		private string mFileName;
		public FilterList FilterList = new FilterList();

		/// <summary>
		/// Null when the preset sorts nothing.
		/// </summary>
		public SortField[] SortFields;

		public Preset(string FileName)
		{
			mFileName = FileName;
		}

		public string Name
		{
			get { return Path.GetFileNameWithoutExtension(mFileName); }
		}

		public void Load()
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			doc.Load(mFileName);

			FilterList = new FilterList();
			foreach (XmlNode node in doc.DocumentElement.SelectNodes("Filter"))
				FilterList.Add(Filter.LoadFilter(node));

			XmlNodeList sortNodes = doc.DocumentElement.SelectNodes("SortField");
			SortFields = null;
			if (sortNodes.Count > 0)
			{
				SortFields = new SortField[sortNodes.Count];
				for (int i = 0; i < sortNodes.Count; i++)
				{
					XmlElement e = (XmlElement)sortNodes[i];
					SortFields[i] = new SortField(e.GetAttribute("PropertyGroupID"), e.GetAttribute("PropertyID"),
						e.GetAttribute("Descending") == "true");
				}
			}
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(mFileName)));
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter xw = XmlWriter.Create(mFileName, settings))
			{
				xw.WriteStartElement("Preset");
				foreach (Filter f in FilterList)
					f.SaveBaseFilter(xw);
				if (SortFields != null)
					foreach (SortField sf in SortFields)
					{
						xw.WriteStartElement("SortField");
						xw.WriteAttributeString("PropertyGroupID", sf.PropertyGroupID);
						xw.WriteAttributeString("PropertyID", sf.PropertyID);
						xw.WriteAttributeString("Descending", sf.Descending ? "true" : "false");
						xw.WriteEndElement();
					}
				xw.WriteEndElement();
			}
		}
	}
}
