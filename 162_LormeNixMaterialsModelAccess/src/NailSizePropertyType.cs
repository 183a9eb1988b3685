/*
 * Defines an enum-backed material property for the NailSize field, identified by a fixed GUID and
 * bound to the NailSizeType enum.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NailSizePropertyType : EnumPropertyType
	{
		private static readonly Guid _id = new Guid("931F1AA8-9976-45D3-B718-7F16910A3275");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "NailSize";

		public override string DisplayName => "LormeNixProperty_NailSize";

		/// <summary>
		/// Format pattern with one {0} slot for a value, giving text prefixed NailSize_.
		/// </summary>
		public override string PropertyValueResString => "NailSize_{0}";

		public override Type EnumForm => typeof(NailSizeType);
	}
}
