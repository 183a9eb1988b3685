/*
 * Describes the farm loading standard under the 1995 building code. It fixes the importance level
 * to Farm and supplies constant importance factors, default floor and roof loads in psf, the 1995
 * wind design methods, a location table and a static table of roof deflection values. Copying goes
 * through two constructors: a same-type copy keeps two farm-only fields, while conversion from
 * another NBCC standard either keeps the farm wind and piggyback limits or installs farm defaults.
 * In both paths the wind maximum dead loads are clamped to the roof chord dead loads.
 * InitializeRoofDeflection spreads the nine table rows over three ceiling types and three ratio
 * slots.
 */
#region Using

using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;

#endregion Using

namespace LormeNix.Engineering.BuildingCode.NBCC
{
   [Serializable]
   public class NBCCPart4FarmLoadingStandardProperties : LoadingStandardPropertiesNBCC, ISerializable
   {
      #region Loading Standard

      /// <summary>
      /// Holds the bottom chord live load exposed by NBCCBotChdLive; the converting constructor and
      /// InitializeDefaultValues reset it to 0.
      /// </summary>
      private double nbccBotChdLive;
      /// <summary>
      /// Backing field for SlopeReduction; it is true after InitializeDefaultValues.
      /// </summary>
      private bool snowSlopeReduction;
      private WindConsiderationOptions considerWindLoading;

      protected override Defaults.BuildingCode BuildingCode => Defaults.BuildingCode.NBCC1995;

      //******************************************************************************************
      //  Property name   :  AllowedMinRoofDeflectionSetValues
      //
      //  Description     : Gets the allowed values for MinRoofDefl properties for this
      //                    Loading Standard.
      //
      //  Arguments       : N/A
      //
      //  Return Value     : int[][]
      //*******************************************************************************************
      public override int[][] AllowedMinRoofDeflectionSetValues
      {
         get
         {
            // Returns the shared static array itself, not a copy, so changes made through it reach
            // every instance and InitializeRoofDeflection.
            return RoofDeflectionSetValues;
         }
      }

      //******************************************************************************************
      //  Property Name : LoadingStandardName
      //
      //  Description   : Gets the name of this loading standard.
      //
      //  Arguments     : N/A
      //
      //  Return Value  : string
      //*******************************************************************************************
      public override string LoadingStandardName
      {
         get
         {
            // Localized display text, looked up on each read.
            return Strings.Text(BuildingCodeStrings.LoadingStandardNBCC1995F);
         }
      }

      //******************************************************************************************
      //  Property Name : LoadingStandard
      //
      //  Description   :  Returns the LoadingStandard this instance represents.
      //
      //  Arguments     :  N/A
      //
      //  Return Value  : LoadingStandard
      //*******************************************************************************************
      public override LoadingStandardType LoadingStandard
      {
         get
         {
            return LoadingStandardType.NBCCFarm;
         }
      }

      /// <summary>
      /// Reads and writes only this class's own considerWindLoading field.
      /// </summary>
      public override WindConsiderationOptions ConsiderWindLoading
      {
         get
         {
            return considerWindLoading;
         }
         set
         {
            considerWindLoading = value;
         }
      }

      public NBCCPart4FarmLoadingStandardProperties()
      {
      }
      private NBCCPart4FarmLoadingStandardProperties(NBCCPart4FarmLoadingStandardProperties source) : base(source)
      {
         // The farm-only fields are copied field by field, so NBCCBotChdLive and SlopeReduction of
         // the copy match the source.
         nbccBotChdLive = source.nbccBotChdLive;
         snowSlopeReduction = source.snowSlopeReduction;

         // The max allowable dead loads have a 5psf factor which we need to reconcile between the
         // loading standards when we copy them
         WindMaxBotDead = Math.Min(source.WindMaxBotDead, RoofBottomChordDeadLoad);
         // Each wind maximum takes the smaller of the source value and the roof dead load present
         // after base(source). For example, a source maximum of 6 psf with a 4 psf top chord dead
         // load gives 4 psf.
         WindMaxTopDead = Math.Min(source.WindMaxTopDead, RoofTopChordDeadLoad);
         // The piggyback top chord dead load is copied without clamping.
         PiggyBackTCDead = source.PiggyBackTCDead;
      }
      
