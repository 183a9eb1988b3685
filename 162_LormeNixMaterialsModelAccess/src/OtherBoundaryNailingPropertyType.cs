/*
 * Defines a real-valued material property for the OtherBoundaryNailing field, identified by a
 * public static GUID, and Create returns a fresh instance with ExternalUnits set to 1 on each
 * call.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class OtherBoundaryNailingPropertyType : RealPropertyType
	{
		public static Guid Id { get; } = new Guid("EC1B7116-6D56-4A8F-BE98-CD3EF2EA8930");

		public override Guid PropertyTypeID => Id;

		public override string FieldName => "OtherBoundaryNailing";

		public override string DisplayName => "LormeNixProperty_OtherBoundaryNailing";

		public static OtherBoundaryNailingPropertyType Create()
		{
			return new OtherBoundaryNailingPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
