/*
 * Defines an integer material property for the NumberOfHoles field by deriving directly from
 * MaterialPropertyType and declaring its TypeEnum as Int.
 */
using System;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NumberOfHolesPropertyType : MaterialPropertyType
	{
		public static Guid Id { get; } = new Guid("F5EA62F5-DEA9-41F2-84D7-7C7C3A880326");

		public override Guid PropertyTypeID => Id;

		public override MaterialPropertyType.TypeEnum Type => MaterialPropertyType.TypeEnum.Int;

		public override string FieldName => "NumberOfHoles";

		public override string DisplayName => "LormeNixProperty_NumberOfHoles";

		public IntegerCell Convert(int value)
		{
			// Pairs the raw value with this property type, so a call like Convert(4) yields an
			// IntegerCell for the value 4 tied to this instance.
			return new IntegerCell(value, this);
		}
	}
}
