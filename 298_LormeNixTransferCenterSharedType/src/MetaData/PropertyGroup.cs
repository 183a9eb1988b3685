/*
 * Container property whose children may be any IProperty; it adds no behavior itself.
 */
#region Using Directives

using System;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public sealed class PropertyGroup : ContainerProperty<IProperty>
	{
		public PropertyGroup(int? id = null) : base(id)
		{
		}
	}
}
