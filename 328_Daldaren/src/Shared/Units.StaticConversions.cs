using System;
using System.Text;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Foundation.Units;

namespace Daldaren.Shared
{
  /// <summary>
  /// Access to all the units in the system that is instantiable
  /// </summary>
  public partial class Units : IPersist, ISerializable
  {
    #region Nested Classes
    
    /// <summary>
    /// interprets a human readable string as a float value
    /// </summary>
    partial class FloatInterpreter
    {
      #region Fields
      float floatValue;				// value returned by interpretation
      string stringToInterpret;
      int positionInString;
      UnitConverter unitConverter;
      Units units;
      Type type;
      bool nonNumeric;				// true if last token was not an operator
      #endregion

      #region Properties
      public float FloatValue
      {
        get
        {
          return floatValue;
        }
      } // FloatValue
      #endregion

      private void SkipWhiteSpace()
      {
        while( Char.IsWhiteSpace(stringToInterpret,positionInString) ) positionInString++;
      } // SkipWhiteSpace

      private bool FindNonNumericToken()
      {
        SkipWhiteSpace();

        // The position moves past this character even when it is not a recognised operator.
        char nextChar = stringToInterpret[ positionInString++ ];
        
        Token nextToken = new Token();
        switch( nextChar )
        {
          case '+':
            nextToken.type = TokenType.PlusToken;
            break;
          case '-':
            nextToken.type = TokenType.MinusToken;
            break;
          case '*':
            nextToken.type = TokenType.TimesToken;
            break;
          case '/':
            nextToken.type = TokenType.DivideToken;
            break;
          case '(':
            nextToken.type = TokenType.LeftParenToken;
            break;
          case ')':
            nextToken.type = TokenType.RightParenToken;
            break;
          default:
            // error!
            return false;
        }
        tokenArray.Add( nextToken );
        return true;
      } // FindNonNumericToken

      private bool Scan()
      {
        int stringLength = stringToInterpret.Length;
        while( positionInString < stringLength )
        {
          // nonNumeric switches after every token, so numbers and operators are read in turn. A
          // bad operator stops the scan, sets the value to 0 and returns false.
          if( nonNumeric )
          {
            if( FindNonNumericToken() )
              nonNumeric = false;
            else
            {
              // error!
              floatValue = 0.0f;
              return false;
            }
          }
          else
          {
            // The search starts at the current position and may run to the end of the string. An
            // empty candidate is never tried, because the loop stops when testLength reaches zero.
            int testLength = stringLength - positionInString;
            float testValue = 0.0f;
            while( testLength > 0 )
            {
              string stringToConvert = stringToInterpret.Substring( positionInString, testLength );
              bool valueWasValid;
              // Each candidate is the whole rest of the string, cut back one character per pass,
              // so the longest prefix the converter accepts wins. For "3ft+2" the first candidate
              // is "3ft+2", then "3ft+", then "3ft", which is valid and becomes one number.
              testValue = unitConverter.DisplayStringToInternal( units, type, stringToConvert, this.interpretSingleValue, out valueWasValid );
              if( valueWasValid )
                break;
              testLength--;
            }

            // No prefix was accepted as a number, so the character at this position is read as an
            // operator or parenthesis.
            if( testLength <= 0 )
            {
              if( !FindNonNumericToken() )
              {
                // error!
                floatValue = 0.0f;
                return false;
              }
            }
            else
            {
              // found float
              Token nextToken = new Token();
              nextToken.type = TokenType.FloatToken;
              nextToken.tokenValue = testValue;
              tokenArray.Add( nextToken );
              
              // After a number the next token must be an operator, so the next pass goes to
              // FindNonNumericToken.
              nonNumeric = true;
              // Only the characters that formed the accepted number are used up. Scanning resumes
              // right after them.
              positionInString += testLength;
            }
          }
        }
        return true;
      } // Scan

