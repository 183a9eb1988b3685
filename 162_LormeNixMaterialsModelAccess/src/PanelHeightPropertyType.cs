/*
 * Defines a real-valued material property for the PanelHeight field, keyed by a private fixed
 * GUID, and Create returns a fresh instance with ExternalUnits set to 1 each time.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class PanelHeightPropertyType : RealPropertyType
	{
		private static readonly Guid _id = new Guid("7DDD30A8-204B-4025-BA1A-91BB22B66949");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "PanelHeight";

		public override string DisplayName => "LormeNixProperty_PanelHeight";

		public static PanelHeightPropertyType Create()
		{
			return new PanelHeightPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
