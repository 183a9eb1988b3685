/*
 * Defines an enum-backed material property for the MomentFrameType field, identified by a fixed
 * GUID and tied to the MomentFrameType enum through EnumForm.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class MomentFrameTypePropertyType : EnumPropertyType
	{
		private static readonly Guid _id = new Guid("46AFA159-960F-42C4-BCBF-9E25791803AE");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "MomentFrameType";

		public override string DisplayName => "LormeNixProperty_MomentFrameType";

		/// <summary>
		/// Format pattern with one {0} slot for a value, so every result it yields starts with
		/// MomentFrameType_.
		/// </summary>
		public override string PropertyValueResString => "MomentFrameType_{0}";

		public override Type EnumForm => typeof(MomentFrameType);
	}
}