      public NBCCPart4FarmLoadingStandardProperties(LoadingStandardPropertiesNBCC source) : base(source)
      {
         // SlopeReduction is read through the source's own override, so a farm source passes on
         // its snowSlopeReduction field.
         SlopeReduction = source.SlopeReduction;
         // A converted standard starts with no bottom chord live load, even when the source is a
         // farm standard.
         nbccBotChdLive = 0d;
         // The max allowable dead loads have a 5psf factor which we need to reconcile between the
         // loading standards when we copy them
         if (source is NBCCPart4FarmLoadingStandardProperties)
         {
            // Applies the same clamping as the copy constructor, against the roof dead loads as
            // they stand after base(source).
            WindMaxBotDead = Math.Min(source.WindMaxBotDead, RoofBottomChordDeadLoad);
            WindMaxTopDead = Math.Min(source.WindMaxTopDead, RoofTopChordDeadLoad);
            PiggyBackTCDead = source.PiggyBackTCDead;
         }
         // Create default values for a farm loading standard
         else
         {
            // A non-farm source gets the farm defaults, replacing whatever base(source) set: 30
            // psf floor top chord live, 7 and 4 psf roof bottom and top chord dead, and 4 psf for
            // both wind maxima and the piggyback load.
            FloorTopChordLiveLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(30, PressureMeasurementUnit.PoundsPerSquareFeet);
            RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(7, PressureMeasurementUnit.PoundsPerSquareFeet);
            RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
            WindMaxBotDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
            WindMaxTopDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
            PiggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
         }
      }

      //******************************************************************************************
      //  Function Name : InitializeDefaultValues
      //
      //  Description   : Initializes the structures default values.
      //
      //  Return Value  : N/A
      //*******************************************************************************************/
      public override void InitializeDefaultValues()
      {
         // The base defaults run first and are then overwritten by the farm values below. These
         // use the same psf figures as the converting constructor, plus slope reduction on and the
         // NBCC95MWFRS wind method.
         base.InitializeDefaultValues();

         FloorTopChordLiveLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(30, PressureMeasurementUnit.PoundsPerSquareFeet);
         RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(7, PressureMeasurementUnit.PoundsPerSquareFeet);
         RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
         nbccBotChdLive = 0d;
         snowSlopeReduction = true;
         WindDesignMethod = WindDesignMethodCA.NBCC95MWFRS;
         WindMaxBotDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
         WindMaxTopDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
         PiggyBackTCDead = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(4, PressureMeasurementUnit.PoundsPerSquareFeet);
      }

      #endregion Loading Standard

      #region Serialization

      /// <summary>
      /// Formatter entry point; all restoring is left to the base constructor.
      /// </summary>
      NBCCPart4FarmLoadingStandardProperties(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }
      #endregion Serialization

      #region AllowedWindDesignMethods

      //******************************************************************************************
      //  Property Name : AllowedWindDesignMethods
      //
      //  Description: Gets the wind design methods that are allowed with this loading standard.
      //
      //  Arguments  : N/A
      //
      //  Return     : WindDesignMethodCA[]
      //*******************************************************************************************/
      public override WindDesignMethodCA[] AllowedWindDesignMethods
      {
         get
         {
            // Builds a new array on each call; only the 1995 methods and UserDefined are offered.
            return new WindDesignMethodCA[] { WindDesignMethodCA.NBCC95CC, 
                                        WindDesignMethodCA.NBCC95MWFRS, 
                                        WindDesignMethodCA.UserDefined};

         }
      }

      #endregion AllowedWindDesignMethods

      public override LoadingStandardProperties Copy()
      {
         return new NBCCPart4FarmLoadingStandardProperties(this);
      }

      internal override LocationDataProvider LocationDataProvider
      {
         get
         {
            return LocationDataProviderNBCC1995.Instance;
         }
      }

      #region Roof Deflections

      /// <summary>
      /// Holds nine rows of nine values, read in order by InitializeRoofDeflection. Rows 0, 3 and 6
      /// go to Clg1, rows 1, 4 and 7 to Clg2, and rows 2, 5 and 8 to Clg3. With fewer than nine
      /// rows, that method throws IndexOutOfRangeException.
      /// </summary>
      private static int[][] RoofDeflectionSetValues = {
                                         new int[] { 360, 180, 240, 120, 120, 120, 360, 120, 120 }, 
                                         new int[] { 240, 180, 240, 120, 120, 120, 240, 120, 120 }, 
                                         new int[] { 240, 180, 240, 120, 120, 120, 240, 120, 120 }, 
                                         new int[] { 180, 180, 240, 120, 120, 120, 360, 120, 120 }, 
                                         new int[] { 180, 180, 240, 120, 120, 120, 240, 120, 120 }, 
                                         new int[] { 180, 180, 240, 120, 120, 120, 240, 120, 120 }, 
                                         new int[] { 360, 180, 240, 120, 120, 120, 360, 120, 120 }, 
                                         new int[] { 240, 180, 240, 120, 120, 120, 240, 120, 120 }, 
                                         new int[] { 240, 180, 240, 120, 120, 120, 240, 120, 120 } };
      //******************************************************************************************
      //  Method Name : AllowableImportanceLevels
      //
      //  Description :   Gets the array of allowable importance levels for this specific LoadingStandard.
      //
      //  Return Value  : NBCCImportanceCategory[] - Importance Levels
      //*******************************************************************************************/
      public override NBCCImportanceCategory[] AllowableImportanceLevels
      {
         get
         {
            // Farm is the only selectable level, matching the fixed ImportanceLevel below.
            return new NBCCImportanceCategory[] { NBCCImportanceCategory.Farm };
         }
      }

