/*
 * Defines a real-valued material property for the NominalFrameSpan field, keyed by a private fixed
 * GUID, and Create returns a fresh instance with ExternalUnits set to 1 on each call.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NominalFrameSpanPropertyType : RealPropertyType
	{
		private static readonly Guid _id = new Guid("CBB18439-DFF3-4812-A6CB-F6339DA63FE2");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "NominalFrameSpan";

		public override string DisplayName => "LormeNixProperty_NominalFrameSpan";

		public static NominalFrameSpanPropertyType Create()
		{
			return new NominalFrameSpanPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
