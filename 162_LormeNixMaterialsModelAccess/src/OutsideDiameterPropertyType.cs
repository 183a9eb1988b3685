/*
 * Defines a real-valued material property for the OutsideDiameter field, keyed by a private fixed
 * GUID, with a Create factory.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class OutsideDiameterPropertyType : RealPropertyType
	{
		private static readonly Guid _id = new Guid("68836E4A-89A8-478B-BEE6-1DF62B560949");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "OutsideDiameter";

		public override string DisplayName => "LormeNixProperty_OutsideDiameter";

		public static OutsideDiameterPropertyType Create()
		{
			// ExternalUnits is set to 0 here, unlike most sibling property types, which set 1.
			return new OutsideDiameterPropertyType
			{
				ExternalUnits = 0
			};
		}
	}
}
