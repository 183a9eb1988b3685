/*
 * Defines a real-valued material property for the PanelThickness field, keyed by a private fixed
 * GUID, and Create returns a fresh instance with ExternalUnits set to 1 on each call.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class PanelThicknessPropertyType : RealPropertyType
	{
		private static readonly Guid _id = new Guid("4F4A893F-2487-472B-ACA0-61D193F609F5");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "PanelThickness";

		public override string DisplayName => "LormeNixProperty_PanelThickness";

		public static PanelThicknessPropertyType Create()
		{
			return new PanelThicknessPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
