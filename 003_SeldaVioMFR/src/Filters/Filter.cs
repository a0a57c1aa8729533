using System;
using System.Windows.Forms;

using SeldaVio.MFR.Props;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Filters
{
	/// <summary>
	/// Base class to all filters
	/// </summary>
	public abstract class Filter
	{
		/// <summary>
		/// Filter instance name (as specified by user)
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public string InstanceName
		{
			get	{ return mName; }
			set { mName = value; }
		}
		private string mName;

		/// <summary>
		/// Defaults to 1; it is serialized with the filter's XML, unlike InstanceName.
		/// </summary>
		private int mFilterVersion = 1;


		public int FilterVersion
		{
			get { return mFilterVersion; }
			set { mFilterVersion = value; }
		}

		/// <summary>
		/// Gets or sets what part of the file name to apply
		/// </summary>
		public ApplyTarget ApplyTarget
		{
			get { return mApplyTarget; }
			set { mApplyTarget = value; }
		}

		/// <summary>
		/// A null target means the filter picks its own part of the name; the constructor sets a
		/// non-null target, so this holds only after ApplyTarget is set to null.
		/// </summary>
		public bool IsCustomApply { get { return mApplyTarget == null; } }

		/// <summary>
		/// True if this filter is enabled, false otherwise
		/// </summary>
		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}
		private bool mEnabled = true;

		/// <summary>
		/// Called only once before the Apply process begins.
		/// </summary>
		public virtual void Apply() { }

		/// <summary>
		/// If IsCustomApply is false, mApplyTarget is used to determine what part of the
		/// file name will be sent to Apply in CurrentName.
		/// </summary>
		/// <param name="CurrentName">Portion of the file name to rename</param>
		public abstract void Apply(ref string CurrentName);

		/// <summary>
		/// This method is called before the rename process starts for each group
		/// </summary>
		public virtual void BeforeGroupApply() { }

		/// <summary>
		/// This method is called after the rename process is done for each group
		/// </summary>
		public virtual void AfterGroupApply() { }

		public virtual void BeforeApply() { }
		public virtual void AfterApply() { }

		public Filter()
		{
			// Shouldn't be null
			mApplyTarget = new ApplyTarget();
		}

		/// <summary>
		/// Every filter reads the single process-wide context, so filters must run on one item at a
		/// time.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IFilterApplyContext FilterApplyContext
		{
			get	{ return ApplyContext.Current; }
		}

		/// <summary>
		/// The editor is built once and cached; later calls return the same control.
		/// </summary>
		public virtual Control GetEditor()
		{
			if (mEditor == null)
				mEditor = CreateEditor();

			return mEditor;
		}

		protected abstract Control CreateEditor();
		protected Control mEditor;
		protected ApplyTarget mApplyTarget;
		[System.Xml.Serialization.XmlIgnore]
		public bool TempDisabled = false;
		[System.Xml.Serialization.XmlIgnore]
		public bool TempDisabledOneFile = false;
		[System.Xml.Serialization.XmlIgnore]
		public int ApplyStage = 0;	// control order of apply method for filters

		public event System.EventHandler Changed;
		public void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// The declaration is dropped so the result can be embedded inside the &lt;Filter&gt;
		/// element of a project file.
		/// </summary>
		public virtual string Save()
		{
			System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(GetType());
			System.IO.StringWriter sw = new System.IO.StringWriter();
			xs.Serialize(sw, this);

			// Clean extra <?xml...> tag without use of regex
			System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
			xd.PreserveWhitespace = true;
			xd.LoadXml(sw.ToString());
			return xd.DocumentElement.OuterXml;
		}

		/// <summary>
		/// Writes &lt;Filter InstanceName=... FullType=...&gt; around the filter's own XML;
		/// LoadFilter expects exactly this shape, with a single child element.
		/// </summary>
		public void SaveBaseFilter(System.Xml.XmlWriter xw)
		{
			xw.WriteStartElement("Filter");
			xw.WriteAttributeString("InstanceName", InstanceName);
			xw.WriteAttributeString("FullType", this.GetType().ToString());

			// Write filter seriealized xml inside <Filter>
			xw.WriteRaw(Save());

			xw.WriteEndElement();
		}

		/// <summary>
		/// Subclasses can inspect the node and return overrides to read XML written in an older
		/// layout.
		/// </summary>
		protected virtual System.Xml.Serialization.XmlAttributeOverrides getXmlAttributeOverrides(System.Xml.XmlNode pNode)
		{
			return new System.Xml.Serialization.XmlAttributeOverrides();
		}

		public virtual Filter Load(System.Xml.XmlNode node)
		{
			if (node == null)
				throw new ArgumentNullException("node");

			System.Xml.Serialization.XmlAttributeOverrides ao = getXmlAttributeOverrides(node);
			return Load(node, ao);
		}

		/// <summary>
		/// Returns a new instance; the filter this is called on is used only for its type.
		/// </summary>
		protected virtual Filter Load(System.Xml.XmlNode node, System.Xml.Serialization.XmlAttributeOverrides pOverrides)
		{
			System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(GetType(), pOverrides);

			System.IO.StringReader sr = new System.IO.StringReader(node.OuterXml);
			return (Filter)xs.Deserialize(new System.Xml.XmlTextReader(sr));
		}

		/// <summary>
		/// The &lt;Filter&gt; node must have exactly one child node, so whitespace or comment nodes
		/// inside it make loading fail.
		/// </summary>
		public static Filter LoadFilter(System.Xml.XmlNode FilterNode)
		{
			// Load a filter from a <Filter> node in project file
			if (FilterNode.ChildNodes.Count != 1)
				throw new Exception("Filter Node is not valid. Inner Filter Node not found");

			System.Xml.XmlNode FilterDataNode = FilterNode.ChildNodes[0];

			System.Xml.XmlAttribute FilterTypeAttr = FilterNode.Attributes["FullType"];
			if (FilterTypeAttr == null)
				throw new Exception("Filter Node is not valid. Type not found");

			System.Xml.XmlAttribute InstanceNameAttr = FilterNode.Attributes["InstanceName"];
			if (InstanceNameAttr == null)
				throw new Exception("Filter Node is not valid. InstanceName not found");

			Filter f = Filter.CreateFilterFromType(FilterTypeAttr.Value).Load(FilterDataNode);
			// InstanceName is XmlIgnore'd, so it is restored from the wrapper attribute after
			// deserializing.
			f.InstanceName = InstanceNameAttr.Value;

			return f;
		}

		// Return the FilterInfo for this instance
		public FilterInfoAttribute GetFilterInfo()
		{
			return FilterInfoAttribute.GetFilterInfo(GetType());
		}

		/// <summary>
		/// The type needs a public parameterless constructor, or InvokeMember throws.
		/// </summary>
		public static Filter CreateFilterFromType(Type FilterType)
		{
			if (FilterType == null)
				throw new ArgumentNullException("FilterType");

			// Return the new filter (cast to Filter object)
			object f = FilterType.InvokeMember(null, System.Reflection.BindingFlags.CreateInstance, null, null, new object[0]);
			return (Filter)f;
		}

		/// <summary>
		/// Searches only assemblies already loaded in the AppDomain, so a filter in an unloaded
		/// assembly is not found; the first match wins. Returns null when no assembly has the type.
		/// </summary>
		private static Type GetFilterTypeFromString(string FilterTypeStr)
		{
			Type res = null;
			System.Reflection.Assembly[] sa = AppDomain.CurrentDomain.GetAssemblies();
			foreach (System.Reflection.Assembly an in sa)
			{
				res = an.GetType(FilterTypeStr);
				if (res != null)
					break;
			}

			return res;
		}

		// Create a filter given a string
		public static Filter CreateFilterFromType(string FilterType)
		{
			if (FilterType == null)
				throw new ArgumentNullException("FilterType");

			// Backward supported format for old filters, will become obselete in the future
			if (FilterType == "SeldaVio.MFR.Filters.ID3RemoverFilter")
				FilterType = "SeldaVio.MFR.Filters.Filters.Audio.AudioTagRemoverFilter.AudioTagRemoverFilter";
			else if (FilterType == "SeldaVio.MFR.Filters.ID3SetterFilter")
				FilterType = "SeldaVio.MFR.Filters.Filters.Audio.AudioTagSetterFilter.AudioTagSetterFilter";

			// Get the type from the string
			Type t = GetFilterTypeFromString(FilterType);
			if (t == null)
				throw new ArgumentException("Filter not found: " + FilterType);

			// Create filter
			return Filter.CreateFilterFromType(t);
		}

		/// <summary>
		/// Preview is not used; the result is the same for preview and real runs.
		/// </summary>
		public bool IsFilterActive(bool Preview)
		{
			return Enabled && !TempDisabled && !TempDisabledOneFile;
		}
	} // ~Filter
}
