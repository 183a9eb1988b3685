/*
 * Holds fixed option tables for ceilings, strapping, subfloors, concrete toppings and strongback
 * locations, and exposes static lookups over them. The tables are built when the type initializes,
 * and their labels come from GlobalResources at that moment. Callers usually fetch a description
 * list to offer choices, then pass the chosen description (or a material and thickness pair for
 * subfloors) back to a lookup. Each lookup scans its table linearly with string.Compare, which is
 * case-sensitive and culture-aware, and stops at the first match. On a miss, most lookups return
 * double.MinValue, subfloor and ceiling thickness return 0.0, and location lookups fall back to
 * center span.
 */
using System;
using System.Collections.Generic;

using LormeNix.Foundation.ResourceManagement;


namespace LormeNix.Defaults.Utilities
{
	/// <summary>
	/// Every member is static and the only state is the read-only-by-convention tables below, so
	/// there is no reason to create an instance.
	/// </summary>
	public class StructuralAssemblyUtils
	{
		/// <summary>
		/// Order matters: entry 0 is what GetCeilingDefaultItem returns, and
		/// GetCeilingThicknessDescriptions lists labels in this order without removing duplicates.
		/// </summary>
		private static CeilingItem[] _ceilingSettings = {
					new CeilingItem( GlobalResources.GetString("AssemblyDepthCode_OneHalf"),
							0.5, 2650.0, 2260.0, 108000.0),
					new CeilingItem( GlobalResources.GetString("AssemblyDepthCode_FiveEigths"),
							0.625, 6700.0, 6000.0, 184000.0)
					};

		/// <summary>
		/// Entry 0 is the default strapping. Lookups stop at the first matching label, so if two
		/// labels were equal, the second entry could never be reached by description.
		/// </summary>
		private static StrappingItem[] _strappingSettings = {
					new StrappingItem( GlobalResources.GetString("AssemblyStrappingSizeCode_OneByThree"),
							0.75, 2.5, 1380000.0),
					new StrappingItem( GlobalResources.GetString("AssemblyStrappingSizeCode_OneByFour"),
							0.75, 3.5, 1380000.0),
					new StrappingItem( GlobalResources.GetString("AssemblyStrappingSizeCode_TwoByThree"),
							1.5, 2.5, 1380000.0),
					new StrappingItem( GlobalResources.GetString("AssemblyStrappingSizeCode_TwoByFour"),
							1.5, 3.5, 1380000.0)
					};

		/// <summary>
		/// Each material key appears twice, once per depth label. Lookups match on both strings
		/// together, so each material and depth pair must stay unique, or only the first such entry
		/// is ever found.
		/// </summary>
		private static SubFloorItem[] _subFloorSettings =
					{
					new SubFloorItem( GlobalResources.GetString("AssemblySubFloorMatCode_SPFPlywood"),
							GlobalResources.GetString("AssemblyDepthCode_FiveEigths"),
							0.625, 13860.0, 421000.0, 31050.0, 586000.0),
					new SubFloorItem( GlobalResources.GetString("AssemblySubFloorMatCode_SPFPlywood"),
							GlobalResources.GetString("AssemblyDepthCode_ThreeQuarters"),
							0.75, 14440.0, 452000.0, 37540.0, 586000.0),
					new SubFloorItem( GlobalResources.GetString("AssemblySubFloorMatCode_DFPlywood"),
							GlobalResources.GetString("AssemblyDepthCode_FiveEigths"),
							0.625, 16130.0, 526000.0, 39070.0, 737000.0),
					new SubFloorItem( GlobalResources.GetString("AssemblySubFloorMatCode_DFPlywood"),
							GlobalResources.GetString("AssemblyDepthCode_ThreeQuarters"),
							0.75, 16800.0, 526000.0, 47240.0, 737000.0),
					new SubFloorItem( GlobalResources.GetString("AssemblySubFloorMatCode_OSBPanel"),
							GlobalResources.GetString("AssemblyDepthCode_FiveEigths"),
							0.625, 12350.0, 419000.0, 30730.0, 600000.0),
					new SubFloorItem( GlobalResources.GetString("AssemblySubFloorMatCode_OSBPanel"),
							GlobalResources.GetString("AssemblyDepthCode_ThreeQuarters"),
							0.75, 16030.0, 457000.0, 39900.0, 654000.0)
					};