      private bool TokensAlternate()
      {
        int numTokens = tokenArray.Count;
        // A valid sequence has an odd count: number, operator, number and so on. For example "2 *
        // 3" gives three tokens. An empty list passes this check.
        if( numTokens > 0 && (numTokens%2) == 0 )
          return false;			// an even number of tokens was passed

        bool shouldBeFloat = true;
        foreach( Token tok in tokenArray )
        {
          // The sequence must start with a number and then switch type at every token. Two numbers
          // or two operators in a row make it invalid.
          if( shouldBeFloat != (tok.type == TokenType.FloatToken) )
            return false; 	// tokens are of the same type; error!
          shouldBeFloat = !shouldBeFloat;
        }
        return true;
      } // TokensAlternate

    } // FloatInterpreter
    #endregion

    #region Class Constructor and Static Methods
    /// <summary>
    /// static constructor must be called after BaseSets and other statics are initialized
    /// </summary>
    private static void CreateCategoriesFromUnitTypes()
    {
      // Fills categoryLookup, which is indexed by the integer value of each Type member. Only the
      // first UnitCategoryAttribute on a member is used. A member without the attribute leaves its
      // entry untouched.
      foreach (int unitInt in System.Enum.GetValues(typeof(Type)))
      {
        foreach (object attr in typeof(Type).GetField(
          System.Enum.GetName(typeof(Type), unitInt)).GetCustomAttributes(false))
        {
          if (attr is UnitCategoryAttribute)
          {
            UnitCategoryAttribute uca = attr as UnitCategoryAttribute;
            categoryLookup[unitInt] = uca.CategoryName;
            break;
          }
        }
      }
    }


    private static UnitConverter GetConverter( Type type )
    {
      return GetConverter( GetCategoryForUnitType( type ) );
    }

    private static UnitConverter GetConverter( Category unitCategory )
    {
      // unitConverters is indexed by the integer value of the Category, so its order must follow
      // the Category enum.
      return unitConverters[(int) unitCategory];
    }

    /// <summary>
    /// convert to internal units of the default type, the passed in use set of units need to match the Type.<para></para>
    /// </summary>
    /// <param name="val"></param>
    /// <param name="sourceUnits"></param>
    /// <returns></returns>
    public float DBToInternal(float val, LengthUnits sourceUnits)
    {
      // float.MinValue is the stored marker for "no value". It is passed through unchanged and is
      // not converted as a length.
      if (val == float.MinValue)
        return val;

      return DistanceToInternal(val, sourceUnits);
    }

    public float DistanceFromSuite(float distance)
    {
      return UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(distance, this.UnitDistance);
    }

    public float DistanceToSuite(float distance)
    {
      return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(distance, this.UnitDistance);
    }

    public float VolumeFromSuite(float volume)
    {
      return UnitsAPI.ConvertToExternal<VolumeMeasurementUnit, float>(volume, this.UnitVolume);
    }

    public float VolumeToSuite(float volume)
    {
      return UnitsAPI.ConvertToInternal<VolumeMeasurementUnit, float>(volume, this.UnitVolume);
    }

    public float AreaFromSuite(float area)
    {
      return UnitsAPI.ConvertToExternal<AreaMeasurementUnit, float>(area, this.UnitArea);
    }

    public float AreaToSuite(float area)
    {
      return UnitsAPI.ConvertToInternal<AreaMeasurementUnit, float>(area, this.UnitArea);
    }

    public float ConcentratedLoadFromSuite(float load)
    {
      // The internal unit is looked up by its index in the internal set, cast to the local enum
      // and translated. The suite-side unit comes from UnitsAPI. The load types below follow the
      // same pattern.
      ForceMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((ForceUnits)this.GetInternalUnitIndex(Type.ConcentratedLoad));
      return UnitsAPI.ConvertToExternal<ForceMeasurementUnit, float>(load, sourceUnit);
    }

    public float ConcentratedLoadToSuite(float load)
    {
      ForceMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((ForceUnits)this.GetInternalUnitIndex(Type.ConcentratedLoad));
      return UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(load, sourceUnit);
    }

