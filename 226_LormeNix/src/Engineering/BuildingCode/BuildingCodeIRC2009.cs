/*
 * Supplies wall-bracing rules on top of the inherited IBC code properties, with the loading
 * standard limited to ASCE705. Seismic rules branch on SeismicCategory, and several also read, for
 * category C, the ProjectType of the WallBracingChecks held here. Wind rules branch on WindSpeed,
 * which is read from LoadingStandardProperties when it is ASCEProperties. The Required...Factors
 * methods match a bracing method name against localized strings. They report a required length in
 * internal units, a factor and a failure flag through out parameters, with zeros and no failure
 * for any case no branch covers. The lookup members change no state, so they need no call order.
 */
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Engineering.BuildingCode.NorthAmerica;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using System;

namespace LormeNix.Engineering.BuildingCode
{
	/// <summary>
	/// Marked serializable; deserialization goes through the protected constructor below, which
	/// leaves all restoring to the base class.
	/// </summary>
	[Serializable]
	public class BuildingCodeIRC2009 : BuildingCodePropertiesIBC, IBuildingCodeWithLateralLoading, IBuildingCode
	{
		/// <summary>
		/// Identifies these settings as IRC2009 to code that switches on BuildingCodeType;
		/// BuildingCodeEng gives the same code in the Defaults enumeration.
		/// </summary>
		public override BuildingCodeType Code => BuildingCodeType.IRC2009;

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng => LormeNix.Defaults.BuildingCode.IRC2009;

		/// <summary>
		/// Created eagerly so WallChecks is non-null after either public constructor.
		/// IgnoreSeismicChecks and ShouldCheckForBracingVariations read its ProjectType without a
		/// null test when the category is C, so they need a non-null value whenever C applies.
		/// </summary>
		private WallBracingChecks wallChecks = new WallBracingChecks();

		public BuildingCodeIRC2009()
		{
		}

		/// <summary>
		/// The base constructor copies the shared IBC properties. Bracing checks are rebuilt from
		/// the source only when it is also an IRC2009 object, so converting from another
		/// IBC-derived code keeps the fresh default from the field initializer.
		/// </summary>
		public BuildingCodeIRC2009(BuildingCodePropertiesIBC source)
			: base(source)
		{
			if (source is BuildingCodeIRC2009)
			{
				wallChecks           = new WallBracingChecks(((BuildingCodeIRC2009)source).wallChecks);
			}
		}

		/// <summary>
		/// Base defaults are applied first and the loading standard is overwritten afterwards, so
		/// whatever the base chose, the result is ASCE705, the only entry of
		/// AllowedLoadingStandardTypes.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
			base.LoadingStandardType = AllowedLoadingStandardTypes[0];
		}
		
