using System;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.NorthAmerica;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	/// <summary>
	/// Properties related to the 2025 NBCC building code
	/// </summary>
	[Serializable]
	public sealed class BuildingCodeNBCC2025 : BuildingCodePropertiesNBCC
	{
		/// <summary>
		/// Gets the specifc type of building code
		/// </summary>
		public override BuildingCodeType Code => BuildingCodeType.NBCC2025;

		/// <summary>
		/// Gets the supported building code
		/// </summary>
		public override LormeNix.Defaults.BuildingCode BuildingCodeEng => LormeNix.Defaults.BuildingCode.NBCC2025;

		/// <summary>
		/// Gets the specific design code
		/// </summary>
		public override DesignCode DesignCode => DesignCode.NBCC2025;

		/// <summary>
		/// Initializes a new instance of the <see cref="BuildingCodeNBCC2025"/> class.
		/// </summary>
		public BuildingCodeNBCC2025()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="BuildingCodeNBCC2025"/> class with the given source.
		/// </summary>
		public BuildingCodeNBCC2025(BuildingCodePropertiesNBCC source)
			: base(source)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="BuildingCodeNBCC2025"/> class with
		/// the given SerializationInfo and StreamingContext.
		/// </summary>
		private BuildingCodeNBCC2025(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		/// <summary>
		/// Updates the occupancy category held by the base settings
		/// </summary>
		/// <param name="category">new occupancy cateogory</param>
		public override void UpdateOccupancyCategory(OccupancyCategory category)
		{
			// Only the base value changes here, so the loading standard and importance level are
			// left as they are, unlike assigning through the OccupancyCategory setter.
			base.OccupancyCategory = category;
		}

		/// <summary>
		/// Occupancy category type
		/// </summary>
		public override OccupancyCategory OccupancyCategory
		{
			get
			{
				return base.OccupancyCategory;
			}
			set
			{
				// The category is stored before the switch, so it is kept even when the switch
				// matches no case and nothing else changes.
				base.OccupancyCategory = value;
				switch (value)
				{
					// Each case switches the loading standard before touching its properties; the
					// cast assumes the properties object after the switch is an NBCC one.
					case OccupancyCategory.PostDisaster:
						UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2025);
						((LoadingStandardPropertiesNBCC)LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialPostDisaster;
						break;
					case OccupancyCategory.I:
						UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2025);
						((LoadingStandardPropertiesNBCC)LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialLow;
						break;
					case OccupancyCategory.II:
						UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2025);
						((LoadingStandardPropertiesNBCC)LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialNormal;
						break;
					case OccupancyCategory.III:
						UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2025);
						((LoadingStandardPropertiesNBCC)LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialEmergencyShelter;
						break;
					// Category IV picks ASCE7, which is not in AllowedLoadingStandardTypes, and
					// sets no importance level.
					case OccupancyCategory.IV:
						UpdateLoadingStandard(LoadingStandardType.ASCE7);
						break;
					// Residential is the only case that uses the NBCC2025 standard, and it turns
					// on pattern snow load cases instead of setting an importance level.
					case OccupancyCategory.Residential:
						UpdateLoadingStandard(LoadingStandardType.NBCCResidential2025);
						((LoadingStandardPropertiesNBCC)LoadingStandardProperties).GeneratePatternSnowLoadcases = true;
						break;
				}
			}
		}

		/// <summary>
		/// Descriptive text  that displays the building code associated with these settings
		/// </summary>
		public override String Description
		{
			get
			{
				return Strings.Text(BuildingCodeStrings.NBCC_2025);
			}
		}

		/// <summary>
		/// Abstract location data provider used to step to the proper levels in the data hierarchy (text files associated with locations).
		/// </summary>
		internal override LocationDataProvider LocationDataProvider
		{
			get
			{
				// A single shared provider instance is returned, so every NBCC 2025 settings
				// object reads location data from the same place.
				return LocationDataProviderNBCC2025.Instance;
			}
		}

		/// <summary>
		/// Array with all allowed loading standards
		/// </summary>
		public override LoadingStandardType[] AllowedLoadingStandardTypes =>
		new LoadingStandardType[]
		{
			LoadingStandardType.NBCCResidential2025,
			LoadingStandardType.NBCCCommercial2025
		};

		/// <summary>
		/// Array with all allowed occupancy catgegories
		/// </summary>
		public override OccupancyCategory[] AllowedOccupancyCategorys =>
		new OccupancyCategory[]
		{
			OccupancyCategory.Residential,
			OccupancyCategory.II,
			OccupancyCategory.PostDisaster,
			OccupancyCategory.I,
			OccupancyCategory.III
		};
	}
}
