/*
 * Obsolete list of materials that adds nothing to List<IMaterial>; only its own code can construct
 * it.
 */
using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.Truss
{
	[Serializable]
	[Obsolete]
	public class MaterialDictionary : List<IMaterial>
	{
		private MaterialDictionary()
		{
		}
	}
}
