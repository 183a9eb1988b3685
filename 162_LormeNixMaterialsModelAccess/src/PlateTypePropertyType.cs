/*
 * Defines a string-valued material property for the PlateType field, identified by a fixed GUID,
 * and has no factory, so instances are made with new.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class PlateTypePropertyType : StringPropertyType
	{
		private static readonly Guid _id = new Guid("9D7E353D-100F-4E7E-B2F0-CC3FBE9343FD");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "PlateType";

		public override string DisplayName => "LormeNixProperty_PlateType";
	}
}
