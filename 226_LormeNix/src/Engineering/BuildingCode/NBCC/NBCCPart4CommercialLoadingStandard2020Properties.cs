/*
 * Describes the 2020 commercial loading standard by naming its building code, allowed wind design
 * methods and location table, and by supplying importance factors and default dead and moving
 * loads. Each importance factor is chosen by a switch on ImportanceLevel, separately for
 * deflection and for strength. InitializeDefaultValues runs the base defaults, then this
 * standard's own defaults, then moves a wind method of the MWFRS or CC kind onto its 2020 variant.
 * Setting the importance level to post-disaster also forces the opening category.
 */
#region Usings

using System;
using System.Runtime.Serialization;
using LormeNix.BuildingCode.NorthAmerica.Loading;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;

#endregion Usings

namespace LormeNix.Engineering.BuildingCode.NBCC
{
   [Serializable]
   public class NBCCPart4CommercialLoadingStandard2020Properties : NBCCPart4CommercialLoadingStandardPropertiesBase, IRoofMovingLoad
   {
      private double _roofTopChordDeadLoad;
      private double _roofBottomChordDeadLoad;

      protected override Defaults.BuildingCode BuildingCode => Defaults.BuildingCode.NBCC2020;

      public override bool IsBuildingCodeNewerThan2010 => true;

      public override LoadingStandardType LoadingStandard => LoadingStandardType.NBCCCommercial2020;

      /// <summary>
      /// Builds a new array on each call, so a caller that changes it does not alter the allowed
      /// set.
      /// </summary>
      public override WindDesignMethodCA[] AllowedWindDesignMethods
      {
         get
         {
            return new WindDesignMethodCA[]
            {
               WindDesignMethodCA.NBCC2020CC,
               WindDesignMethodCA.NBCC2020MWFRS,
               WindDesignMethodCA.UserDefined
            };
         }
      }
      public override NBCCImportanceCategory ImportanceLevel
      {
         get => base.ImportanceLevel;
         set
         {
            // The base value is stored first. Only CommercialPostDisaster then sets
            // OpeningCategory to Category3; any other level leaves the current opening category as
            // it was, even after a switch away from post-disaster.
            base.ImportanceLevel = value;

            if (value == NBCCImportanceCategory.CommercialPostDisaster)
            {
               OpeningCategory = OpeningConditions.Category3;
            }
         }
      }

      public NBCCPart4CommercialLoadingStandard2020Properties()
      {
         // Only the parameterless constructor turns both moving-load checks on here; the copy and
         // converting constructors leave them to base(source).
         ConsiderRoofBeamMovingLoad = true;
         ConsiderRoofTrussMovingLoad = true;
      }
      private NBCCPart4CommercialLoadingStandard2020Properties(NBCCPart4CommercialLoadingStandard2020Properties source) : base(source)
      {
      }

      public NBCCPart4CommercialLoadingStandard2020Properties(LoadingStandardPropertiesNBCC source) : base(source)
      {
      }

      public override void InitializeDefaultValues()
      {
         base.InitializeDefaultValues();

         // Runs after the base defaults, so anything the base set for the same properties is
         // overwritten by this standard's values.
         InitializeLoadingStandardSpecificDefaults();

         // The MWFRS test is checked first, so a method that both tests accept becomes
         // NBCC2020MWFRS; a method that neither accepts is kept unchanged.
         if (IsWindMethodMWFRS())
         {
            WindDesignMethod = WindDesignMethodCA.NBCC2020MWFRS;
         }
         else if (IsWindMethodCC())
         {
            WindDesignMethod = WindDesignMethodCA.NBCC2020CC;
         }
      }

      #region Serialization

      /// <summary>
      /// Formatter entry point; restoring fields is left entirely to the base constructor.
      /// </summary>
      NBCCPart4CommercialLoadingStandard2020Properties(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      } 

      #endregion Serialization

      internal override LocationDataProvider LocationDataProvider
      {
         get
         {
            // Points lookups at this provider, so location ids saved under older names reach it
            // through ConvertOldLocationIDToNewID.
            return LocationDataProviderNBCC2020.Instance;
         }
      }

      public override LoadingStandardProperties Copy()
      {
         return new NBCCPart4CommercialLoadingStandard2020Properties(this);
      }

      public override float RoofBottomChordLiveLoadByCode
      {
         get
         {
            // Fixed at 10 psf, converted to the internal unit as a double and then narrowed to
            // float on each read.
            return (float)UnitsAPI.ConvertToInternal<PressureMeasurementUnit, double>(10d, PressureMeasurementUnit.PoundsPerSquareFeet);
         }
      }

      #region Importance

