/*
 * Defines a real-valued material property for the MinFastenerPenetration field, identified by a
 * fixed GUID.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class MinFastenerPenetrationPropertyType : RealPropertyType
	{
		public static Guid Id { get; } = new Guid("F0991910-CAAC-4BA8-AB55-8D16F2F4F371");

		public override Guid PropertyTypeID => Id;

		public override string FieldName => "MinFastenerPenetration";

		public override string DisplayName => "LormeNixProperty_MinFastenerPenetration";

		public static MinFastenerPenetrationPropertyType Create()
		{
			// Each call builds a new instance with ExternalUnits set to 1; no instance is cached
			// or shared.
			return new MinFastenerPenetrationPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