      public override NBCCImportanceCategory ImportanceLevel
      {
         // Always reports Farm. The empty setter drops any assigned level, so the base
         // ImportanceLevel setter never runs through this property.
         get => NBCCImportanceCategory.Farm;
         set { }
      }

      protected override void InitializeRoofDeflection()
      {
         // A fresh dictionary replaces any earlier one, so repeated calls rebuild all nine
         // parameter sets from the table.
         _roofDeflectionParameters = new System.Collections.Generic.Dictionary<CeilingType, DeflectionParameter[]>();
         _roofDeflectionParameters[CeilingType.Clg1] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
         _roofDeflectionParameters[CeilingType.Clg2] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
         _roofDeflectionParameters[CeilingType.Clg3] = new DeflectionParameter[] { new DeflectionParameter(), new DeflectionParameter(), new DeflectionParameter() };
         // index runs from 0 to 8 across the nested calls, and each ratioIndex pass takes three
         // consecutive rows, one per ceiling type. For example, ratioIndex 1 gives Clg1 row 3,
         // Clg2 row 4 and Clg3 row 5.
         int index = 0;

         for (int ratioIndex = 0; ratioIndex < 3; ratioIndex++)
         {
            InitialParameterSets(_roofDeflectionParameters[CeilingType.Clg1][ratioIndex], RoofDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
            InitialParameterSets(_roofDeflectionParameters[CeilingType.Clg2][ratioIndex], RoofDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
            InitialParameterSets(_roofDeflectionParameters[CeilingType.Clg3][ratioIndex], RoofDeflectionSetValues[index++], DeflectionAbsoluteDefaults);
         }
      }
      #endregion Roof Deflections

      #region Importance

      /// <summary>
      /// All four deflection factors return 1 regardless of ImportanceLevel.
      /// </summary>
      public override double ImportanceWindDefl
      {
         get { return 1; }
      }

      public override double ImportanceSnowDefl
      {
         get { return 1; }
      }

      public override double ImportanceSeismicDefl
      {
         get { return 1; }
      }

      public override double ImportanceLiveDefl
      {
         get { return 1; }
      }

      /// <summary>
      /// The wind, snow and seismic strength factors are a constant 0.8, while live strength stays
      /// at 1.
      /// </summary>
      public override double ImportanceWindStr
      {
         get { return 0.8; }
      }

      public override double ImportanceSnowStr
      {
         get { return 0.8; }
      }

      public override double ImportanceSeismicStr
      {
         get { return 0.8; }
      }

      public override double ImportanceLiveStr
      {
         get { return 1; }
      }
      #endregion Importance

      #region Floor Dead

      public override float AllowedMinFloorTopChordLiveLoad
      {
         get
         {
            // Set at 30 psf, the same value the defaults assign to FloorTopChordLiveLoad, so the
            // default sits exactly at this minimum.
            return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(30, PressureMeasurementUnit.PoundsPerSquareFeet);
         }
      }

      #endregion Floor Dead

      #region Misc Loads

      //******************************************************************************************
      //  Property Name : NBCCBotChdLive
      //
      //  Description   : Gets or sets the bottom chord live load.
      //
      //  Arguments     : N/A
      //
      //  Return Value  : The bottom chord live load.
      //*******************************************************************************************/
      public double NBCCBotChdLive
      {
         get
         {
            return nbccBotChdLive;
         }
         set
         {
            nbccBotChdLive = value;
         }
      }

      /// <summary>
      /// Overrides SlopeReduction with the farm-only snowSlopeReduction field, which the converting
      /// constructor fills from the source and InitializeDefaultValues sets to true.
      /// </summary>
      public override bool SlopeReduction
      {
         get
         {
            return snowSlopeReduction;
         }
         set
         {
            snowSlopeReduction = value;
         }
      }
      #endregion Misc Loads
   }
}
