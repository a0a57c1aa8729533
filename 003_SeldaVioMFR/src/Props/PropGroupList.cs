using System;
using System.Collections;
using System.Reflection;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Lazily built singleton holding one initialized info of each concrete PropGroupInfo type,
	/// by group ID. Only assemblies loaded at first access are scanned.
	/// </summary>
	public sealed class PropGroupList
	{
		private static PropGroupList mInstance;

		private Hashtable mInfos = new Hashtable();

		public static PropGroupList Instance
		{
			get
			{
				if (mInstance == null)
					mInstance = new PropGroupList();
				return mInstance;
			}
		}

		private PropGroupList()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Module m in a.GetModules(false))
					foreach (Type t in m.GetTypes())
					{
						if (t.IsAbstract || !t.IsSubclassOf(typeof(PropGroupInfo)))
							continue;

						PropGroupInfo info = (PropGroupInfo)Activator.CreateInstance(t);
						info.Init();
						// An info that EndInit rejects can't be looked up, so it is left out.
						if (info.EndInit())
							mInfos[info.ID] = info;
					}
		}

		/// <summary>
		/// Returns null for an unknown ID.
		/// </summary>
		public PropGroupInfo GetPropGroupInfo(string ID)
		{
			return (PropGroupInfo)mInfos[ID];
		}
	}
}