      /// <summary>
      /// Returns 0.75 for every commercial category and 1.0 for any other level.
      /// </summary>
      public override double ImportanceWindDefl
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 0.75;
               case NBCCImportanceCategory.CommercialLow: return 0.75;
               case NBCCImportanceCategory.CommercialNormal: return 0.75;
               case NBCCImportanceCategory.CommercialPostDisaster: return 0.75;
            }
            // The residential building codes do not reduce wind defl...
            return 1.0;
         }
      }

      /// <summary>
      /// Returns 0.9 for every commercial category and 1.0 for any other level.
      /// </summary>
      public override double ImportanceSnowDefl
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 0.9;
               case NBCCImportanceCategory.CommercialLow: return 0.9;
               case NBCCImportanceCategory.CommercialNormal: return 0.9;
               case NBCCImportanceCategory.CommercialPostDisaster: return 0.9;
            }
            return 1.0;
         }
      }

      /// <summary>
      /// Seismic deflection is 1 in every case.
      /// </summary>
      public override double ImportanceSeismicDefl
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 1;
               case NBCCImportanceCategory.CommercialLow: return 1;
               case NBCCImportanceCategory.CommercialNormal: return 1;
               case NBCCImportanceCategory.CommercialPostDisaster: return 1;
            }
            return 1.0;
         }
      }

      /// <summary>
      /// Only CommercialLow reduces the live-load deflection factor, to 0.8.
      /// </summary>
      public override double ImportanceLiveDefl
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 1;
               case NBCCImportanceCategory.CommercialLow: return 0.8;
               case NBCCImportanceCategory.CommercialNormal: return 1;
               case NBCCImportanceCategory.CommercialPostDisaster: return 1;
            }
            return 1.0;
         }
      }

      /// <summary>
      /// Strength factors rise with the category. For example, CommercialPostDisaster gives 1.25
      /// here and 1.5 for seismic, CommercialEmergencyShelter gives 1.15 and 1.3, and CommercialLow
      /// gives 0.8 for both.
      /// </summary>
      public override double ImportanceWindStr
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 1.15;
               case NBCCImportanceCategory.CommercialLow: return 0.8;
               case NBCCImportanceCategory.CommercialNormal: return 1;
               case NBCCImportanceCategory.CommercialPostDisaster: return 1.25;
            }
            return 1.0;
         }
      }

      public override double ImportanceSnowStr
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 1.15;
               case NBCCImportanceCategory.CommercialLow: return 0.8;
               case NBCCImportanceCategory.CommercialNormal: return 1;
               case NBCCImportanceCategory.CommercialPostDisaster: return 1.25;
            }
            return 1.0;
         }
      }

      /// <summary>
      /// Seismic strength spreads wider than wind and snow, at 1.3 for emergency shelters and 1.5
      /// for post-disaster.
      /// </summary>
      public override double ImportanceSeismicStr
      {
         get
         {
            switch (ImportanceLevel)
            {
               case NBCCImportanceCategory.CommercialEmergencyShelter: return 1.3;
               case NBCCImportanceCategory.CommercialLow: return 0.8;
               case NBCCImportanceCategory.CommercialNormal: return 1;
               case NBCCImportanceCategory.CommercialPostDisaster: return 1.5;
            }
            return 1.0;
         }
      }

      /// <summary>
      /// Live-load strength is 1.0 for every level, with no switch.
      /// </summary>
      public override double ImportanceLiveStr
      {
         get
         {
            return 1.0;
         }
      }

      #endregion Importance

      /// <summary>
      /// These two overrides keep their values in this class's own fields, which
      /// InitializeLoadingStandardSpecificDefaults writes.
      /// </summary>
      public override double RoofTopChordDeadLoad { get => _roofTopChordDeadLoad; set => _roofTopChordDeadLoad = value; }
      public override double RoofBottomChordDeadLoad { get => _roofBottomChordDeadLoad; set => _roofBottomChordDeadLoad = value; }

      public override void InitializeLoadingStandardSpecificDefaults()
      {
         // Defaults are given in psf and converted: roof top chord 5.2 and bottom chord 7.3, floor
         // top chord 10.4 and bottom chord 5.2.
         RoofTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);
         RoofBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(7.3f, PressureMeasurementUnit.PoundsPerSquareFeet);

         FloorTopChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.4f, PressureMeasurementUnit.PoundsPerSquareFeet);
         FloorBottomChordDeadLoad = UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.2f, PressureMeasurementUnit.PoundsPerSquareFeet);

         // Sets a 300 N moving roof load over a 200 mm by 200 mm area, converted to internal force
         // and length units.
         MovingLoadRoof = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(300f, ForceMeasurementUnit.Newtons);
         MovingLoadLengthRoof = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(200f, LengthMeasurementUnit.Millimeters);
         MovingLoadWidthRoof = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(200, LengthMeasurementUnit.Millimeters);

         // Both moving-load checks are switched on again, so calling this resets any earlier
         // choice to turn them off.
         ConsiderRoofTrussMovingLoad = true;
         ConsiderRoofBeamMovingLoad = true;
      }
   }
}
