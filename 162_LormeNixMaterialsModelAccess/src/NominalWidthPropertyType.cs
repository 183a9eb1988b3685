/*
 * Defines a real-valued material property for the NominalWidth field with a fixed GUID, where
 * CreateTiny and CreateSmall are shorthands over Create that fix ExternalUnits at 0 and 1.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
namespace LormeNix.Materials.ModelAccess
{
	public sealed class NominalWidthPropertyType : RealPropertyType
	{
		public static Guid Id { get; } = new Guid("60D09180-EB5D-444C-9AB1-8C4B377A2FF1");

		public override Guid PropertyTypeID => Id;

		public override string FieldName => "NominalWidth";

		public override string DisplayName => "LormeNixProperty_NominalWidth";

		public static NominalWidthPropertyType CreateTiny()
		{
			return Create(0);
		}

		public static NominalWidthPropertyType CreateSmall()
		{
			return Create(1);
		}

		/// <summary>
		/// Any int is stored as given, since no range check is made here.
		/// </summary>
		public static NominalWidthPropertyType Create(int externalUnits)
		{
			return new NominalWidthPropertyType
			{
				ExternalUnits = externalUnits
			};
		}
	}
}
