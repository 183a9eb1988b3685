/*
 * Defines a real-valued material property for the NominalDepth field with a fixed GUID, where
 * CreateTiny and CreateSmall are shorthands over Create that fix ExternalUnits at 0 and 1.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NominalDepthPropertyType : RealPropertyType
	{
		public static Guid Id { get; } = new Guid("01313A47-2A16-46C7-B2E9-3940E9816D58");

		public override Guid PropertyTypeID => Id;

		public override string FieldName => "NominalDepth";

		public override string DisplayName => "LormeNixProperty_NominalDepth";

		public static NominalDepthPropertyType CreateTiny()
		{
			return Create(0);
		}

		public static NominalDepthPropertyType CreateSmall()
		{
			return Create(1);
		}

		/// <summary>
		/// Any int is stored as given, since no range check is made here.
		/// </summary>
		public static NominalDepthPropertyType Create(int externalUnits)
		{
			return new NominalDepthPropertyType
			{
				ExternalUnits = externalUnits
			};
		}
	}
}