		protected BuildingCodeIRC2009(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public override string Description
		{
			get
			{
				// Localized through Strings.Text, so the text follows the current language
				// resources.
				return Strings.Text(BuildingCodeStrings.Description_Building_Code_IRC2009);
			}

		}
		/// <summary>
		/// Builds a new one-element array on each read, so changing a returned array does not
		/// affect later reads; index 0 is what InitializeDefaultValues uses.
		/// </summary>
		public override LoadingStandardType[] AllowedLoadingStandardTypes => new LoadingStandardType[] { LoadingStandardType.ASCE705 };

		/// <summary>
		/// Reports false although the class derives from BuildingCodePropertiesIBC, letting
		/// internal code tell these settings apart from IBC settings.
		/// </summary>
		internal override bool IsIBCSettings => false;

		/// <summary>
		/// Hands out and replaces the field directly with no copy or null check; the object
		/// returned is the one the seismic properties read, so changes made through it affect them
		/// at once.
		/// </summary>
		public override WallBracingChecks WallChecks
		{
			get
			{
				return wallChecks;
			}
			set
			{
				wallChecks = value;
			}
		}
		
		/// <summary>
		/// Always true here; being virtual, a derived code can override it.
		/// </summary>
		public virtual bool ValidSettingsForStructureChecks => true;

		/// <summary>
		/// Tells whether seismic bracing checks can be skipped. Categories A and B always skip, C
		/// skips only for DetachedOne or DetachedTwo projects, and D0 to D2 and any other category
		/// keep the checks. For example, category C with a Townhouse project returns false.
		/// </summary>
		public bool IgnoreSeismicChecks
		{
			get
			{
				bool value = false;

				switch (SeismicCategory)
				{
					case SeismicDesignCategory.A:
					case SeismicDesignCategory.B:
						value = true;
						break;
					case SeismicDesignCategory.C:
						// Any project type other than the two detached ones keeps the seismic
						// checks in category C.
						value = (WallChecks.ProjectType == WallBracingProjectType.DetachedOne || WallChecks.ProjectType == WallBracingProjectType.DetachedTwo);
						break;
				}

				return value;
			}
		}

		/// <summary>
		/// Gives the allowed brace-line spacing, converted from inches into internal length units:
		/// 60 for A and B, 25 for D0 to D2, and for C 50 on Townhouse projects and 60 otherwise.
		/// </summary>
		public float AllowedSpacingBetweenLines
		{
			get
			{
				switch (SeismicCategory)
				{
					case SeismicDesignCategory.A:
					case SeismicDesignCategory.B:
						return UnitsAPI.ConvertToInternal(60.0F, LengthMeasurementUnit.Inches);
					case SeismicDesignCategory.C:
						// Unlike the other category C rules, this one tolerates a null WallChecks;
						// it then breaks out of the switch and returns 0.
						if (WallChecks != null)
						{
							if (WallChecks.ProjectType == WallBracingProjectType.Townhouse)
							{
								return UnitsAPI.ConvertToInternal(50.0F, LengthMeasurementUnit.Inches);
							}
							else
							{
								return UnitsAPI.ConvertToInternal(60.0F, LengthMeasurementUnit.Inches);
							}
						}
						break;
					case SeismicDesignCategory.D0:
					case SeismicDesignCategory.D1:
					case SeismicDesignCategory.D2:
						// All three D categories share the smallest value, 25 inches.
						return UnitsAPI.ConvertToInternal(25.0F, LengthMeasurementUnit.Inches);
				}
				// Reached for category C with null WallChecks and for any category not listed, so
				// callers get 0 rather than a converted length.
				return 0f;
			}
		}

		/// <summary>
		/// True for D0, D1 and D2, and for C unless the project is DetachedOne or DetachedTwo;
		/// false for A and B. Across A to D2 this is exactly the negation of IgnoreSeismicChecks,
		/// e.g. C with DetachedTwo gives false here and true there. WallChecks is read only after
		/// the category C test has passed.
		/// </summary>
		public bool ShouldCheckForBracingVariations
		{
			get
			{
				return ((SeismicCategory == SeismicDesignCategory.D0) ||
						(SeismicCategory == SeismicDesignCategory.D1) ||
						(SeismicCategory == SeismicDesignCategory.D2) ||
						((SeismicCategory == SeismicDesignCategory.C) &&	
						 (WallChecks.ProjectType != WallBracingProjectType.DetachedOne) &&
						 (WallChecks.ProjectType != WallBracingProjectType.DetachedTwo)));
			}
		}

		/// <summary>
		/// Fixed at true, so along-line bracing amounts are always checked under this code.
		/// </summary>
		public bool CheckAmountOfBracingProvidedAlongBraceLine => true; 

		/// <summary>
		/// Reads the speed from the ASCE properties; any other loading standard, or none, gives 0,
		/// which the wind lookups place in their lowest band. The value is in internal speed units,
		/// which is why the wind lookups convert their mph bounds before comparing.
		/// </summary>
		public float WindSpeed
		{
			get
			{
				float windSpeed = 0f;

				if (LoadingStandardProperties is ASCEProperties)
				{
					windSpeed = ((ASCEProperties)LoadingStandardProperties).WindSpeed;	
				}

				return windSpeed;
			}
		}

		/// <summary>
		/// Seismic lookup for walls carrying the roof only. Outputs start at zero with no failure,
		/// so A, B and any unlisted category return zeros. In C, continuously sheathed, WSP, stucco
		/// and other methods give 2.5, 1.6, 1.4 and 2.5 inches with factors 0.25, 0.16, 0.135 and
		/// 0.25.
		/// </summary>
		public void RequiredSeismicBracingFactorsRoofOnly(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
		{			
			defaultBracing = 0f;	
			defaultFactor = 0f;
			failedCheck = false;

			// Matching compares bracingMethod with the text Strings.Text returns for each key, so
			// the caller must pass the localized display text; a null or unmatched name falls into
			// the final else and gets that category's fallback values.
			switch (SeismicCategory)
			{
				case SeismicDesignCategory.C:
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					// Every length passes through UnitsAPI.ConvertToInternal, so the returned
					// bracing is in internal length units, not inches.
					defaultBracing = UnitsAPI.ConvertToInternal(2.5f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.25f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(1.6f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.16f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					// Both stucco variants share one row; its factor 0.135 is the only one in this
					// method that is not a tenth of the length in inches.
					defaultBracing = UnitsAPI.ConvertToInternal(1.4f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.135f;
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.5f, LengthMeasurementUnit.Inches);		
					defaultFactor  = 0.25f;
				}
				break;

				case SeismicDesignCategory.D0:
				case SeismicDesignCategory.D1:
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					// Continuously sheathed bracing is rejected from D0 upward even for roof-only
					// walls; bracing and factor stay at zero, so callers must read failedCheck
					// before using them.
					failedCheck = true;				
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.0f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.20f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(1.7f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.17f;
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.0f, LengthMeasurementUnit.Inches);		
					defaultFactor  = 0.30f;
				}
				break;
			
				// D2 keeps the D0 and D1 method order with larger values, for example 4.0 inches
				// and 0.40 for the fallback instead of 3.0 and 0.30.
				case SeismicDesignCategory.D2:
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;				
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.5f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.25f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.1f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.21f;
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.0f, LengthMeasurementUnit.Inches);		
					defaultFactor  = 0.40f;
				}
				break;
			}			
		}

