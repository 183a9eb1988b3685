/*
 * Supplies the NBCC 2020 values for its NBCC base class: fixed code identifiers, a localized name,
 * a shared location data provider, and the loading standards and occupancy categories it offers.
 * Setting OccupancyCategory also switches the loading standard and then adjusts the new standard's
 * properties, so a category change brings a matching standard with it. UpdateOccupancyCategory
 * stores a category in the base class without any of those side effects. Every constructor only
 * forwards to the base class, and the private SerializationInfo constructor is the one used during
 * deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Security.Permissions;

using LormeNix.Geometry.Utilities;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Controls;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Codes;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.Helpers;
using LormeNix.EntityType.Resources;
using LormeNix.MaterialManagement.BusinessInterfaces.BaseMemberTypes;
using LormeNix.EngineeringInterfaces;
using LormeNix.Defaults;
using LormeNix.BuildingCode.Resources;
using LormeNix.BuildingCode.Resources.Managers;
using LormeNix.TrussBase.Interfaces;
using LormeNix.Defaults.Interfaces.Resources;
using LormeNix.Defaults.Interfaces;
using LormeNix.Engineering.BuildingCode.Display;
using DesignCodeDefaults = LormeNix.Defaults;


namespace LormeNix.Engineering.BuildingCode.NBCC {
	/// <summary>
	/// A LAM objects that holds the properties from the NBCC2020 building code.
	/// </summary>
	//=========================================================
	[Serializable]
	public sealed class BuildingCodeNBCC2020 : BuildingCodePropertiesNBCC {

		#region Public Access Interface

		//=========================================================
		public override BuildingCodeType Code {
			// Together with BuildingCodeEng and DesignCode, this names the same edition at three
			// levels, and these values should stay consistent with one another.
			get { return BuildingCodeType.NBCC2020; }
		}
		
		//=========================================================
		public override DesignCodeDefaults.BuildingCode BuildingCodeEng {
			get { return DesignCodeDefaults.BuildingCode.NBCC2020; }
		}
		
		//=========================================================
		public override DesignCode DesignCode {
			// Returns the NBCC code family, not the 2020 edition.
			get { return DesignCode.NBCC; }
		}
			
		//=========================================================
		public BuildingCodeNBCC2020 ()
			: base() {			
		}

		//=========================================================
		public BuildingCodeNBCC2020(BuildingCodePropertiesNBCC source)
			: base(source) {
		}

		//=========================================================
		private BuildingCodeNBCC2020(
			SerializationInfo					info,
			StreamingContext					context)
			: base(info, context) {
		}	
		
		//=========================================================
		public override void UpdateOccupancyCategory(OccupancyCategory category) {
			//Bypass the settings
			base.OccupancyCategory = category;	
		}	

		//=========================================================
		/// <summary>
		/// Handles the business logic associated with display properties in the front end
		/// </summary>
		public override OccupancyCategory OccupancyCategory {
			get { return base.OccupancyCategory; }
			set {
				// The value is stored before the switch, so it is kept even for categories that
				// the switch passes over.
				base.OccupancyCategory = value;				

				// Each handled case calls UpdateLoadingStandard first and then casts
				// LoadingStandardProperties to the NBCC type. The settings must be written after
				// the update, because they belong on whatever properties object the update leaves
				// in place. If that object is not LoadingStandardPropertiesNBCC, the cast throws.
				switch (value) {
					case OccupancyCategory.StructureHospital : 
							// A hospital structure maps to the commercial 2020 standard with
							// post-disaster importance.
							UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2020);
							((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialPostDisaster;
							break;
					case OccupancyCategory.LowOccupancy : 
							UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2020);
							((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialLow;
							break;
					case OccupancyCategory.Commercial : 
							UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2020);
							((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialNormal;
							break;
                    case OccupancyCategory.Essential:
                        UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2020);
                        ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialEmergencyShelter;
                        break;                            
					// Agricultural selects the farm standard and is the only handled case that
					// sets neither an importance level nor any other property.
					case OccupancyCategory.Agricultural : 
							UpdateLoadingStandard(LoadingStandardType.NBCCFarm);
							break;
                    case OccupancyCategory.Residential:
                        // Residential is the only case that turns on pattern snow load cases, and
                        // it sets no importance level.
                        UpdateLoadingStandard(LoadingStandardType.NBCCResidential2020);
                        ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).GeneratePatternSnowLoadcases = true;
                        break;
					// Other categories keep the current loading standard and its properties
					// unchanged.
					default:
						break;
				}     	
			}
		}
		
		//=========================================================
		public override string Description {
			// Looked up through Strings.Text on every read, so the name comes from the string
			// resources rather than being fixed in this class.
			get { return Strings.Text(BuildingCodeStrings.Building_Code_Name_NBCC2020); }
		}
		
		//=========================================================
		internal override LocationDataProvider LocationDataProvider {
			// Every instance of this class returns the same shared provider.
			get { return LocationDataProviderNBCC2020.Instance; }
		}
	
		//=========================================================
		public override LoadingStandardType[] AllowedLoadingStandardTypes {
			get {
				// A new array is built on each read, so changing a returned array does not affect
				// later reads.
				List<LoadingStandardType> allowedLoadingStandardTypes = new List<LoadingStandardType>();
				allowedLoadingStandardTypes.Add(LoadingStandardType.NBCCResidential2020);
				allowedLoadingStandardTypes.Add(LoadingStandardType.NBCCCommercial2020);
				return allowedLoadingStandardTypes.ToArray();
			}
		}

		//=========================================================
		public override OccupancyCategory[] AllowedOccupancyCategorys {
			get {
				// Lists five categories in this order. Agricultural is not among them, even though
				// the setter handles it.
				List<OccupancyCategory> allowedOccupancyCategories = new List<OccupancyCategory>();
				allowedOccupancyCategories.Add(OccupancyCategory.Residential);	
				allowedOccupancyCategories.Add(OccupancyCategory.Commercial);	
				allowedOccupancyCategories.Add(OccupancyCategory.StructureHospital);	
                allowedOccupancyCategories.Add(OccupancyCategory.LowOccupancy);	
				allowedOccupancyCategories.Add(OccupancyCategory.Essential);
				return allowedOccupancyCategories.ToArray();
			}
		}

		#endregion

	}
}
