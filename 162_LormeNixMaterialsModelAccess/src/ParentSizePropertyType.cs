/*
 * Defines a string-valued material property for the ParentSize field, identified by a fixed GUID,
 * and has no factory, so instances are made with new.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class ParentSizePropertyType : StringPropertyType
	{
		private static readonly Guid _id = new Guid("80FED071-137D-479C-AB42-073A752CD7E3");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "ParentSize";

		public override string DisplayName => "LormeNixProperty_ParentSize";
	}
}
