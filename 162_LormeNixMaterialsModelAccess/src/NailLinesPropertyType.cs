/*
 * Defines an integer-valued material property for the NailLines field, identified by a fixed GUID,
 * whose Create factory returns a new instance with ExternalUnits set to 1.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NailLinesPropertyType : IntegerPropertyType
	{
		public static Guid Id { get; } = new Guid("0E3AFF4D-F6ED-4379-9777-A00B04F7CD57");

		public override Guid PropertyTypeID => Id;

		public override string FieldName => "NailLines";

		public override string DisplayName => "LormeNixProperty_NailLines";

		public static NailLinesPropertyType Create()
		{
			return new NailLinesPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