    public float AreaLoadFromSuiteMassPerArea(float massPerArea)
    {
      // The source unit comes from the AreaLoad internal unit, translated as mass per area rather
      // than pressure.
      MassPerAreaMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureMassPerAreaUnits((PressureUnits)this.GetInternalUnitIndex(Type.AreaLoad));
      return UnitsAPI.ConvertToExternal<MassPerAreaMeasurementUnit, float>(massPerArea, sourceUnit);
    }

    public float LineLoadFromSuite(float load)
    {
      var sourceUnit = UnitsTranslator.ToInfrastructureUnits((ForcePerUnitLengthUnits)this.GetInternalUnitIndex(Type.ForcePerUnitLength));
      return UnitsAPI.ConvertToExternal<LineLoadMeasurementUnit, float>(
        load,
        sourceUnit
        );
    }

    public float LineLoadFromSuiteMassPerLength(float mass)
    {
      // The ForcePerUnitLength internal unit is read here as a mass-per-length unit.
      var sourceUnit = UnitsTranslator.ToInfrastructureMassPerLengthUnits((ForcePerUnitLengthUnits)this.GetInternalUnitIndex(Type.ForcePerUnitLength));
      return UnitsAPI.ConvertToExternal<MassPerLengthMeasurementUnit, float>(
        mass,
        sourceUnit
        );
    }

    public float LineLoadToSuite(float load)
    {
      var sourceUnit = UnitsTranslator.ToInfrastructureUnits((ForcePerUnitLengthUnits)this.GetInternalUnitIndex(Type.ForcePerUnitLength));
      return UnitsAPI.ConvertToInternal<LineLoadMeasurementUnit, float>(
        load,
        sourceUnit
        );
    }

    public float PressureFromSuite(float pressure)
    {
      PressureMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((PressureUnits)this.GetInternalUnitIndex(Type.Pressure));
      return UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(pressure, sourceUnit);
    }

    public float PressureToSuite(float pressure)
    {
      PressureMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((PressureUnits)this.GetInternalUnitIndex(Type.Pressure));
      return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(pressure, sourceUnit);
    }

    public float FlexuralRigidityToSuite(float rigidity)
    {
      FlexuralRigidityMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((FlexuralRigidityUnits)this.GetInternalUnitIndex(Type.FlexuralRigidity));
      return UnitsAPI.ConvertToInternal<FlexuralRigidityMeasurementUnit, float>(rigidity, sourceUnit);
    }

    public float FlexuralRigidityFromSuite(float rigidity)
    {
      FlexuralRigidityMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((FlexuralRigidityUnits)this.GetInternalUnitIndex(Type.FlexuralRigidity));
      return UnitsAPI.ConvertToExternal<FlexuralRigidityMeasurementUnit, float>(rigidity, sourceUnit);
    }

    public float DensityFromSuite(float density)
    {
      DensityMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((DensityUnits)this.GetInternalUnitIndex(Type.Density));
      return UnitsAPI.ConvertToExternal<DensityMeasurementUnit, float>(density, sourceUnit);
    }

    public float DensityToSuite(float density)
    {
      DensityMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((DensityUnits)this.GetInternalUnitIndex(Type.Density));
      return UnitsAPI.ConvertToInternal<DensityMeasurementUnit, float>(density, sourceUnit);
    }

    public float MomentFromSuite(float moment)
    {
      MomentMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((MomentUnits)this.GetInternalUnitIndex(Type.Moment));
      return UnitsAPI.ConvertToExternal<MomentMeasurementUnit, float>(moment, sourceUnit);
    }

    public float MomentToSuite(float moment)
    {
      MomentMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((MomentUnits)this.GetInternalUnitIndex(Type.Moment));
      return UnitsAPI.ConvertToInternal<MomentMeasurementUnit, float>(moment, sourceUnit);
    }

    public float AngleFromSuite(float angle)
    {
      AngleMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((AngleUnits)this.GetInternalUnitIndex(Type.Angle));
      return UnitsAPI.ConvertToExternal<AngleMeasurementUnit, float>(angle, sourceUnit);
    }

