/*
 * Walks an item list and raises IterationOccurred for each item in order. A handler exception
 * stops the walk and is rethrown as FormattingException naming the parameter and its format
 * string.
 */
using System;
using System.Collections;

namespace SeldaVio.MFR.Format
{
	internal sealed class FpIterator
	{
		public event IterationOccurredEventHandler IterationOccurred;

		public void Iterate(ArrayList FpList)
		{


			foreach(Object o in FpList)
			{

				try
				{
					if(IterationOccurred != null)
						IterationOccurred(o);
				}
				catch(Exception ex)
				{
					FormattingParameter fp = (FormattingParameter)o;
					throw new FormattingException(fp.FormattingParameterInfo.Name + " " + fp.ToString()
						+ " formatting parameter error: \n" + ex.Message, ex);
				}
			}

		}

	}
}
