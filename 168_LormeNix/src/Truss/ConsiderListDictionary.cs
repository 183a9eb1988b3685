using System;
using System.Collections.Generic;


namespace LormeNix.Truss
{
	/// <summary>
	/// Structure that holds ConsiderList data based upon design data.
	/// </summary>
	[Serializable]
	[Obsolete]
	public class ConsiderListDictionary : List<ConsiderListSaveData>
	{
		/// <summary>
		/// Kept only so old files still deserialize; holds no data.
		/// </summary>
		private ConsiderListDictionary()
		{
		}
	}

	[Serializable]
	public class ConsiderListSaveData
	{
		private ConsiderListSaveData()
		{
		}
	}
}
