/*
 * Gives its subclasses the Bool property kind and wraps a bool value, together with what
 * DataHandle's converter returns for it and this type, in a BooleanCell.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class BooleanPropertyType : MaterialPropertyType
	{
		public override MaterialPropertyType.TypeEnum Type { get { return MaterialPropertyType.TypeEnum.Bool; } }

		public BooleanCell Convert(bool value)
		{
			return new BooleanCell(value, DataHandle.BooleanConverter(value, this));
		}
	}
}
