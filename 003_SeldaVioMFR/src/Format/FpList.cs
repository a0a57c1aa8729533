/*
 * A lazily built singleton holding one instance of every concrete FormattingParameter subclass
 * that carries FormattingParameterInfoAttribute. These are found by scanning every type in the
 * assemblies loaded when Instance is first read. Each is created through its parameterless
 * constructor. The list is built once, so assemblies loaded later are not scanned.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;


namespace SeldaVio.MFR.Format
{
	public sealed class FpList
	{

		private static FpList mInstance;

		private FormattingParameter[] mList;


		public static FpList Instance
		{
			get{
                
                if (mInstance == null)
                {
                    mInstance = new FpList();
                }
                return mInstance;
			}
		}

		private FpList()
		{
			
			ArrayList l = new ArrayList();
			foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach(Module m in a.GetModules(false))
					foreach(Type t in m.GetTypes())
					{
						if(t.IsAbstract)
							continue;

						if (!t.IsSubclassOf(typeof(FormattingParameter))) //Is It a FP?
							continue;

                        if (FormattingParameterInfoAttribute.GetFPInfo(t) == null)
                            continue;

						l.Add(FormattingParameter.CreateFormattingParameterFromType(t));
					}
			this.mList = (FormattingParameter[])l.ToArray(typeof(FormattingParameter));
		}

		public FormattingParameter[] List
		{
			get{ return mList; }
		}

	}


}
