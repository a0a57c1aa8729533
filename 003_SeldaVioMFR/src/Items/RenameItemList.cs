using System;
using System.Collections;
using System.Threading;
using SeldaVio.MFR.Apply;
using SeldaVio.MFR.Filters;
using SeldaVio.MFR.Props;

namespace SeldaVio.MFR.Items
{
	/// <summary>
	/// Raised per item by Apply; for ApplyConfirm true applies the item, for ApplyProgress true
	/// stops the apply.
	/// </summary>
	public delegate bool ApplyProgressHandler(object Sender, int Index, RenameItem ri, Log log);

	/// <summary>
	/// The items of a session. The preview runs Context.Current.AppliedFilters over every item on a
	/// thread of its own; Apply makes the previewed changes permanent.
	/// </summary>
	public class RenameItemList : CollectionBase, IRenameItemList
	{
		public event ApplyProgressHandler ApplyProgress;
		public event ApplyProgressHandler ApplyConfirm;

		private Thread mCalcThread;
		private bool mStopCalc;
		private bool mIsPreview;
		private Log mUndoLog;

		/// <summary>
		/// The log of the last Apply; null before the first.
		/// </summary>
		public Log UndoLog
		{
			get { return mUndoLog; }
		}

		public IRenameItem GetItem(int index)
		{
			return (IRenameItem)InnerList[index];
		}

		public void InsertListAt(RenameItemList List, int Index)
		{
			InnerList.InsertRange(Index, List);
		}

		/// <summary>
		/// Orders the items by the original values of the fields, the first field first; items
		/// that all fields find equal keep their order.
		/// </summary>
		public void Sort(SortField[] Fields)
		{
			Hashtable order = new Hashtable();
			for (int i = 0; i < InnerList.Count; i++)
				order[InnerList[i]] = i;
			InnerList.Sort(new ItemComparer(Fields, order));
		}

		private class ItemComparer : IComparer
		{
			private SortField[] mFields;
			private Hashtable mOrder;

			public ItemComparer(SortField[] Fields, Hashtable Order)
			{
				mFields = Fields;
				mOrder = Order;
			}

			public int Compare(object x, object y)
			{
				RenameItem a = (RenameItem)x;
				RenameItem b = (RenameItem)y;
				foreach (SortField f in mFields)
				{
					object va = a.GetPropStatus(f.PropertyGroupID, f.PropertyID).GetValue(false);
					object vb = b.GetPropStatus(f.PropertyGroupID, f.PropertyID).GetValue(false);
					PropInfo pi = PropGroupList.Instance.GetPropGroupInfo(f.PropertyGroupID).GetPropertyInfo(f.PropertyID);
					int res = CompareValues(va, vb, pi != null && pi.UseNumericSort);
					if (res != 0)
						return f.Descending ? -res : res;
				}
				return ((int)mOrder[x]).CompareTo((int)mOrder[y]);
			}

			/// <summary>
			/// Numeric fields compare as numbers when both texts are numbers, values of one
			/// comparable type by that type, and all else by text, ignoring case.
			/// </summary>
			private static int CompareValues(object a, object b, bool Numeric)
			{
				string sa = Convert.ToString(a);
				string sb = Convert.ToString(b);
				double da, db;
				if (Numeric && double.TryParse(sa, out da) && double.TryParse(sb, out db))
					return da.CompareTo(db);

				if (a is IComparable && b != null && a.GetType() == b.GetType())
					return ((IComparable)a).CompareTo(b);

				return string.Compare(sa, sb, true);
			}
		}

		/// <summary>
		/// Starts computing the new names on a thread of its own, after stopping a computation that
		/// still runs. IsPreview goes to the filters in RenameInfo; false when the names are
		/// applied as computed, as the console does.
		/// </summary>
		public void StartCalcPreview(bool IsPreview)
		{
			if (CalcingPreview)
			{
				mStopCalc = true;
				mCalcThread.Join();
			}

			mStopCalc = false;
			mIsPreview = IsPreview;
			mCalcThread = new Thread(new ThreadStart(CalcPreview));
			mCalcThread.IsBackground = true;
			// Formatting parameters such as the clipboard's need a single-threaded apartment.
			mCalcThread.SetApartmentState(ApartmentState.STA);
			mCalcThread.Start();
		}

		public bool CalcingPreview
		{
			get { return mCalcThread != null && mCalcThread.IsAlive; }
		}

		/// <summary>
		/// Waits up to Milliseconds for the computation to end.
		/// </summary>
		public void WaitForCalc(int Milliseconds)
		{
			if (mCalcThread != null)
				mCalcThread.Join(Milliseconds);
		}

