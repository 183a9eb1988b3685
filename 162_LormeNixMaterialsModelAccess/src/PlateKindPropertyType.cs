/*
 * Defines an enum-backed material property bound to the PlateKinds enum under the field name Kind,
 * with a display name chosen at construction.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class PlateKindPropertyType : EnumPropertyType
	{
		private static readonly Guid _id = new Guid("E34A095C-FC92-4749-8B99-16C499C1E79E");

		/// <summary>
		/// Set once by a constructor, so instances share the GUID and field name but can show
		/// different display names.
		/// </summary>
		private readonly string _displayName;

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "Kind";

		public override string DisplayName => _displayName;

		/// <summary>
		/// Format pattern with one {0} slot for a value, giving text prefixed PlateKindsEnum_.
		/// </summary>
		public override string PropertyValueResString => "PlateKindsEnum_{0}";

		public override Type EnumForm => typeof(PlateKinds);

		public PlateKindPropertyType(string displayName)
		{
			_displayName = displayName;
		}

		public PlateKindPropertyType()
		{
			_displayName = "LormeNixProperty_PlateKind";
		}
	}
}
