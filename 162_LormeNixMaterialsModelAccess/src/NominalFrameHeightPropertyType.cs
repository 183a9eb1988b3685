/*
 * Defines a real-valued material property for the NominalFrameHeight field, keyed by a private
 * fixed GUID that outside code reaches only through PropertyTypeID, and Create returns a new
 * instance with ExternalUnits set to 1.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NominalFrameHeightPropertyType : RealPropertyType
	{
		private static readonly Guid _id = new Guid("7414F644-A261-443F-B982-CEF6C25492E4");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "NominalFrameHeight";

		public override string DisplayName => "LormeNixProperty_NominalFrameHeight";

		public static NominalFrameHeightPropertyType Create()
		{
			return new NominalFrameHeightPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
