/*
 * Serializable typed list of Damage entries; all behaviour comes from ExtendedList.
 */
using System;

using LormeNix.Defaults;

namespace LormeNix.Parts
{
	[Serializable]
	public class DamageList : ExtendedList<Damage>
	{
		#region Constructor
		public DamageList()
		{
		}
		#endregion
	}
}