		/// <summary>
		/// Entry 0 is the default topping, and descriptions are listed in this order.
		/// </summary>
		private static ConcreteTopItem[] _concreteTopSettings =
					{
					new ConcreteTopItem( GlobalResources.GetString("AssemblyConcreteStrengthCode_PSI3000"),
							3160000.0),
					new ConcreteTopItem( GlobalResources.GetString("AssemblyConcreteStrengthCode_PSI3600"),
							3460000.0),
					new ConcreteTopItem( GlobalResources.GetString("AssemblyConcreteStrengthCode_PSI4300"),
							3780000.0),
					new ConcreteTopItem( GlobalResources.GetString("AssemblyConcreteStrengthCode_PSI5000"),
							4070000.0)
					};

		/// <summary>
		/// Location stores the enum value cast to int, and lookups compare it with a
		/// StrongbackLocEnum by casting the enum back to int. The center-span entry is the one
		/// GetLocationDefaultItem searches for.
		/// </summary>
		private static LocationItem[] _locationSettings =
					{
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_NoStrongbacks"),
							(int) StrongbackLocEnum.STBK_NONE),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_InsideOut"),
							(int) StrongbackLocEnum.STBK_INSIDE_OUT),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_OutsideIn"),
							(int) StrongbackLocEnum.STBK_OUTSIDE_IN),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_FromLeft"),
							(int) StrongbackLocEnum.STBK_FROM_LEFT),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_FromRight"),
							(int) StrongbackLocEnum.STBK_FROM_RIGHT),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_EvenSpacing"),
							(int) StrongbackLocEnum.STBK_EVEN),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_ChaseCenter"),
							(int) StrongbackLocEnum.STBK_AT_CHASE_CENTER),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_ChaseVertWebs"),
							(int) StrongbackLocEnum.STBK_AT_CHASE_VERT),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_CenterSpan"),
							(int) StrongbackLocEnum.STBK_AT_CENTER_SPAN),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_UserLocations"),
							(int) StrongbackLocEnum.STBK_AT_USER_LOCATIONS),
					new LocationItem( GlobalResources.GetString("AssemblyLocationCode_ChaseVertWebsIn"),
							(int) StrongbackLocEnum.STBK_AT_CHASE_VERT_IN)
					};

		/// <summary>
		/// Fixed lower bound for strongback spacing. It does not depend on any table, and the upper
		/// bound is the next method.
		/// </summary>
		static public float GetStrongBackAbsoluteMinimumSpacing()
		{
			return 24.0f;
		}

		static public float GetStrongBackAbsoluteMaximumSpacing()
		{
			return 180.0f;
		}

		/// <summary>
		/// The default subfloor is simply the first table entry.
		/// </summary>
		static public SubFloorItem GetSubFloorDefaultItem()
		{
			return _subFloorSettings[0];
		}

		/// <summary>
		/// Returns the shared static array itself, not a copy. Replacing a slot or changing an
		/// element alters what every later lookup and default call sees.
		/// </summary>
		static public SubFloorItem[] GetAvailableSubFloors()
		{
			return _subFloorSettings;
		}

		/// <summary>
		/// Builds the distinct materials in first-seen order with a nested scan. With the table as
		/// written, the six entries use three material keys, so the result holds at most three
		/// strings.
		/// </summary>
		static public List<string> GetSubFloorMaterialDescriptions()
		{
			List<string> materials = new List<string>();

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				string material = _subFloorSettings[i].Material;
				int j;

				// When no earlier string matches, the loop ends with j equal to materials.Count,
				// and the test below uses that to detect a new value.
				for (j = 0; j < materials.Count; j++)
				{
					if (string.Compare(material, materials[j]) == 0)
					{
						break;
					}
				}

				if (j >= materials.Count)
				{
					materials.Add(material);
				}
			}

			return materials;
		}

		/// <summary>
		/// Works the same way as the material list, but over depth labels. Only two depth keys are
		/// used, so at most two strings come back.
		/// </summary>
		static public List<string> GetSubFloorThicknessDescriptions()
		{
			List<string> thicknesses = new List<string>();

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				string thickness = _subFloorSettings[i].Thickness;
				int j;

				for (j = 0; j < thicknesses.Count; j++)
				{
					if (string.Compare(thickness, thicknesses[j]) == 0)
					{
						break;
					}
				}

				if (j >= thicknesses.Count)
				{
					thicknesses.Add(thickness);
				}
			}

			return thicknesses;
		}

		/// <summary>
		/// On a miss this returns 0.0, not the double.MinValue the stiffness lookups use. For
		/// example, the DFPlywood label with the ThreeQuarters label yields 0.75, while an unknown
		/// pair yields 0.
		/// </summary>
		static public double GetSubFloorThickness(string Material, string Thickness)
		{
			double thickness = 0.0;

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				if (string.Compare(Material, _subFloorSettings[i].Material) == 0
						&& string.Compare(Thickness, _subFloorSettings[i].Thickness) == 0)
				{
					thickness = _subFloorSettings[i].Thick;
					break;
				}
			}

			return thickness;
		}

		/// <summary>
		/// Both strings must match the same entry. If neither matches, the double.MinValue sentinel
		/// is returned unchanged.
		/// </summary>
		static public double GetSubFloorREIPerp(string Material, string Thickness)
		{
			double REIPerp = double.MinValue;

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				if (string.Compare(Material, _subFloorSettings[i].Material) == 0
						&& string.Compare(Thickness, _subFloorSettings[i].Thickness) == 0)
				{
					REIPerp = _subFloorSettings[i].REIPerp;
					break;
				}
			}

			return REIPerp;
		}

		/// <summary>
		/// Uses the same two-string match and the same double.MinValue fallback as
		/// GetSubFloorREIPerp.
		/// </summary>
		static public double GetSubFloorREAPerp(string Material, string Thickness)
		{
			double REAPerp = double.MinValue;

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				if (string.Compare(Material, _subFloorSettings[i].Material) == 0
						&& string.Compare(Thickness, _subFloorSettings[i].Thickness) == 0)
				{
					REAPerp = _subFloorSettings[i].REAPerp;
					break;
				}
			}

			return REAPerp;
		}

		/// <summary>
		/// Uses the same two-string match and the same double.MinValue fallback as
		/// GetSubFloorREIPerp.
		/// </summary>
		static public double GetSubFloorREIPara(string Material, string Thickness)
		{
			double REIPara = double.MinValue;

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				if (string.Compare(Material, _subFloorSettings[i].Material) == 0
						&& string.Compare(Thickness, _subFloorSettings[i].Thickness) == 0)
				{
					REIPara = _subFloorSettings[i].REIPara;
					break;
				}
			}

			return REIPara;
		}

		/// <summary>
		/// Uses the same two-string match and the same double.MinValue fallback as
		/// GetSubFloorREIPerp.
		/// </summary>
		static public double GetSubFloorREAPara(string Material, string Thickness)
		{
			double REAPara = double.MinValue;

			for (int i = 0; i < _subFloorSettings.Length; i++)
			{
				if (string.Compare(Material, _subFloorSettings[i].Material) == 0
						&& string.Compare(Thickness, _subFloorSettings[i].Thickness) == 0)
				{
					REAPara = _subFloorSettings[i].REAPara;
					break;
				}
			}

			return REAPara;
		}

		static public ConcreteTopItem GetConcreteTopDefaultItem()
		{
			return _concreteTopSettings[0];
		}

		/// <summary>
		/// Returns the shared array, so changes made by callers affect later lookups.
		/// </summary>
		static public ConcreteTopItem[] GetAvailableConcreteTops()
		{
			return _concreteTopSettings;
		}

		/// <summary>
		/// Lists every topping in table order, with no duplicate removal.
		/// </summary>
		static public List<string> GetConcreteTopDescriptions()
		{
			List<string> descriptions = new List<string>();

			for (int i = 0; i < _concreteTopSettings.Length; i++)
			{
				string description = _concreteTopSettings[i].Description;

				descriptions.Add(description);
			}

			return descriptions;
		}

		/// <summary>
		/// Returns the Eval of the first entry whose description matches, or double.MinValue if
		/// none does.
		/// </summary>
		static public double GetConcreteTopEval(string description)
		{
			double Eval = double.MinValue;

			for (int i = 0; i < _concreteTopSettings.Length; i++)
			{
				if (string.Compare(description, _concreteTopSettings[i].Description) == 0)
				{
					Eval = _concreteTopSettings[i].Eval;
					break;
				}
			}

			return Eval;
		}

		static public StrappingItem GetStrappingDefaultItem()
		{
			return _strappingSettings[0];
		}

		/// <summary>
		/// Returns the shared array, not a copy.
		/// </summary>
		static public StrappingItem[] GetAvailableStrappings()
		{
			return _strappingSettings;
		}

		/// <summary>
		/// Lists every strapping label in table order.
		/// </summary>
		static public List<string> GetStrappingDescriptions()
		{
			List<string> descriptions = new List<string>();

			for (int i = 0; i < _strappingSettings.Length; i++)
			{
				string description = _strappingSettings[i].Description;

				descriptions.Add(description);
			}

			return descriptions;
		}

		/// <summary>
		/// Unlike subfloor and ceiling thickness, a miss here returns double.MinValue rather than
		/// 0.0.
		/// </summary>
		static public double GetStrappingThickness(string description)
		{
			double thickness = double.MinValue;

			for (int i = 0; i < _strappingSettings.Length; i++)
			{
				if (string.Compare(description, _strappingSettings[i].Description) == 0)
				{
					thickness = _strappingSettings[i].Thick;
					break;
				}
			}

			return thickness;
		}

		/// <summary>
		/// Returns the width of the first entry with a matching label, or double.MinValue on a
		/// miss.
		/// </summary>
		static public double GetStrappingWidth(string description)
		{
			double width = double.MinValue;

			for (int i = 0; i < _strappingSettings.Length; i++)
			{
				if (string.Compare(description, _strappingSettings[i].Description) == 0)
				{
					width = _strappingSettings[i].Width;
					break;
				}
			}

			return width;
		}

		/// <summary>
		/// Returns E_05 of the first entry with a matching label, or double.MinValue on a miss.
		/// </summary>
		static public double GetStrappingE05(string description)
		{
			double E05 = double.MinValue;

			for (int i = 0; i < _strappingSettings.Length; i++)
			{
				if (string.Compare(description, _strappingSettings[i].Description) == 0)
				{
					E05 = _strappingSettings[i].E_05;
					break;
				}
			}

			return E05;
		}

		static public CeilingItem GetCeilingDefaultItem()
		{
			return _ceilingSettings[0];
		}

		/// <summary>
		/// Returns the shared array, not a copy.
		/// </summary>
		static public CeilingItem[] GetAvailableCeilings()
		{
			return _ceilingSettings;
		}

		static public List<string> GetCeilingThicknessDescriptions()
		{
			List<string> thicknesses = new List<string>();

			for (int i = 0; i < _ceilingSettings.Length; i++)
			{
				string thickness = _ceilingSettings[i].Thickness;

				thicknesses.Add(thickness);
			}

			return thicknesses;
		}

		/// <summary>
		/// Matches on the depth label alone and returns 0.0 when no ceiling entry has it.
		/// </summary>
		static public double GetCeilingThickness(string Thickness)
		{
			double thickness = 0.0;

			for (int i = 0; i < _ceilingSettings.Length; i++)
			{
				if (string.Compare(Thickness, _ceilingSettings[i].Thickness) == 0)
				{
					thickness = _ceilingSettings[i].Thick;
					break;
				}
			}

			return thickness;
		}

		/// <summary>
		/// Returns double.MinValue when no ceiling entry has the label.
		/// </summary>
		static public double GetCeilingREIPerp(string Thickness)
		{
			double REIPerp = double.MinValue;

			for (int i = 0; i < _ceilingSettings.Length; i++)
			{
				if (string.Compare(Thickness, _ceilingSettings[i].Thickness) == 0)
				{
					REIPerp = _ceilingSettings[i].REIPerp;
					break;
				}
			}

			return REIPerp;
		}

		/// <summary>
		/// Returns double.MinValue when no ceiling entry has the label.
		/// </summary>
		static public double GetCeilingREAPerp(string Thickness)
		{
			double REAPerp = double.MinValue;

			for (int i = 0; i < _ceilingSettings.Length; i++)
			{
				if (string.Compare(Thickness, _ceilingSettings[i].Thickness) == 0)
				{
					REAPerp = _ceilingSettings[i].REAPerp;
					break;
				}
			}

			return REAPerp;
		}

		/// <summary>
		/// Returns double.MinValue when no ceiling entry has the label.
		/// </summary>
		static public double GetCeilingREIPara(string Thickness)
		{
			double REIPara = double.MinValue;

			for (int i = 0; i < _ceilingSettings.Length; i++)
			{
				if (string.Compare(Thickness, _ceilingSettings[i].Thickness) == 0)
				{
					REIPara = _ceilingSettings[i].REIPara;
					break;
				}
			}

			return REIPara;
		}

		/// <summary>
		/// Searches by enum value instead of using a fixed index, so reordering the table keeps
		/// center span as the default. With the table as written the match is at index 8. If the
		/// entry were removed, this would fall back to index 0.
		/// </summary>
		static public LocationItem GetLocationDefaultItem()
		{

			StrongbackLocEnum defaultLocate = StrongbackLocEnum.STBK_AT_CENTER_SPAN;
			int defaultIndex = 0;

			for (int i = 0; i < _locationSettings.Length; i++)
			{
				if ((int) defaultLocate == _locationSettings[i].Location)
				{
					defaultIndex = i;
					break;
				}
			}


			return _locationSettings[defaultIndex];
		}

		/// <summary>
		/// Returns the shared array, not a copy.
		/// </summary>
		static public LocationItem[] GetAvailableLocations()
		{
			return _locationSettings;
		}

		static public List<string> GetLocationDescriptions()
		{
			List<string> descriptions = new List<string>();

			for (int i = 0; i < _locationSettings.Length; i++)
			{
				string description = _locationSettings[i].Description;

				descriptions.Add(description);
			}

			return descriptions;
		}

		/// <summary>
		/// An unknown or unmatched description yields STBK_AT_CENTER_SPAN, which is the same value
		/// as the default location.
		/// </summary>
		static public StrongbackLocEnum GetLocationID(string description)
		{

			StrongbackLocEnum locationID = StrongbackLocEnum.STBK_AT_CENTER_SPAN;

			for (int i = 0; i < _locationSettings.Length; i++)
			{
				if (string.Compare(description, _locationSettings[i].Description) == 0)
				{
					locationID = (StrongbackLocEnum)_locationSettings[i].Location;
					break;
				}
			}


			return locationID;
		}

		/// <summary>
		/// The fallback is a literal, not a resource string. It can therefore differ from the
		/// localized description of the center-span entry when the location has no table entry.
		/// </summary>
		static public string GetLocationString(StrongbackLocEnum location)
		{

			string locationString = "Center Span";

			for (int i = 0; i < _locationSettings.Length; i++)
			{
				if ((int) location == _locationSettings[i].Location)
				{
					locationString = _locationSettings[i].Description;
					break;
				}
			}


			return locationString;
		}

		/// <summary>
		/// Returns true only for these three building codes.
		/// </summary>
		static public bool DoVibrationCheck(BuildingCode buildingCode)
		{

			if (buildingCode == BuildingCode.BLDG_TJI_FLOOR_06_OTHER ||
					buildingCode == BuildingCode.BLDG_TJI_FLOOR_06_LIVING ||
					buildingCode == BuildingCode.BLDG_TJI_FLOOR_03_OTHER)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Uses the same three codes as DoVibrationCheck and gives 255.0 for them and 0.0
		/// otherwise. Keep the two lists in step, or a code that is checked for vibration would get
		/// no load.
		/// </summary>
		static public double CodeVibrationLoad(BuildingCode buildingCode)
		{

			if (buildingCode == BuildingCode.BLDG_TJI_FLOOR_06_OTHER ||
					buildingCode == BuildingCode.BLDG_TJI_FLOOR_06_LIVING ||
					buildingCode == BuildingCode.BLDG_TJI_FLOOR_03_OTHER)
			{
				return 255.0;
			}
			return 0.0;
		}
	}
}