		/// <summary>
		/// Runs the active filters over the items: BeforeGroupApply of each, every item, then
		/// AfterGroupApply of each filter whose BeforeGroupApply was called. A group error becomes
		/// the preview error of every item.
		/// </summary>
		private void CalcPreview()
		{
			ArrayList filters = new ArrayList();
			foreach (Filter f in Context.Current.AppliedFilters)
				if (f.IsFilterActive(mIsPreview))
					filters.Add(f);

			ApplyContext.Current.RenameInfo = new RenameInfo(this, mIsPreview);

			FilterError groupError = null;
			int started = 0;
			try
			{
				while (started < filters.Count)
					((Filter)filters[started++]).BeforeGroupApply();

				foreach (RenameItem ri in InnerList)
				{
					if (mStopCalc)
						break;
					CalcItem(ri, filters);
				}
			}
			catch (Exception ex)
			{
				groupError = new FilterError(ex.Message, ex);
			}

			for (int i = 0; i < started; i++)
			{
				try
				{
					((Filter)filters[i]).AfterGroupApply();
				}
				catch (Exception ex)
				{
					if (groupError == null)
						groupError = new FilterError(ex.Message, ex);
				}
			}

			if (groupError != null)
				foreach (RenameItem ri in InnerList)
					ri.PreviewError = groupError;
		}

		/// <summary>
		/// Runs the filters in order over one item. Custom-apply filters change the item through
		/// Apply(); the others get their target's part of the value. Each BeforeApply is matched by
		/// an AfterApply, in reverse order, after the last filter, so a filter's settings hold for
		/// the filters after it; only where the filter's target part is missing does it get no
		/// Apply and no AfterApply. The first error stops the item and becomes its preview error,
		/// before the groups' own.
		/// </summary>
		private void CalcItem(RenameItem ri, ArrayList filters)
		{
			ApplyContext.Current.RenameItem = ri;
			ri.PreviewError = null;
			Stack begun = new Stack();
			try
			{
				ri.OnPreviewStarted();
				foreach (Filter f in filters)
				{
					begun.Push(f);
					f.BeforeApply();
					if (f.IsCustomApply)
					{
						f.Apply();
						continue;
					}

					string name, prefix, suffix;
					f.ApplyTarget.GetValue(out name, out prefix, out suffix);
					// No such range or token in this value: the filter leaves it as it is, and with no
					// Apply it gets no AfterApply.
					if (name == null)
					{
						begun.Pop();
						continue;
					}
					f.Apply(ref name);
					f.ApplyTarget.SetValue(name, prefix, suffix);
				}
			}
			catch (Exception ex)
			{
				ri.PreviewError = new FilterError(ex.Message, ex);
			}

			while (begun.Count > 0)
			{
				try
				{
					((Filter)begun.Pop()).AfterApply();
				}
				catch (Exception ex)
				{
					if (ri.PreviewError == null)
						ri.PreviewError = new FilterError(ex.Message, ex);
				}
			}

			try
			{
				FilterError fe = ri.OnPreviewEnd();
				if (ri.PreviewError == null && fe.IsError)
					ri.PreviewError = fe;
			}
			catch (Exception ex)
			{
				if (ri.PreviewError == null)
					ri.PreviewError = new FilterError(ex.Message, ex);
			}
		}

		/// <summary>
		/// With Preview true counts the items with a preview error, else the items whose last
		/// Apply failed.
		/// </summary>
		public int GetErrorCount(bool Preview)
		{
			int count = 0;
			if (Preview)
			{
				foreach (RenameItem ri in InnerList)
					if (ri.PreviewError != null)
						count++;
			}
			else if (mUndoLog != null)
			{
				foreach (LogDataEntry entry in mUndoLog.LogData)
					if (entry.Error != null)
						count++;
			}
			return count;
		}

		/// <summary>
		/// Counts the items without preview error that have a changed property.
		/// </summary>
		public int GetChangedCount()
		{
			int count = 0;
			foreach (RenameItem ri in InnerList)
				if (ri.PreviewError == null && ri.IsChanged())
					count++;
			return count;
		}

		/// <summary>
		/// Applies the changed items without preview error, in list order, into a new UndoLog:
		/// ApplyConfirm decides per item, the item's changed groups are applied and logged, then
		/// ApplyProgress is raised. Items with a preview error are skipped but still reported.
		/// </summary>
		public void Apply()
		{
			mUndoLog = new Log();
			for (int i = 0; i < Count; i++)
			{
				RenameItem ri = (RenameItem)InnerList[i];
				if (ri.PreviewError == null)
				{
					if (!ri.IsChanged())
						continue;
					if (ApplyConfirm != null && !ApplyConfirm(this, i, ri, mUndoLog))
						continue;
					mUndoLog.LogData.Add(ri.Apply());
				}

				if (ApplyProgress != null && ApplyProgress(this, i, ri, mUndoLog))
					break;
			}
		}
	}
}
