/*
 * Abstract description of a property group. Subclasses fill mID, mName and mPropInfos in Init;
 * EndInit then checks those fields and indexes the properties by key for GetPropertyInfo. Groups
 * are ordered by OrderValue through CompareTo.
 */
using System;
using System.Collections;
using SeldaVio.MFR.Items;
using SeldaVio.MFR.Apply;

namespace SeldaVio.MFR.Props
{
	public abstract class PropGroupInfo : IComparable
	{
		/// <summary>
		/// sets the mID and mPropInfos fields
		/// </summary>
		public abstract void Init();

		public abstract PropertyGroup CreatePropertyGroup();

		protected string mID;
		protected string mName;
		protected double mOrderValue;

		protected PropInfo[] mPropInfos;

		private Hashtable htProps;

		/// <summary>
		/// Returns false without building the index when any required field is missing or there are
		/// no properties. Until it succeeds, htProps stays null and GetPropertyInfo cannot be used.
		/// A duplicate key keeps the later PropInfo.
		/// </summary>
		public bool EndInit()
		{
			if (mID == null)
				return false;

			if (mName == null)
				return false;

			if (mPropInfos == null || mPropInfos.Length == 0)
				return false;

			// insert the properties of the group in a hashtable 
			htProps = new Hashtable(mPropInfos.Length);
			foreach (PropInfo pi in mPropInfos)
				htProps[pi.Key] = pi;

			return true;	
		}

		public string ID
		{
			get{return mID;}
		}

		public string Name
		{
			get{return mName;}
		}

		public double OrderValue
		{
			get{return mOrderValue;}
		}

		public PropInfo[] PropInfos
		{
			get{return mPropInfos;}
		}

		public PropInfo GetPropertyInfo(string ID)
		{
			return (PropInfo)htProps[ID];
		}

		public override string ToString()
		{
			return Name;
		}
		
		/// <summary>
		/// Equal OrderValues compare as 0; a non-group argument throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (!(obj is PropGroupInfo))
				throw new System.ArgumentException("Compare value must be PropertyGroupInfo");
			
			double NewVal = ((PropGroupInfo)obj).OrderValue;

			if (mOrderValue > NewVal)
				return 1;
				
			if (mOrderValue == NewVal)
				return 0;
			
			return -1;
		}
	}
}