    public float AngleToSuite(float angle)
    {
      AngleMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((AngleUnits)this.GetInternalUnitIndex(Type.Angle));
      return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(angle, sourceUnit);
    }

    public float SpeedFromSuite(float speed)
    {
      return UnitsAPI.ConvertToExternal<SpeedMeasurementUnit, float>(speed, this.UnitSpeed);
    }

    public float SpeedToSuite(float speed)
    {
      return UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(speed, this.UnitSpeed);
    }

    public float ForceFromSuite(float force)
    {
      return UnitsAPI.ConvertToExternal<ForceMeasurementUnit, float>(force, this.UnitForce);
    }

    public float ForceToSuite(float force)
    {
      return UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(force, this.UnitForce);
    }

    [Obsolete("Method has been deprecated; please use InternalToLineLoad() instead.", false)]
    public float InternalToPLF(float val)
    {
      return InternalToLineLoad(val, LineLoadUnits.lb_ft);
    }

    /// <summary>
    /// convert internal units to database units, the passed in use set of units need to match the Type.<para></para>
    /// </summary>
    /// <param name="val"></param>
    /// <param name="destinationUnits"></param>
    /// <returns></returns>
    public float InternalToDB(float val, LengthUnits destinationUnits)
    {
      // The "no value" marker float.MinValue is returned as it is. Infinity and NaN are also
      // written as that marker, so the database never receives a value that is not finite.
      if (val == float.MinValue)
        return val;

      if (float.IsInfinity(val) || float.IsNaN(val))
        return float.MinValue;

      return InternalToDistance(val, destinationUnits);
    }


    /// <summary>
    /// convert to internal units of the default type, the passed in use set of units need to match the Type.<para></para>
    /// </summary>
    /// <param name="val"></param>
    /// <param name="sourceUnits"></param>
    /// <returns></returns>
    public float DBToInternal(float val, DensityUnits sourceUnits)
    {
      // float.MinValue means "no value" and is returned without density conversion.
      if (val == float.MinValue)
        return val;

      return DensityToInternal(val, sourceUnits);
    }


