using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
	/// <summary>
	/// Multimedia file tag group based on Taglib-Sharp
	/// </summary>
	public class ImageTagPg : PropertyGroup
	{
		/// <summary>
		/// Image file to be processed.
		/// </summary>
		private TagLib.File mFile;

		/// <summary>
		/// The exception occured at the image file process.
		/// </summary>
		private Exception mException;

		/// <summary>
		/// Tag of the file. Work area used temporary.
		/// </summary>
		private TagLib.Tag mTag;

		/// <summary>
		/// Dictionary containing the altered values of the tags.
		/// </summary>
		private Dictionary<string, object> mCurValues = new Dictionary<string, object>();

		/// <summary>
		/// Dictionary containing the orginal values of the tags.
		/// </summary>
		private Dictionary<string, object> mOrgValues = new Dictionary<string, object>();

		/// <summary>
		/// Resets the group.
		/// Called at the beginning of the preview of the batch or at the selection of new file.
		/// Not called at the beginning of the apply operation.
		/// </summary>
		public override void OnPreviewStarted()
		{
			// Only pending edits are dropped; the original values read at init stay.
			mCurValues.Clear();
		}

		/// <summary>
		/// Opens the mRenameItem's file at the init phase.
		/// </summary>
		protected override void onInit()
		{
			mException = null;

			if (mRenameItem.IsFolder)
			{
				mException = new Exception("Image file data is not valid for folders");
			}
			else
			{
				if (!mRenameItem.Exists)
				{
					mException = RenameItemNotFoundException;
				}
				else
				{
					try
					{
						// Parse errors are stored in mException so GetValue reports them instead
						// of throwing.
						mFile = TagLib.File.Create(mRenameItem.FullPath);
						mTag = mFile.Tag;
						// Snapshot of every public Tag property by name; these become the original
						// values and the names valid as keys.
						readOrgValues();
					}
					catch (System.Exception e)
					{
						mException = e;
					}
				}
			}
		}

		/// <summary>
		/// Reads the initial values of the tags.
		/// </summary>
		private void readOrgValues()
		{
			PropertyInfo[] allProps = mTag.GetType().GetProperties();
			foreach (PropertyInfo info in allProps)
			{
				object value = info.GetValue(mTag, BindingFlags.Default, null, null, null);
				// Add throws on a repeated name, so a second init without clearing mOrgValues
				// would fail and be stored as the error.
				mOrgValues.Add(info.Name, value);
			}
		}

		/// <summary>
		/// Gets the appropriate requested value.
		/// </summary>
		/// <param name="pOriginal">if set to <c>true</c> [original].</param>
		/// <param name="pPropertyKey">The p property key.</param>
		/// <returns>The requested value.</returns>
		private object getInnerValue(bool pOriginal, string pPropertyKey)
		{
			object value;
			if (pOriginal == false)
			{
				// A pending edit takes priority; without one, the original value is used.
				if (mCurValues.TryGetValue(pPropertyKey, out value))
				{
					return value;
				}
			}
			if (mOrgValues.TryGetValue(pPropertyKey, out value))
			{
				return value;
			}
			// Unknown keys give null, which getTagValue turns into an empty string.
			return null;
		}

		/// <summary>
		/// Gets the appropriate value of the tag (original or current).
		/// </summary>
		/// <param name="pOriginal">if set to true, original value is returned, otherwise the current value.</param>
		/// <param name="pTag">The tag.</param>
		/// <param name="pDict">The dictionary containing the original or current values.</param>
		/// <param name="pPropertyKey">The property key.</param>
		/// <returns>The requested value.</returns>
		private object getTagValue(bool pOriginal, TagLib.Tag pTag, Dictionary<string, object> pDict, string pPropertyKey)
		{
			object value;
			// TagTypes is always read live from the tag, so it never returns a pending edit.
			if (pPropertyKey == "TagTypes")
			{
				var tagTypesStrs = (from TagLib.TagTypes tagType in (TagLib.TagTypes[])Enum.GetValues(typeof(TagLib.TagTypes))
								where tagType != TagLib.TagTypes.None && pTag.TagTypes.HasFlag(tagType)
								select Enum.GetName(typeof(TagLib.TagTypes), tagType));
				return String.Join(";", tagTypesStrs.ToArray());
			}

			value = getInnerValue(pOriginal, pPropertyKey);

			if (value == null)
			{
				return string.Empty;
			}

			// String arrays such as artist lists are shown joined with ';', the same separator
			// SetValue splits on.
			if (value is string[])
			{
				return string.Join(";", (string[])value);
			}

			return value;
		}

		/// <summary>
		/// Returns the value of the property at init (original property value of opened file).
		/// </summary>
		/// <param name="pPropertyKey">The p property key.</param>
		/// <returns>The value of the property requested.</returns>
		public override object GetInitialValue(string pPropertyKey)
		{
			if (pPropertyKey == null)
			{
				throw new ArgumentNullException("pPropertyKey");
			}

			// When an error is stored, every key returns that exception.
			if (pPropertyKey == "Error" || mException != null)
			{
				return mException;
			}

			return getTagValue(true, mTag, mOrgValues, pPropertyKey);
		}

		/// <summary>
		/// Returns the current value of the property.
		/// </summary>
		/// <param name="pPropertyKey">The identifier of the property.</param>
		/// <returns>
		/// The current value of the property.
		/// </returns>
		public override object GetValue(string pPropertyKey)
		{
			if (pPropertyKey == null)
			{
				throw new ArgumentNullException("pPropertyKey");
			}

			if (pPropertyKey == "Error" || mException != null)
			{
				return mException;
			}

			return getTagValue(false, mTag, mCurValues, pPropertyKey);
		}

		/// <summary>
		/// Sets the value of the property identified by property key.
		/// </summary>
		/// <param name="pPropertyKey">The identifier of the property.</param>
		/// <param name="Value">The new value.</param>
		public override void SetValue(string pPropertyKey, object Value)
		{
			object newValue;

			if (mException != null)
			{
				return;
			}

			// The key must be a public property of the Tag; otherwise GetProperty returns null and
			// this line throws.
			Type propType = mTag.GetType().GetProperty(pPropertyKey).PropertyType;

			if (propType.IsArray && propType.GetElementType() == typeof(string))
			{
				// array of strings
				newValue = ((string)Value).Split(';');
			}
			else if (propType.IsGenericType && propType.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				// nullable<T>
				Type innerType = propType.GetGenericArguments()[0];
				// Nullable properties are converted to their underlying type; an empty or
				// non-numeric string throws here.
				newValue = ((IConvertible)Value).ToType(innerType, null);
			}
			else
			{
				newValue = ((IConvertible)Value).ToType(propType, null);
			}

			// Only kept in memory; nothing reaches the file until Apply.
			mCurValues[pPropertyKey] = newValue;
		}

		/// <summary>
		/// Applys the values set for the tags.
		/// </summary>
		public override void Apply()
		{
			// Items with a load error, or that no longer exist, are skipped without any error.
			if (mException == null && mRenameItem.Exists == true)
			{
				foreach (KeyValuePair<string, object> propEntry in mCurValues)
				{
					mTag.GetType().GetProperty(propEntry.Key).SetValue(mTag, propEntry.Value, BindingFlags.Default, null, null, null);
				}

				// All pending edits are written in one save after every property has been set.
				mFile.Save();
			}
		}
	}
}
