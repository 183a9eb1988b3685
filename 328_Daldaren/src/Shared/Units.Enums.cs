namespace Daldaren.Shared
{
  using System;
  using System.Runtime.Serialization;
  using System.Diagnostics.CodeAnalysis;
  using System.Resources;
  using LormeNix.Common;
  using LormeNix.DisplayProperties;
  using LormeNix.EntityType.BusinessEntities;
  using LormeNix.EntityType.BusinessManagers;
  using LormeNix.Foundation.PluginsAPI.Plugins.LicensingManager.LicenseSecurityManager;
  using LormeNix.Foundation.PluginsAPI.Plugins;
  using LormeNix.Foundation.PluginsAPI.Plugins.LicensingManager;
  using LormeNix.Infrastructure.ProductInfo;

  using Daldaren.LocalizedStrings;
  using Daldaren.Interfaces;
  using static Daldaren.LocalizedStrings.Strings;
  using Daldaren.Utility;

  using LogonComponent;


  /// <summary>
  /// Localized unit types
  /// </summary>
  public partial class Units : IPersist, ISerializable
  {
    /// <summary>
    /// Definition of TokenType.
    /// </summary>
    private enum TokenType
    {
      FloatToken,
      PlusToken,
      MinusToken,
      TimesToken,
      DivideToken,
      LeftParenToken,
      RightParenToken
    }

    protected struct BaseUnits
    {
      public int UnitIndex;
      public Strings.ID LabelID;
      public int Precision;
    };


    /// <summary>
    /// Definition of the Category enum.
    /// </summary>
    public enum Category
    {
      Length,
      Angle,
      Area,
      Volume,
      Mass,
      Density,
      Force,
      Moment,
      Pressure,
      /// <summary>
      /// LineLoad stays in the enum because removing it would shift the numeric value of every
      /// later category.
      /// </summary>
      [Obsolete("Unit category deprecated; please use ForcePerUnitLength instead.")]
      LineLoad,
      MomentOfInertia,
      Speed,
      Temperature,
      ForcePerUnitLength,
      FlexuralRigidity,
      Frequency,
      Time
    };

    /// <summary>
    /// Definition of the Type enum.
    /// </summary>
    public enum Type
    {
      /// <summary>
      /// Each type names its Category through UnitCategory, and several types can share one
      /// category. Inserting a member anywhere but the end would change the numeric value of every
      /// member after it.
      /// </summary>
      [UnitCategory(Category.Length)]
      Distance,
      [UnitCategory(Category.Length)]
      BigDistance,
      [UnitCategory(Category.Length)]
      Deflection,
      [UnitCategory(Category.Angle)]
      Angle,
      [UnitCategory(Category.Angle)]
      Slope,
      [UnitCategory(Category.Area)]
      Area,
      [UnitCategory(Category.Volume)]
      Volume,
      [UnitCategory(Category.Volume)]
      SectionModulus,
      [UnitCategory(Category.Mass)]
      Mass,
      [UnitCategory(Category.Density)]
      Density,
      [UnitCategory(Category.Force)]
      Force,
      [UnitCategory(Category.Force)]
      ConcentratedLoad,
      [UnitCategory(Category.Moment)]
      Moment,
      [UnitCategory(Category.Pressure)]
      Pressure,
      [UnitCategory(Category.Pressure)]
      Stress,
      [UnitCategory(Category.Pressure)]
      AreaLoad,
      [UnitCategory(Category.Pressure)]
      ElasticityModulus,
      /// <summary>
      /// Kept in place for the same reason as Category.LineLoad; new code uses ForcePerUnitLength.
      /// </summary>
      [UnitCategory(Category.LineLoad)]
      [Obsolete("Unit deprecated; please use ForcePerUnitLength instead.")]
      LineLoad,
      [UnitCategory(Category.MomentOfInertia)]
      MomentOfInertia,
      [UnitCategory(Category.Speed)]
      Speed,
      [UnitCategory(Category.Temperature)]
      Temperature,
      [UnitCategory(Category.Length)]
      HugeDistance,
      [UnitCategory(Category.Density)]
      BigDensity,
      [UnitCategory(Category.ForcePerUnitLength)]
      ForcePerUnitLength,
      [UnitCategory(Category.ForcePerUnitLength)]
      BigForcePerUnitLength,
      [UnitCategory(Category.Length)]
      SpacingDistance,
      [UnitCategory(Category.FlexuralRigidity)]
      FlexuralRigidity,
      [UnitCategory(Category.ForcePerUnitLength)]
      HugeForcePerUnitLength,
      [UnitCategory(Category.Area)]
      SmallArea, // needed to support small services pads
      [UnitCategory(Category.Frequency)]
      Frequency,
      [UnitCategory(Category.Time)]
      Time,
    }

    /// <summary>
    /// Defines the unit label display format
    /// </summary>
    [Flags]
    public enum FormatOptions
    {
      /// <summary>
      /// Values are bit flags and combine, e.g. DisplayLabel | Trimmed is 0x03. None gives no label
      /// and keeps trailing zeroes.
      /// </summary>
      None         = 0x00,
      /// <summary>
      /// Specifies that the unit label (mm, kN, Pa, etc) is appeneded to the string.
      /// </summary>
      DisplayLabel  = 0x01,

      /// <summary>
      /// Specifies that trailing zeroes are removed from the string.
      /// </summary>
      Trimmed     = 0x02,

      /// <summary>
      /// Asks for a second section in other units after the value (an angle's converter clears it
      /// where that section has no value).
      /// </summary>
      ShowSecondaryUnits = 0x04
    }

    /// <summary>
    /// Defines display style for dialogs and property pages.
    /// </summary>
    public enum Display
    {
      /// <summary>
      /// Values are displayed in decimal.
      /// </summary>
      Decimal,

      /// <summary>
      /// Values are displayed fractionally, e.g. 4' 3 1/8"
      /// </summary>
      Fractional,
    };

    /// <summary>
    /// Definition of the UnitSet enum.
    /// </summary>
    public enum UnitSet
    {
      /// <summary>
      /// Numbering starts at 0 and each later set takes the next value.
      /// </summary>
      [LocDisplayName(ID.Units_Unitset_Imperial_Internal)]
      Imperial_Internal=0,
      [LocDisplayName(ID.Units_Unitset_Imperial_Output)]
      Imperial_Output,
      [LocDisplayName(ID.Units_Unitset_Imperial2_Internal)]
      Imperial2_Internal,
      [LocDisplayName(ID.Units_Unitset_Imperial2_Output)]
      Imperial2_Output,
      [LocDisplayName(ID.Units_Unitset_Imperial3_Output)]
      Imperial3_Output,
      [LocDisplayName(ID.Units_Unitset_Imperial4_Output)]
      Imperial4_Output,
      [LocDisplayName(ID.Units_Unitset_Metric1_Internal)]
      Metric1_Internal,
      [LocDisplayName(ID.Units_Unitset_Metric1_Output)]
      Metric1_Output,
      [LocDisplayName(ID.Units_Unitset_Metric2_Internal)]
      Metric2_Internal,
      [LocDisplayName(ID.Units_Unitset_Metric2_Output)]
      Metric2_Output,
      [LocDisplayName(ID.Units_Unitset_Metric3_Internal)]
      Metric3_Internal,
      [LocDisplayName(ID.Units_Unitset_Metric3_Output)]
      Metric3_Output,
      [LocDisplayName(ID.Units_Unitset_MetricUK_Output)]
      MetricUK_Output,
      [LocDisplayName(ID.Units_Unitset_Imperial5_Output)]
      Imperial5_Output,
      [LocDisplayName(ID.Units_Unitset_Imperial6_Output)]
      Imperial6_Output,
    };

    /// <summary>
    /// Definition of the LengthUnits enum.
    /// </summary>
    public enum LengthUnits
    {
      Inches,
      Feet,
      FIS,
      SxthInch,
      Mile,
      MM,
      CM,
      Meters,
      KM,
      FIF,
      FID,
      IF,
      // Ten-thousandths of an inch (part 316's dummy panel depth).
      TenThousanthInch,
      // Typographic points, 72 to the inch (part 307's label font size).
      Points,
      // Thousandths of an inch (part 313's decking thickness).
      Thousandths,
      // Eighths of an inch (part 318's beam pocket overlap).
      Eigths,
      // Read by the suite's tests under this name (millimetres).
      mm = MM,
      // Read by part 318 under this name: a notching tolerance it reads in "degrees" is a length
      // too, taken in inches.
      Degrees = Inches,
      // Thirty-seconds of an inch (part 204's contact tolerance), after Eigths.
      ThirtySecondInch = Eigths + 1,
      // Part 015's CDT writers: the suite's own length unit, millimetres or inches as it runs
      // (Distance's internal unit). No converter holds it: DistanceToInternal and
      // InternalToDistance take a value in it as it stands.
      mmOrInch = 1000,
      // The system length unit (323's hole diameter table): the suite's own, as mmOrInch.
      System = mmOrInch,
      // Hundredths of an inch (part 318's infill stud spacing bound).
      InchHundredths = 1001,
      // Half inches (part 020's smallest zoom window).
      HalfInch = 1002,
      // Screen pixels at the logical 96 to the inch (part 020's margin around a zoom to the
      // selected entity).
      pixel = 1003,
      // Part 215's repair connection grid: fastener distances held in inches, shown as fractions of
      // an inch; the number is in inches.
      English_Fractional_Stringent = Inches,
      // Part 324's strongback input: a length in yards, feet and inches, held in inches (as IF).
      YardsFeetInches = IF,
    };

    /// <summary>
    /// Definition of the AngleUnits enum.
    /// </summary>
    public enum AngleUnits
    {
      Degrees,
      Radians,
      Grad,
      Rise12,
      Rise10,
    };

    /// <summary>
    /// Definition of the AreaUnits enum.
    /// </summary>
    public enum AreaUnits
    {
      mm2,
      cm2,
      m2,
      in2,
      ft2,
    };

    /// <summary>
    /// Definition of the VolumeUnits enum.
    /// </summary>
    public enum VolumeUnits
    {
      mm3,
      cm3,
      m3,
      in3,
      ft3
    };

    /// <summary>
    /// Definition of the MassUnits enum.
    /// </summary>
    public enum MassUnits
    {
      mg,
      gram,
      kg,
      tonne,
      ounce,
      lb,
      shortTon,
    };

    /// <summary>
    /// Definition of the DensityUnits enum.
    /// </summary>
    public enum DensityUnits
    {
      n_mm3,
      kn_m3,
      kg_m3,
      lb_in3,
      lb_ft3
    };

    /// <summary>
    /// Definition of the ForceUnits enum.
    /// </summary>
    public enum ForceUnits
    {
      n,
      kn,
      kg,
      lb,
    };

    /// <summary>
    /// Definition of the MomentUnits enum.
    /// </summary>
    public enum MomentUnits
    {
      Nm,
      kNm,
      Nmm,
      kgm,
      kgcm,
      lbin,
      lbft,
    };

    /// <summary>
    /// Definition of the PressureUnits enum.
    /// </summary>
    public enum PressureUnits
    {
      Pa,
      N_m2,
      kPa,
      kN_m2,
      N_cm2,
      kg_cm2,
      kg_m2,
      lb_in2,
      lb_ft2,
      N_mm2,
    };

    /// <summary>
    /// Definition of the LineLoadUnits enum.
    /// </summary>
    [Obsolete("Unit deprecated; please use ForcePerUnitLength instead.")]
    public enum LineLoadUnits
    {
      N_m,
      kN_m,
      N_cm,
      kg_cm,
      kg_m,
      lb_in,
      lb_ft
    };

    /// <summary>
    /// Definition of the ForcePerUnitLengthUnits enum.
    /// </summary>
    public enum ForcePerUnitLengthUnits
    {
      /// <summary>
      /// The first seven members match LineLoadUnits in name and order, so they share numeric
      /// values; kN_mm and kip_in are added after them.
      /// </summary>
      N_m,
      kN_m,
      N_cm,
      kg_cm,
      kg_m,
      lb_in,
      lb_ft,
      kN_mm,
      kip_in,
    };

    /// <summary>
    /// Definition of the MomentOfInertiaUnits enum.
    /// </summary>
    public enum MomentOfInertiaUnits
    {
      m4,
      cm4,
      mm4,
      in4
    }

    /// <summary>
    /// Definition of the SpeedUnits enum.
    /// </summary>
    public enum SpeedUnits
    {
      m_s,
      mm_s,
      km_s,
      km_hr,
      ft_s,
      mph,
      in_s,
    }

    /// <summary>
    /// Definition of the TemperatureUnits enum.
    /// </summary>
    public enum TemperatureUnits
    {
      kelvin,
      celsius,
      fahrenheit
    }

    /// <summary>
    /// Definition of the FlexuralRigidityUnits enum.
    /// </summary>
    public enum FlexuralRigidityUnits
    {
      N_mm2,
      lb_in2
    }

    /// <summary>
    /// Definition of the FrequencyUnits enum.
    /// </summary>
    public enum FrequencyUnits
    {
      Hz,
    }

    /// <summary>
    /// Definition of the TimeUnits enum.
    /// </summary>
    public enum TimeUnits
    {
      s,
    }

    private class TemperatureConverter : UnitConverter
    {
      private static float[] TemperatureConversions = {-1,-1,-1};

      public override Category GetSupportedCategory()
      {
        return Category.Temperature;
      }

      /// <summary>
      /// Converts by way of Fahrenheit: the value is first turned into °F, then into the target
      /// unit. Any index other than celsius or kelvin, on either side, is taken as Fahrenheit.
      /// Example: 20 °C gives 1.8 × 20 + 32 = 68 °F, then 0.5555556 × (68 − 32) + 273.16 = 293.16
      /// K.
      /// </summary>
      public override float ConvertUnit( float val, int indexFrom, int indexTo )
      {
        float tempFahrenheit;

        if ( indexFrom == (int)TemperatureUnits.celsius )
        {
          tempFahrenheit = 1.8f * val + 32;
        }
        else if ( indexFrom == (int)TemperatureUnits.kelvin )
        {
          // Kelvin uses an offset of 273.16 here and when converting back, so both directions
          // agree and a kelvin-to-kelvin call returns its input up to float rounding.
          tempFahrenheit = 1.8f * ( val - 273.16f ) + 32;
        }
        else
        {
          tempFahrenheit = val;
        }

        if ( indexTo == (int)TemperatureUnits.celsius )
        {
          // 0.5555556 is 1/1.8, the inverse of the factor used to reach Fahrenheit.
          return (0.5555556f * ( tempFahrenheit - 32.0f ) );
        }
        else if ( indexTo == (int)TemperatureUnits.kelvin )
        {
          return ( 0.5555556f * ( tempFahrenheit - 32.0f ) + 273.16f );
        }

        // A Fahrenheit target needs no further step. A call with equal indexes still passes
        // through the Fahrenheit value.
        return tempFahrenheit;
      }

      protected override ID[] UnitLabelIDs
      {
        get
        {
          // Labels follow TemperatureUnits order (kelvin, celsius, fahrenheit), the same enum
          // values ConvertUnit compares against.
          return new ID[] { ID.UnitLabels_Temperature_kelvin, ID.UnitLabels_Temperature_celsius, ID.UnitLabels_Temperature_fahrenheit };
        }
      }
    }

    private partial class SpeedConverter : UnitConverter
    {
      /// <summary>
      /// How many of each unit make one metre per second, one entry per SpeedUnits member in enum
      /// order; e.g. 10 m/s is 36 km/h and about 22.37 mph. A new unit needs an entry here and in
      /// UnitLabelIDs at the same position.
      /// </summary>
      private static float[] SpeedConversions =
        {1,1000,.001f,3.6f,3.28084f,2.236936f,39.37008f};

      protected override ID[] UnitLabelIDs
      {
        get
        {
          // Same order as SpeedUnits and SpeedConversions.
          return new ID[] { ID.UnitLabels_Speed_m_s, ID.UnitLabels_Speed_mm_s, ID.UnitLabels_Speed_km_s, ID.UnitLabels_Speed_km_hr,
                            ID.UnitLabels_Speed_ft_s, ID.UnitLabels_Speed_mph, ID.UnitLabels_Speed_in_s};
        }
      }
    }
  }
}
