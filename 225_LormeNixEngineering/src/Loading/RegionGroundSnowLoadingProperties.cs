/*
 * Holds the regional inputs for ground snow loading (code region family, region, altitude, snow
 * region, terrain category and a ground snow load) and defines the enums and pickers used to
 * choose them. The default constructor fills values through the virtual InitializeDefaultValues,
 * while the full constructor and CopyProps assign every field directly. Deserialization restores
 * the fields, then migrates two older layouts: an integer exposure category and an older ground
 * snow load key that also rescales altitude. The lower bound from the overridable
 * MinimumAllowedGroundSnowLoad is applied only by the GroundSnowLoad setter.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Units;

namespace LormeNix.Engineering.Loading
{
	[Serializable]
	public class RegionGroundSnowLoadingProperties : PropertiesBase, ISerializable
	{
      /// <summary>
      /// The obsolete members stay in place so the ordinals hold: NoExposure 0, SubAlpine 1, Alpine
      /// 2, Sheltered 3. The deserialization constructor relies on these values.
      /// </summary>
      public enum ExposureCategoryType
      {
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_NoExposure_DispName)] NoExposure,
         [Obsolete("Please use SnowRegionType.SubAlpine instead", true)] SubAlpine,
         [Obsolete("Please use SnowRegionType.Alpine instead", true)] Alpine,
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_Sheltered_DispName)] Sheltered,
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_SemiSheltered_DispName)] SemiSheltered,
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_WindSwept_DispName)] WindSwept
      }

      public enum GeneralRegionType
      {
         AS,
         NZS,
         ASAdditional
      }

      /// <summary>
      /// NoSnow is ordinal 0 and is the value set by InitializeDefaultValues; neither picker below
      /// offers it.
      /// </summary>
      public enum RegionType
      {
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_NoSnow_DispName)] NoSnow,
         AC,
         AN,
         AS,
         AT,
         N1,
         N2,
         N3,
         N4,
         N5
      }

      public enum SnowRegionType
      {
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_SubAlpine_DispName)] SubAlpine,
         [LocDisplayName(BuildingCodeStrings.RegionSnowLoadProps_Alpine_DispName)] Alpine,
      }

      public enum TerrainCategoryType
      {
         [LocDisplayName (BuildingCodeStrings.RegionSnowLoadProps_NoTerrain_DispName)]               NoTerrain,
         [LocDisplayName (BuildingCodeStrings.RegionSnowLoadProps_RemovalOfGroundSnowDepth_DispName)]     RemovalOfGroundSnowDepth,
         [LocDisplayName (BuildingCodeStrings.RegionSnowLoadProps_NoChangeOfGroundSnowDepth_DispName)]    NoChangeOfGroundSnowDepth,
         [LocDisplayName (BuildingCodeStrings.RegionSnowLoadProps_IncreaseOfGroundSnowDepth_DispName)]    IncreaseOfGroundSnowDepth
      }

      /// <summary>
      /// Limits the choice to the four Australian regions AC, AN, AS and AT, with the current value
      /// passed as the selection.
      /// </summary>
      public static EnumPicker GetAustraliaRegionsEnumPicker(RegionType selectedRegionType)
      {
         Enum[] elements =
            {
               RegionType.AC,
               RegionType.AN,
               RegionType.AS,
               RegionType.AT
            };
         return new EnumPicker(selectedRegionType, elements);
      }

      /// <summary>
      /// Same as the Australian picker, but limited to N1 through N5.
      /// </summary>
      public static EnumPicker GetNewZealandRegionsEnumPicker(RegionType selectedRegionType)
      {
         Enum[] elements =
            {
               RegionType.N1,
               RegionType.N2,
               RegionType.N3,
               RegionType.N4,
               RegionType.N5
            };
         return new EnumPicker(selectedRegionType, elements);
      }

      #region Data
      private GeneralRegionType generalRegion;
      private RegionType region;
      private float altitude;
      private SnowRegionType snowRegion;
      private TerrainCategoryType terrainCategory;
		private float groundSnowLoadPressure;
		#endregion // Data

      #region Properties
		public GeneralRegionType GeneralRegion
		{
			get
			{
            return generalRegion;
			}
			set
			{
            this.generalRegion = value;
			}
		}
      #endregion // Properties

      #region Construction
      /// <summary>
      /// A derived override of InitializeDefaultValues runs here, before the derived constructor
      /// body; generalRegion keeps its zero value, AS.
      /// </summary>
      public RegionGroundSnowLoadingProperties()
      {
         InitializeDefaultValues();
      }

      /// <summary>
      /// Applies the defaults first, then replaces only the region family.
      /// </summary>
      public RegionGroundSnowLoadingProperties(GeneralRegionType _generalRegion)
         : this()
      {
         generalRegion = _generalRegion;
      }

      /// <summary>
      /// _groundSnowLoad bypasses the clamp in the GroundSnowLoad setter.
      /// </summary>
      public RegionGroundSnowLoadingProperties(GeneralRegionType _generalRegion, 
                                               RegionType _region, 
                                               float _altitude, 
                                               SnowRegionType _snowRegion, 
                                               TerrainCategoryType _terrainCategory,
                                               float _groundSnowLoad)
      {
         generalRegion = _generalRegion;
         region = _region;
         altitude = _altitude;
         snowRegion = _snowRegion;
         terrainCategory = _terrainCategory;
         groundSnowLoadPressure = _groundSnowLoad;
      }

      public RegionGroundSnowLoadingProperties(RegionGroundSnowLoadingProperties props)
      {
         CopyProps(props);
      }
      #endregion // Construction

      /// <summary>
      /// Resets every field except generalRegion; altitude is 200 feet converted into the internal
      /// length unit.
      /// </summary>
      public override void InitializeDefaultValues()
      {
         region = RegionType.NoSnow;
         altitude = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(200, LengthMeasurementUnit.Feet);
         snowRegion = SnowRegionType.SubAlpine;
         terrainCategory = TerrainCategoryType.NoTerrain;
         groundSnowLoadPressure = 0;
      }

      #region Properties
	public RegionType Region
	{
	  get { return region; }
	  set { region = value; }
	}

	public float Altitude
	{
	  get { return altitude; }
	  set { altitude = value; }
	}

      public SnowRegionType SnowRegion
      {
         get { return snowRegion; }
         set { snowRegion = value; }
      }

	public TerrainCategoryType TerrainCategory
	{
	  get { return terrainCategory; }
	  set { terrainCategory = value; }
	}

      public float GroundSnowLoad
      {
         get { return groundSnowLoadPressure; }
         // With the base minimum of 0, setting -3 stores 0.
         set { groundSnowLoadPressure = Math.Max(value, MinimumAllowedGroundSnowLoad()); }
      }
      #endregion // Properties

      #region Serialization

      /// <summary>
      /// Fields are restored first; the two checks below overwrite them when keys from the older
      /// layout are present.
      /// </summary>
      protected RegionGroundSnowLoadingProperties(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.SetFields(this, info, context);

         if (SerializationHelper.ContainsName(info, "RegionGroundSnowLoadingProperties+exposureCategory"))
         {
            int oldEnum = (int)info.GetValue("RegionGroundSnowLoadingProperties+exposureCategory", typeof(int));
            // Old ordinal 1 was SubAlpine and 2 was Alpine; any other old value leaves snowRegion
            // as restored.
            if (oldEnum == 1)
            {
               snowRegion = SnowRegionType.SubAlpine;
            }
            else if (oldEnum == 2)
            {
               snowRegion = SnowRegionType.Alpine;
            }
         }
         // The presence of this older key marks the altitude for rescaling, e.g. a stored 1.2
         // becomes 1200.
         if (SerializationHelper.ContainsName(info, "RegionGroundSnowLoadingProperties+groundSnowLoad"))
         {
            groundSnowLoadPressure = info.GetSingle("RegionGroundSnowLoadingProperties+groundSnowLoad");
            altitude = 1000 * altitude; // Convert to mm
         }
      }

	  public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializationHelper.GetFieldData(this, info, context);
      }
      #endregion // Serialization

      /// <summary>
      /// Copies all six fields without the setter clamp; the copy constructor and the derived
      /// CopyProps call it.
      /// </summary>
      protected void CopyProps(RegionGroundSnowLoadingProperties props)
      {
         generalRegion = props.generalRegion;
         region = props.region;
         altitude = props.altitude;
         snowRegion = props.snowRegion;
         terrainCategory = props.terrainCategory;
         groundSnowLoadPressure = props.groundSnowLoadPressure;
      }

      /// <summary>
      /// Derived classes can override this to raise the floor that the GroundSnowLoad setter
      /// enforces.
      /// </summary>
      public virtual float MinimumAllowedGroundSnowLoad()
      {
         return 0;
      }
	}
}
