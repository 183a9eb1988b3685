/*
 * Gives subclasses the Enum property kind, has each name the enum type it uses, and turns an enum
 * value into a string through DataHandle.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
	public abstract class EnumPropertyType : MaterialPropertyType
	{
		public override MaterialPropertyType.TypeEnum Type { get { return MaterialPropertyType.TypeEnum.Enum; } }
		public abstract Type EnumForm { get; }

		public string Convert(Enum value)
		{
			return DataHandle.EnumConverter(value, this);
		}
	}
}
