/*
 * Property subtype that adds no state or behavior of its own.
 */
#region Using Directives

using System;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public sealed class LabelProperty : Property
	{
		public LabelProperty(int? id = null) : base(id)
		{
		}
	}
}
