/*
 * Defines a real-valued material property for the MaxLength field, identified by a fixed GUID,
 * with static factories that set ExternalUnits on each new instance they return.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class MaxLengthPropertyType : RealPropertyType
	{
		public static Guid Id { get; } = new Guid("5E9BBC54-D273-4135-A17B-8098C15209C2");

		public override Guid PropertyTypeID => Id;

		public override string FieldName => "MaxLength";

		public override string DisplayName => "LormeNixProperty_MaxLength";

		public static MaxLengthPropertyType Create()
		{
			// Defaults ExternalUnits to 0, whereas several sibling property types set 1 in their
			// Create.
			return Create(0);
		}

		public static MaxLengthPropertyType Create(int externalUnits)
		{
			return new MaxLengthPropertyType
			{
				ExternalUnits = externalUnits
			};
		}
	}
}
