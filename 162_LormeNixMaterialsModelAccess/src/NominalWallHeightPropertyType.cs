/*
 * Defines a real-valued material property for the NominalWallHeight field, keyed by a private
 * fixed GUID, and Create returns a fresh instance with ExternalUnits set to 1 on each call.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NominalWallHeightPropertyType : RealPropertyType
	{
		private static readonly Guid _id = new Guid("4BA62F22-90D7-4358-8761-0F3E777D1278");

		public override Guid PropertyTypeID => _id;

		public override string FieldName => "NominalWallHeight";

		public override string DisplayName => "LormeNixProperty_NominalWallHeight";

		public static NominalWallHeightPropertyType Create()
		{
			return new NominalWallHeightPropertyType
			{
				ExternalUnits = 1
			};
		}
	}
}