		/// <summary>
		/// Same pattern for walls carrying the roof and one floor, but here continuously sheathed
		/// bracing already fails in category C. Values rise with the category; the fallback method
		/// goes 4.5/0.45 in C, 6.0/0.60 in D0 and D1, and 7.5/0.75 in D2.
		/// </summary>
		public void RequiredSeismicBracingFactorsRoofAndFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
		{
			defaultBracing = 0f;	
			defaultFactor = 0f;
			failedCheck = false;

			switch (SeismicCategory)
			{
				case SeismicDesignCategory.C:
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.0f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.30f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.6f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.255f;
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.5f, LengthMeasurementUnit.Inches);		
					defaultFactor  = 0.45f;
				}
				break;

				case SeismicDesignCategory.D0:
				case SeismicDesignCategory.D1:
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.5f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.45f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.8f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.38f;
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(6.0f, LengthMeasurementUnit.Inches);		
					defaultFactor  = 0.60f;
				}
				break;
			
				case SeismicDesignCategory.D2:
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.5f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.55f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.7f, LengthMeasurementUnit.Inches);	
					defaultFactor  = 0.47f;
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(7.5f, LengthMeasurementUnit.Inches);		
					defaultFactor  = 0.75f;
				}
				break;
			}
		}

		/// <summary>
		/// Walls carrying the roof and two floors: C, D0 and D1 fail continuously sheathed bracing,
		/// D2 fails every method, and A, B or unlisted categories return zeros with no failure.
		/// Example: D1 with the WSP method gives 6.0 inches converted and factor 0.60.
		/// </summary>
		public void RequiredSeismicBracingFactorsRoofAndTwoFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
		{
			defaultBracing = 0f;	
			defaultFactor = 0f;
			failedCheck = false;
			
				switch (SeismicCategory)
				{
					case SeismicDesignCategory.C:
					if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
					{
						failedCheck = true;
					}
					else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
					{
						defaultBracing = UnitsAPI.ConvertToInternal(4.5f, LengthMeasurementUnit.Inches);	
						defaultFactor  = 0.45f;
					}
					else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
							 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
					{
						defaultBracing = UnitsAPI.ConvertToInternal(3.8f, LengthMeasurementUnit.Inches);	
						defaultFactor  = 0.38f;
					}
					else
					{
						defaultBracing = UnitsAPI.ConvertToInternal(6.0f, LengthMeasurementUnit.Inches);		
						defaultFactor  = 0.6f;
					}
					break;
					
					case SeismicDesignCategory.D0:
					case SeismicDesignCategory.D1:
					if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
					{
						failedCheck = true;
					}
					else if (bracingMethod == Strings.Text(BuildingCodeStrings.WSP_Wall_Bracing_For_SDPWS_08))
					{
						defaultBracing = UnitsAPI.ConvertToInternal(6.0f, LengthMeasurementUnit.Inches);	
						defaultFactor  = 0.60f;
					}
					else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
							 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
					{
						defaultBracing = UnitsAPI.ConvertToInternal(5.1f, LengthMeasurementUnit.Inches);	
						defaultFactor  = 0.51f;
					}
					else
					{
						defaultBracing = UnitsAPI.ConvertToInternal(8.5f, LengthMeasurementUnit.Inches);		
						defaultFactor  = 0.85f;
					}
					break;
					
					case SeismicDesignCategory.D2:
						// No method passes in D2 here, so failedCheck is set without any name
						// comparison and bracingMethod is ignored.
						failedCheck = true;						
					break;
				}
			}

		/// <summary>
		/// Returns null, not an empty object, when the loading standard is not ASCE, so callers
		/// must test for null before use.
		/// </summary>
		public DirectionalEnums ExposureCategories
		{
			get
			{
				DirectionalEnums exposureCategories = null;

				if (LoadingStandardProperties is ASCEProperties)
				{
					exposureCategories = ((ASCEProperties)LoadingStandardProperties).ExposureCategories;	
				}

				return exposureCategories;
			}
		}

		/// <summary>
		/// Multiplier for stone masonry veneer by category and storey case. A, B and unlisted
		/// categories give 1.0; C gives 1.0 when roofOnly is set, else 1.5 if either floor flag is
		/// set, else 1.0. roofOnly wins when several flags are true, e.g. C with roofOnly and
		/// roofAndFloor both true returns 1.0.
		/// </summary>
		public float StoneMasonryVeneerModifier(out bool failed, bool roofOnly, bool roofAndFloor, bool roofAndTwoFloor)
		{
			float modifier = 1.0f;					
			failed = false;

			switch (SeismicCategory)
			{
				case SeismicDesignCategory.A:
				case SeismicDesignCategory.B:
					modifier = 1.0f;
					break;
					
				case SeismicDesignCategory.C:
					if (roofOnly)
					{
						modifier = 1.0f;
					}
					else if (roofAndFloor || roofAndTwoFloor)
					{
						modifier = 1.5f;
					}
					break;
					
				case SeismicDesignCategory.D0:
				case SeismicDesignCategory.D1:
				case SeismicDesignCategory.D2:
					// The modifier stays at 1.0 here, so the return value alone does not show the
					// failure; failed must be checked.
					failed = true;
					break;
			}

			return modifier;
		}

		/// <summary>
		/// Larger of the two roof chord dead loads, e.g. top 10 and bottom 15 give 15.
		/// </summary>
		public float WorstPlaneDeadLoad => Math.Max(RoofTopChordDeadLoad, RoofBottomChordDeadLoad);

		/// <summary>
		/// Wind lookup for walls carrying the roof only, banded by WindSpeed: up to 85.0001 mph,
		/// then up to 90, 100 and 110, each bound inclusive and converted to internal units. Above
		/// 110 mph no band matches and the outputs stay at zero with failedCheck false.
		/// Continuously sheathed bracing and both gypsum variants share values in every band.
		/// </summary>
		public void RequiredWindBracingFactorsRoofOnly(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
		{
			failedCheck = false;
			defaultBracing = 0f;
			defaultFactor = 0f;
			
			// The first bound sits just over 85, so speeds up to 85.0001 mph still take the first
			// band; WindSpeed is re-read for each comparison. Example: 95 mph fails this and the
			// 90 test, passes the 100 test, and continuously sheathed bracing gets 4.5 inches and
			// 0.36.
			if (WindSpeed <= UnitsAPI.ConvertToInternal(85.0001f, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.26f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.26f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(1.5f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.13f;					
				}
				else
				{
					// Any other method, including a null or unknown name, gets this fallback row.
					defaultBracing = UnitsAPI.ConvertToInternal(2.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.15f;					
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(90f, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.3f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.3f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
							bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.0f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.14f;					
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.17f;					
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(100, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.36f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.36f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.5f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.17f;					
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(2.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.21f;					
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(110, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.44f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.44f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.0f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.21f;					
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.25f;					
				}				
			}		
		}

		/// <summary>
		/// Wind lookup for walls carrying the roof and one floor, with the same bands and method
		/// order as the roof-only lookup and larger values; e.g. at exactly 90 mph continuously
		/// sheathed bracing needs 7.0 inches and 0.56 instead of 3.5 and 0.3.
		/// </summary>
		public void RequiredWindBracingFactorsRoofAndFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
		{
			failedCheck = false;
			defaultBracing = 0f;
			defaultFactor = 0f;
			
			// Speeds from 0 up to 85.0001 mph land here, including the 0 that WindSpeed reports
			// when the loading standard is not ASCE.
			if (WindSpeed <= UnitsAPI.ConvertToInternal(85.0001f, SpeedMeasurementUnit.MilesPerHour))
			{				
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(6.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.5f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(6.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.5f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.0f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.25f;					
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.29f;					
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(90f, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(7.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.56f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(7.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.56f;				
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(3.5f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.27f;								
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.32f;				
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(100, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(8.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.7f;				
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(8.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.7f;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.5f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.33f;				
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.4f;				
				}				
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(110, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(10.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.84f;				
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(10.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.84f;				
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.0f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.41f;										
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(6.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.48f;					
				}				
			}
		}

		/// <summary>
		/// Wind lookup for walls carrying the roof and two floors: continuously sheathed bracing
		/// fails in every band, while the gypsum variants still get values, up to 15.5 inches and
		/// 1.24 at 110 mph. Above 110 mph no band matches, so every method, continuously sheathed
		/// included, returns zeros with failedCheck false.
		/// </summary>
		public void RequiredWindBracingFactorsRoofAndTwoFloor(string bracingMethod, out float defaultBracing, out float defaultFactor, out bool failedCheck)
		{
			failedCheck = false;
			defaultBracing = 0f;
			defaultFactor = 0f;
			
			if (WindSpeed <= UnitsAPI.ConvertToInternal(85.0001f, SpeedMeasurementUnit.MilesPerHour))
			{				
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					// Failing leaves bracing and factor at zero, as with the seismic failures.
					failedCheck = true;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(9.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.75f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(4.5f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.36f;										
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.42f;															
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(90f, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(10.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.83f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(5.0f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.41f;										
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(6.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.48f;															
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(100, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					// Example: 100 mph with a gypsum variant gives 12.5 inches converted and
					// factor 1.03, so factors here are not bounded by 1.
					defaultBracing = UnitsAPI.ConvertToInternal(12.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 1.03f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(6.0f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.50f;										
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(7.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.58f;															
				}
			}
			else if (WindSpeed <= UnitsAPI.ConvertToInternal(110, SpeedMeasurementUnit.MilesPerHour))
			{
				if (bracingMethod == Strings.Text(BuildingCodeStrings.Continuously_Sheathed_Wall_Bracing))
				{
					failedCheck = true;					
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Sheathing_Bracing_SDPWS_08) || bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Gypsum_And_Ext_Insulation_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(15.5f, LengthMeasurementUnit.Inches);
					defaultFactor = 1.24f;
				}
				else if (bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_13pt5_Wet_Set_Stucco_Bracing_SDPWS_08) ||
						 bracingMethod == Strings.Text(BuildingCodeStrings.CS_WSP_With_Paper_Backed_Stucco_Bracing_SDPWS_08))
				{
					defaultBracing = UnitsAPI.ConvertToInternal(7.5f,LengthMeasurementUnit.Inches);
					defaultFactor = 0.6f;										
				}
				else
				{
					defaultBracing = UnitsAPI.ConvertToInternal(9.0f, LengthMeasurementUnit.Inches);
					defaultFactor = 0.71f;															
				}
			}					
		}
	}
}