    /// <summary>
    /// convert internal units to database units, the passed in use set of units need to match the Type.<para></para>
    /// </summary>
    /// <param name="val"></param>
    /// <param name="destinationUnits"></param>
    /// <returns></returns>
    public float InternalToDB(float val, DensityUnits destinationUnits)
    {
      // Same rule as the length overload. The marker is kept, and infinity or NaN become the
      // marker too.
      if (val == float.MinValue)
        return val;

      if (float.IsInfinity(val) || float.IsNaN(val))
        return float.MinValue;

      return InternalToDensity(val, destinationUnits);
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToDistance( float distance, LengthMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<LengthMeasurementUnit, float>(distance, this.UnitDistance, convertTo);
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToDeflection( float deflection, LengthMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<LengthMeasurementUnit, float>(deflection, this.UnitDeflection, convertTo);
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToAngle( float angle, AngleMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<AngleMeasurementUnit, float>(angle, this.UnitAngle, convertTo );
    }

    [Obsolete("Method has been deprecated; please use InternalToAngle() instead.", false)]
    public float InternalToDegrees(float val)
    {
      return InternalToAngle(val, AngleUnits.Degrees);
    }

    [Obsolete("Method has been deprecated; please use InternalToDistance() instead.", false)]
    public float InternalToSxthInch(float val)
    {
      return InternalToDistance(val, LengthUnits.SxthInch);
    }

    [Obsolete("Method has been deprecated; please use AngleToInternal() instead.", false)]
    public float DegreesToInternal(float val)
    {
      return AngleToInternal(val, AngleUnits.Degrees);
    }

    [Obsolete("Method has been deprecated; please use InternalToAngle() instead.", false)]
    public float InternalToRise12(float val)
    {
      return InternalToAngle(val, AngleUnits.Rise12);
    }

    [Obsolete("Method has been deprecated; please use AngleToInternal() instead.", false)]
    public float Rise12ToInternal(float val)
    {
      return AngleToInternal(val, AngleUnits.Rise12);
    }

    [Obsolete("Method has been deprecated; please use InternalToAngle() or InternalToSlope() instead.", false)]
    public float InternalToRadians(float val)
    {
      return InternalToAngle(val, AngleUnits.Radians);
    }

    [Obsolete("Method has been deprecated; please use AngleToInternal() or SlopeToInternal() instead.", false)]
    public float RadiansToInternal(float val)
    {
      return AngleToInternal(val, AngleUnits.Radians);
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToArea( float area, AreaMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<AreaMeasurementUnit, float>(area, this.UnitArea, convertTo );
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToVolume(float volume, VolumeMeasurementUnit convertTo)
    {
      return UnitsAPI.Convert<VolumeMeasurementUnit, float>(volume, this.UnitVolume, convertTo );
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToMass( float mass, MassMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<MassMeasurementUnit, float>(mass, this.UnitMass, convertTo );
    }


      /// <summary>
      /// convert the current unit to the specified units <para></para>
      /// the val must already be a value in these internal units
      /// </summary>
      public float InternalToDensity( float density, DensityMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<DensityMeasurementUnit, float>(density, this.UnitDensity, convertTo );
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToForce( float force, ForceMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<ForceMeasurementUnit, float>(force, this.UnitForce, convertTo );
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToMoment( float moment, MomentMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<MomentMeasurementUnit, float>(moment, this.UnitMoment, convertTo );
    }

    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToPressure( float pressure, PressureMeasurementUnit convertTo)
    {
      return UnitsAPI.Convert<PressureMeasurementUnit, float>(pressure, this.UnitPressure, convertTo );
    }
    
    /// <summary>
    /// convert the current unit to the specified units <para></para>
    /// the val must already be a value in these internal units
    /// </summary>
    public float InternalToForcePerUnitLength( float forcePerUnitLength, LineLoadMeasurementUnit convertTo )
    {
      return UnitsAPI.Convert<LineLoadMeasurementUnit, float>(forcePerUnitLength, this.UnitLineLoade, convertTo);
    }
    #endregion

    #region Standard Controller Methods

    /// <summary>
    /// convert to internal units of the default type, the passed in use set of units need to match the Type.<para></para>
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    public float MassToSuite(float mass)
    {
      MassMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((MassUnits)this.GetInternalUnitIndex(Type.Mass));
      return UnitsAPI.ConvertToInternal<MassMeasurementUnit, float>(mass, sourceUnit);
    }

    public float MassFromSuite(float mass)
    {
      MassMeasurementUnit sourceUnit = UnitsTranslator.ToInfrastructureUnits((MassUnits)this.GetInternalUnitIndex(Type.Mass));
      return UnitsAPI.ConvertToExternal<MassMeasurementUnit, float>(mass, sourceUnit);
    }

    #endregion

    #region Static Generic Methods

    private static Category GetCategoryForUnitType( Type type )
    {
      return categoryLookup[(int) type];
    }

    #endregion

    #region Lookup Methods


    private int GetInternalUnitIndex( Type unitType )
    {
      return BaseSets[InternalIndex,(int) unitType].UnitIndex;
    }

    private int GetDisplayUnitIndex( Type unitType )
    {
      return BaseSets[DisplayIndex,(int) unitType].UnitIndex;
    }

    private int GetPrinterUnitIndex( Type unitType )
    {
      return BaseSets[PrinterIndex, (int)unitType].UnitIndex;
    }

    private string FormatDisplayString( float val, Type type, FormatOptions formatOptions )
    {
      BaseUnits bu = BaseSets[DisplayIndex,(int) type];
      return GetConverter( type ).FormatOutputString( val, bu, type, formatOptions );
    }

    public string InternalDistanceToDisplayString(float val, LengthUnits lengthUnits, Display display)
    {
      int unitIndex = this.GetInternalUnitIndex(Type.Distance);
      // This relies on slot 0 of unitConverters holding the LengthConverter. The value is
      // converted from the internal distance unit to lengthUnits for display.
      string text = ((LengthConverter)unitConverters[0]).Format(val, (LengthUnits)unitIndex, lengthUnits, display);
      return text;
    }

    public string InternalDistanceToSpacingDisplayString(float val, Display display, bool showLabel)
    {
      // The display label is used as a composite format string, so it is expected to contain a {0}
      // placeholder for the number.
      string format = GetDisplayUnitLabel(Type.SpacingDistance);
      // The value is in the internal Distance unit, but it is shown in the unit chosen for
      // SpacingDistance.
      LengthUnits internalUnits = (LengthUnits)this.GetInternalUnitIndex(Type.Distance);
      LengthUnits lengthUnits = (LengthUnits)this.GetDisplayUnitIndex(Type.SpacingDistance);
      string text = ((LengthConverter)unitConverters[0]).Format(val, internalUnits, lengthUnits, display);

      if (showLabel) 
      {
        text = String.Format(format, text);
      }
      return text;
    }

    private string FormatDisplayString( float val, Type type )
    {
      // The label option is always added on top of the instance's display options.
      FormatOptions fo = DisplayFormatOptions | FormatOptions.DisplayLabel;
      return FormatDisplayString( val, type, fo );
    }

    private string FormatPrinterString( float val, Type type, FormatOptions formatOptions )
    {
      BaseUnits bu = BaseSets[PrinterIndex,(int) type];
      // Caller options are OR-ed onto the printer defaults. They can add flags but never clear
      // them.
      FormatOptions fo = this.PrinterFormatOptions | formatOptions;
      return GetConverter( type ).FormatOutputString( val, bu, type, fo );
    }
    #endregion

    #region Helper Methods to Work Directly with Converters

    public static bool RoughlyEqual(float f1, float f2)
    {
      // The absolute tolerance is 0.001 in whatever unit the values share. For example 1.0005 and
      // 1.0 count as equal, while 1.002 and 1.0 do not.
      return Math.Abs(f1 - f2) < 0.001f;
    }

    /// <summary>
    /// assuming values are already calculated in internal units, calculate the weight in internal force units
    /// </summary>
    /// <param name="volume"></param>
    /// <param name="density"></param>
    /// <returns></returns>
    public static float CalculateWeight( float volume, float density )
    {
      // Both inputs are read through the default instance's internal units, not this instance's.
      Units u = UnitsFactory.DefaultInstance;

      UnitConverter v = GetConverter( Category.Volume );
      UnitConverter d = GetConverter( Category.Density );
      UnitConverter m = GetConverter( Category.Force );

      // Volume and density are converted to fixed unit index 4 of their converters before they are
      // multiplied. The product is then read at force index 3 and converted to internal force.
      float volumeInpcf = v.ConvertUnit( volume, u.GetInternalUnitIndex( Type.Volume ), 4 );
      float densityInpcf = d.ConvertUnit( density, u.GetInternalUnitIndex( Type.Density ), 4 );

      float massInLbs = volumeInpcf * densityInpcf;   // weight in Lbs

      float weightInNews = m.ConvertUnit( massInLbs, 3, u.GetInternalUnitIndex( Type.Force ) );

      return weightInNews;
    }

    /// <summary>
    /// assuming values are already calculated in internal units, convert a force to the internal mass units
    /// </summary>
    /// <param name="force"></param>
    /// <returns></returns>
    public static float ConvertForceToMass( float force )
    {
      Units u = UnitsFactory.DefaultInstance;

      // The value goes through pound force and then back in as pound mass. The result therefore
      // equals the weight in pounds, carried over as a mass figure.
      float massInLbsne4 = u.InternalToForce(force, ForceUnits.lb);
      return u.MassToInternal(massInLbsne4, MassUnits.lb);


    }

    /// <summary>
    /// assuming values are already calculated in internal units, convert a mass to the internal force units
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    public static float ConvertMassToForce( float mass )
    {
      Units u = UnitsFactory.DefaultInstance;

      // This is the reverse of ConvertForceToMass: the mass in pounds is read back in as pound
      // force.
      float forceInInternal = u.InternalToMass(mass, MassUnits.lb);
      return u.ForceToInternal(forceInInternal, ForceUnits.lb);
    }

    /// <summary>
    /// Determines if the specified unit type represents distance
    /// (Distance, SpacingDistance, BigDistance, HugeDistance).
    /// </summary>
    /// <param name="type"></param>
    /// <returns>True if the unit type is considered distance.</returns>
    public static bool IsDistanceType( Type type )
    {
      return ( type == Type.Distance || type == Type.BigDistance ||
        type == Type.HugeDistance || type == Type.SpacingDistance );
    }

    public static bool IsUnitSetInternal(UnitSet unitSet)
    {
      // Sets not listed here, including any added later, count as internal.
      switch (unitSet)
      {
        case UnitSet.Imperial_Internal:
        case UnitSet.Imperial2_Internal:
        case UnitSet.Metric1_Internal:
        case UnitSet.Metric2_Internal:
        case UnitSet.Metric3_Internal:
          return true;
        case UnitSet.Imperial_Output:
        case UnitSet.Imperial2_Output:
        case UnitSet.Imperial3_Output:
        case UnitSet.Imperial4_Output:
        case UnitSet.Metric1_Output:
        case UnitSet.Metric2_Output:
        case UnitSet.Metric3_Output:
        case UnitSet.MetricUK_Output:
        case UnitSet.Imperial5_Output:
        case UnitSet.Imperial6_Output:
            return false;
        default:
          return true;
      }
    }

    public static bool IsUnitSetImperial(UnitSet unitSet)
    {
        // Sets not listed here count as imperial.
        switch (unitSet)
        {
            case UnitSet.Imperial_Internal:
            case UnitSet.Imperial2_Internal:
            case UnitSet.Imperial_Output:
            case UnitSet.Imperial2_Output:
            case UnitSet.Imperial3_Output:
            case UnitSet.Imperial4_Output:
            case UnitSet.Imperial5_Output:
            case UnitSet.Imperial6_Output:
                return true;
            case UnitSet.Metric1_Internal:
            case UnitSet.Metric1_Output:
            case UnitSet.Metric2_Internal:
            case UnitSet.Metric2_Output:
            case UnitSet.Metric3_Internal:
            case UnitSet.Metric3_Output:
            case UnitSet.MetricUK_Output:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// this method is used when an equality test is needed on internal values and it's not
    /// critical for them to be EXACTLY the same, eg opening closing or intersecting.
    /// </summary>
    /// <param name="f1"></param>
    /// <param name="f2"></param>
    /// <returns></returns>
    public static bool EqualWithinTolerance(float f1, float f2, Type unitType )
    {
      // The tolerance depends on the unit type, unlike RoughlyEqual's fixed 0.001.
      return Math.Abs( f1 -f2 ) < ToleranceByType( unitType );
    }

    /// <summary>
    /// Two internal lengths equal within the length tolerance (the form part 318 calls).
    /// </summary>
    public static bool EqualWithinTolerance(float f1, float f2)
    {
      return EqualWithinTolerance(f1, f2, Type.Distance);
    }

    #region Constant Height Wall Dimension Methods
    /// <summary>
    /// Needs to always display a input value as ft/inch
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    static public string FormatValueToDisplayIF( float val )
    {
      LengthConverter lc = (LengthConverter) GetConverter( Category.Length );
      return lc.FormatIFValue( val );
    }
    #endregion //region Constant Height Wall Dimension Methods


    #endregion

    public void ApplyFormatHints(IUnitFormatHint hint, Type formatType)
    {
      // Hints always use the display unit set. Precision is set for every type, even ones the
      // switch does not handle.
      BaseUnits baseUnits = BaseSets[this.DisplayIndex, (int)formatType];
      hint.Precision = baseUnits.Precision;
      switch (formatType)
      {
        case Type.Angle:
        case Type.Slope:
          this.SetMeasurementUnit<AngleMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((AngleUnits)baseUnits.UnitIndex));
          break;
        case Type.Area:
        case Type.SmallArea:
          this.SetMeasurementUnit<AreaMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((AreaUnits)baseUnits.UnitIndex));
          break;
        case Type.Density:
        case Type.BigDensity:
          this.SetMeasurementUnit<DensityMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((DensityUnits)baseUnits.UnitIndex));
          break;
        case Type.Distance:
        case Type.BigDistance:
        case Type.Deflection:
        case Type.HugeDistance:
        case Type.SpacingDistance:
          this.SetMeasurementUnit<LengthMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((LengthUnits)baseUnits.UnitIndex));
          // Length types also carry a format id, so they can be shown in a style such as feet and
          // inches rather than a plain number.
          hint.UnitFormatId = UnitsTranslator.ToInfrastructureUnitFormatId((LengthUnits)baseUnits.UnitIndex);
          break;
        case Type.Force:
        case Type.ConcentratedLoad:
          this.SetMeasurementUnit<ForceMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((ForceUnits)baseUnits.UnitIndex));
          break;
        case Type.ForcePerUnitLength:
        case Type.BigForcePerUnitLength:
          this.SetMeasurementUnit<LineLoadMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((ForcePerUnitLengthUnits)baseUnits.UnitIndex));
          break;
        case Type.HugeForcePerUnitLength:
          this.SetMeasurementUnit<LineLoadMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((ForcePerUnitLengthUnits)baseUnits.UnitIndex));
          break;
        case Type.Mass:
          this.SetMeasurementUnit<MassMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((MassUnits)baseUnits.UnitIndex));
          break;
        case Type.Moment:
          this.SetMeasurementUnit<MomentMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((MomentUnits)baseUnits.UnitIndex));
          break;
        case Type.MomentOfInertia:
          this.SetMeasurementUnit<MomentOfInertiaMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((MomentOfInertiaUnits)baseUnits.UnitIndex));
          break;
        case Type.ElasticityModulus:
          this.SetMeasurementUnit<PressureMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((PressureUnits)baseUnits.UnitIndex));
          // Elasticity modulus and flexural rigidity are shown in exponential notation.
          hint.UnitFormatId = "StandardExponentialValue";
          break;
        case Type.Pressure:
        case Type.Stress:
        case Type.AreaLoad:
          this.SetMeasurementUnit<PressureMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((PressureUnits)baseUnits.UnitIndex));
          break;
        case Type.Speed:
          this.SetMeasurementUnit<SpeedMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((SpeedUnits)baseUnits.UnitIndex));
          break;
        case Type.Volume:
        case Type.SectionModulus:
          this.SetMeasurementUnit<VolumeMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((VolumeUnits)baseUnits.UnitIndex));
          break;
        case Type.FlexuralRigidity:
          hint.UnitFormatId = "StandardExponentialValue";
          this.SetMeasurementUnit<FlexuralRigidityMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((FlexuralRigidityUnits)baseUnits.UnitIndex));
          break;
        case Type.Frequency:
          this.SetMeasurementUnit<FrequencyMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((FrequencyUnits)baseUnits.UnitIndex));
          break;
        case Type.Time:
          this.SetMeasurementUnit<TimeMeasurementUnit>(hint, UnitsTranslator.ToInfrastructureUnits((TimeUnits)baseUnits.UnitIndex));
          break;
      }
    }

    private void SetMeasurementUnit<TMeasurementUnit>(IUnitFormatHint hint, TMeasurementUnit value) where TMeasurementUnit : struct, IComparable
    {
      // If the hint is not the generic hint for this exact unit type, it is left unchanged and no
      // error is raised.
      UnitFormatHint<TMeasurementUnit> specificHint = hint as UnitFormatHint<TMeasurementUnit>;
      if (specificHint != null)
      {
        specificHint.MeasurementUnit = value;
      }
    }
  }
}
