/*
 * Holds the program's unit settings and numeric tolerances as static state behind a serializable,
 * persistable object. Constructing an instance runs the setup in a fixed order. It builds the unit
 * sets and reads the internal and database length units from the program configuration. Unless
 * configuration comes from the database, it tells the LormeNix units singleton whether internal
 * values are imperial or metric. It then builds the unit converters and tolerances, and last
 * derives six geometry and connection tolerances from the sixteenth-inch value. Every field it
 * writes is static, so each new instance resets values that all callers read through the static
 * getters, ToleranceByType and the format-option helpers.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Configuration;
using Daldaren.Enumerations;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Utilities;
using LormeNix.Infrastructure.Common;
using LormeNix.Foundation.Units;
using System;
using SharpInfrastructureValuesUnits = LormeNix.EngineeringInterfaces.Units;

namespace Daldaren.Shared
{
	/// <summary>
	/// Summary description for Units.
	/// </summary>
	[Serializable]
	public partial class Units:IPersist , ISerializable
	{
		
		/// <summary>
		/// These tolerance fields are static, so one copy is shared by every instance and every
		/// getter below. A float field holds zero until it is assigned. The constructor calls
		/// InitializeTolerances and then derives the contact and connection values, so reading a
		/// getter before any Units has been constructed gives zero.
		/// </summary>
		[NonSerialized] private static float tolDensity;
		[NonSerialized] private static float tolDist;
		[NonSerialized] private static float tolArea;
		[NonSerialized] private static float tolMass;
		[NonSerialized] private static float tolAngle;
		[NonSerialized] private static float tolAngleRadians;
		[NonSerialized] private static float tolAngleOneHundreth;
		[NonSerialized] private static float tolAngleOneHundrethRadians;
		[NonSerialized] private static float tolSlope;
		[NonSerialized] private static float tolConcentratedLoad;
		[NonSerialized] private static float tolForcePerUnitLength;
		[NonSerialized] private static float tolMoment;
		[NonSerialized] private static float tolMomentOfInertia;
		[NonSerialized] private static float tolModulusOfElasticity;
		[NonSerialized] private static float toleranceAreaLoad;
		[NonSerialized] private static float toleranceFrequency;
		[NonSerialized] private static float toleranceTime;
    // Tolerances for Draw452 unitsets
    [NonSerialized] private static float tolThreeHundredSixtyDegreesToInternal;
    [NonSerialized] private static float tolTwoHundredSeventyDegreesToInternal;
    [NonSerialized] private static float tolOneHundredEightyDegreesToInternal;
    [NonSerialized] private static float tolNinetyDegreesToInternal;
    [NonSerialized] private static float tolZeroDegreesToInternal;
    [NonSerialized] private static float tolSixtyFourthInchToInternal;
    [NonSerialized] private static float tolSixteenthInchToInternal;
    [NonSerialized] private static float tolEighthInchToInternal;
    [NonSerialized] private static float tolQuarterInchToInternal;
    [NonSerialized] private static float tolHalfInchToInternal;
    [NonSerialized] private static float tolFiveEighthInchToInternal;
    [NonSerialized] private static float tolInchToInternal;
    [NonSerialized] private static float tolInchQuarterInchToInternal;
    [NonSerialized] private static float tolInchHalfInchToInternal;
    [NonSerialized] private static float tolTwoInchToInternal;
    [NonSerialized] private static float tolTwoHalfInchToInternal;
    [NonSerialized] private static float tolThreeInchToInternal;
    [NonSerialized] private static float tolThreeHalfInchToInternal;
    [NonSerialized] private static float tolFourInchToInternal;
    [NonSerialized] private static float tolFiveInchToInternal;
    [NonSerialized] private static float tolFiveQuarterInchToInternal;
    [NonSerialized] private static float tolFiveHalfInchToInternal;
    [NonSerialized] private static float tolSixInchToInternal;
    [NonSerialized] private static float tolSevenHalfInchToInternal;
    [NonSerialized] private static float tolEightInchToInternal;
    [NonSerialized] private static float tolTwelveInchToInternal;
    [NonSerialized] private static float tolFourteenInchToInternal;
    [NonSerialized] private static float tolSixteenInchToInternal;
    [NonSerialized] private static float tolTwentyInchToInternal;
    [NonSerialized] private static float tolTwentyFourInchToInternal;
    [NonSerialized] private static float tolTwentyFiveInchToInternal;
    [NonSerialized] private static float tolThirtySixInchToInternal;
    [NonSerialized] private static float tolFortyEightInchToInternal;
    [NonSerialized] private static float tolFiftyInchToInternal;
    [NonSerialized] private static float tolSixtyInchToInternal;
    [NonSerialized] private static float tolOneHundredAndTwentyInchToInternal;
    [NonSerialized] private static float tolSevenQuarterInchToInternal;
    [NonSerialized] private static float tolNineQuarterInchToInternal;
    [NonSerialized] private static float tolNineHalfInchToInternal;
    [NonSerialized] private static float tolElevenQuarterInchToInternal;
    [NonSerialized] private static float tolElevenSevenEightInchToInternal;
    [NonSerialized] private static float tolLoadHalfLbs;
    [NonSerialized] private static float tolPoundToInternal;
    [NonSerialized] private static float tolBearingAreaPercent;
    [NonSerialized] private static float tolUpperBearingAreaPercent;
    [NonSerialized] private static float tolSkewAngle;
    [NonSerialized] private static float tolSlopeAngle;
    [NonSerialized] private static float tolMemberLoadEqualMag;
    [NonSerialized] private static float tolSlaveUniformLoadMagPercent;
    [NonSerialized] private static float tolSlavePointLoadMagPercent;
    [NonSerialized] private static float tolSlaveUpperLoadMagPercent;
    [NonSerialized] private static float fLSDBrgPlate;
    [NonSerialized] private static float fLSDDeadLoad;
    [NonSerialized] private static float fLSDLiveLoad;
    [NonSerialized] private static float fLSDRectSoftConv;
    [NonSerialized] private static float fLSDNonRectSoftConv;
    [NonSerialized] private static float fLSDMaxLoading;
    [NonSerialized] private static float fLSDReactionConv;
    [NonSerialized] private static float fLSDFBCSDetailLimit;
    [NonSerialized] private static float fASDBrgPlate;
    [NonSerialized] private static float fASDDeadLoad;
    [NonSerialized] private static float fASDLiveLoad;
    [NonSerialized] private static float fASDRectSoftConv;
    [NonSerialized] private static float fASDNonRectSoftConv;
    [NonSerialized] private static float fASDMaxLoading;
    [NonSerialized] private static float fASDReactionConv;
    [NonSerialized] private static float fASDFBCSDetailLimit;
		/// <summary>
		/// The six contact and connection fields starting here are the only tolerances the
		/// constructor assigns directly. Each is a fixed multiple of tolSixteenthInchToInternal.
		/// </summary>
		[NonSerialized] private static float tolContactGeometryEdge;
    [NonSerialized] private static float tolContactGeometryPlane;
    [NonSerialized] private static float tolConnectionManagerStage2Plane;
    [NonSerialized] private static float tolConnectionManagerStage2Boundary;
    [NonSerialized] private static float tolConnectionManagerPointsUnique;
    [NonSerialized] private static float tolConnectionManagerRoughIntersection;
		[NonSerialized] private static float tolLoadingComparisonMagPercent;
		[NonSerialized] private static int TypeCount; //number of type in enum Type
		[NonSerialized] private static int SetCount; //number of type in enum UnitSet
        [NonSerialized]
        protected static BaseUnits[,] BaseSets;

        /// <summary>
        /// Inches per meter: 1 / 0.0254 is about 39.370079, since one inch is 0.0254 m. It is
        /// computed in float, so the stored value is slightly rounded.
        /// </summary>
        private const float InchesInMeter = (1 / 0.0254f);

        [NonSerialized()]
        private static UnitConverter[] unitConverters;

		private static bool displayUnitsInitialized;
		/// <summary>
		/// Set from ProgramConfiguration.Settings.DBLengthUnits on every construction.
		/// </summary>
		private static LengthUnits dbLengthUnits;
		/// <summary>
		/// Set from ProgramConfiguration.Settings.InternalUnits in the constructor. Its imperial or
		/// metric test there decides which internal unit system is pushed to UnitsAPI.
		/// </summary>
		private static UnitSet internalUnits;
		private static UnitSet displayUnits;
		private static UnitSet printerUnits;
		private static FormatOptions displayFormatOptions;
		private static FormatOptions printerFormatOptions;
		private static Category[] categoryLookup;

		
		#region Internal Units 

		/// <summary>
		/// Represent 300 Feet, i.e., 3600 in.
		/// </summary>
		public float StandardDistance
		{
			// Passes a fixed 300-foot length through DistanceToInternal, so the number depends on
			// the current internal units. For example, it is 3600 if internal lengths are inches,
			// since 300 × 12 = 3600, and it is 91.44 if they are meters, since 300 × 0.3048 =
			// 91.44.
			get
			{
				return DistanceToInternal(300.0f, LengthUnits.Feet);
			}
		}

		/// <summary>
		/// Represent 50 feet (or 600 in).
		/// </summary>
		public float StandardWidth
		{
			// Same conversion as StandardDistance with 50 feet. That gives 600 for internal inches
			// or 15.24 for internal meters.
			get
			{
				return DistanceToInternal(50.0f, LengthUnits.Feet);
			}
		}

		/// <summary>
		/// Represent 300 Feet, i.e., 3600 in.
		/// </summary>
		public float StandardLength
		{
			// Uses the same 300-foot input as StandardDistance and StandardHeight, so the three
			// return equal values. Editing one literal does not change the other two.
			get
			{
				return DistanceToInternal(300.0f, LengthUnits.Feet);
			}
		}

		/// <summary>
		/// Represent 300 Feet, i.e., 3600 in.
		/// </summary>
		public float StandardHeight
		{
			// Equal to StandardDistance and StandardLength because it converts the same 300-foot
			// value.
			get
			{
				return DistanceToInternal(300.0f, LengthUnits.Feet);
			}
		}

		/// <summary>
		/// Represent minimum distance, i.e., 0 in.
		/// </summary>
		public float StandardZero
		{
			// Sends zero feet through the same conversion path as the other standard sizes, so it
			// follows any change made to DistanceToInternal.
			get
			{ 
				return DistanceToInternal(0.0f, LengthUnits.Feet);
			}
		}
		
 		/// <summary>
		/// Density Tolerance
		/// </summary>
		public static float ToleranceDensity
		{
			get
			{
				return tolDensity;
			}
		}

		/// <summary>
		/// Distance Tolerance
		/// </summary>
		public static float ToleranceDistance
		{
			get
			{
				return tolDist;
			}
		}
		
		/// <summary>
		/// Area Tolerance
		/// </summary>
		public static float ToleranceArea
		{
			get
			{
				return tolArea;
			}
		}

		/// <summary>
		/// Mass Tolerance
		/// </summary>
		public static float ToleranceMass
		{
			get
			{
				return tolMass;
			}
		}

		/// <summary>
		/// Angle Tolerance
		/// </summary>
		public static float ToleranceAngle
		{
			get
			{
				return tolAngle;
			}
		}

		/// <summary>
		/// Angle Tolerance in radians
		/// </summary>
		public static float ToleranceAngleInRadians
		{
			// A separate radians value. ToleranceByType returns ToleranceAngle for Type.Angle, not
			// this one, so callers needing radians must read this property directly.
			get
			{
				return tolAngleRadians;
			}
		}


		/// <summary>
		/// Angle Tolerance
		/// </summary>
		public static float ToleranceAngleOnehundreth
		{
			// Not reachable through ToleranceByType; callers must name it directly.
			get
			{
				return tolAngleOneHundreth;
			}
		}

		/// <summary>
		/// Angle Tolerance in radians
		/// </summary>
		public static float ToleranceAngleOneHundrethInRadians
		{
			// Radians counterpart of ToleranceAngleOnehundreth. It is also read only by direct
			// callers.
			get
			{
				return tolAngleOneHundrethRadians;
			}
		}


		/// <summary>
		/// Slope  Tolerance
		/// </summary>
		public static float ToleranceSlope
		{
			get
			{
				return tolSlope;
			}
		}

		/// <summary>
		/// Concentrated Load Tolerance
		/// </summary>
		public static float ToleranceConcentratedLoad
		{
			get
			{
				return tolConcentratedLoad;
			}
		}

		/// <summary>
		/// Force per Unit Length  Tolerance
		/// </summary>
		public static float ToleranceForcePerUnitLength
		{
			get
			{
				return tolForcePerUnitLength;
			}
		}

		/// <summary>
		/// Moment Tolerance
		/// </summary>
		public static float ToleranceMoment
		{
			get
			{
				return tolMoment;
			}
		}

		/// <summary>
		/// Returns tolMomentOfInertia. It is the value ToleranceByType gives for
		/// Type.MomentOfInertia.
		/// </summary>
		public static float ToleranceMomentOfInertia
		{
			get
			{
				return tolMomentOfInertia;
			}
		}

		/// <summary>
		/// The property name differs from its field tolModulusOfElasticity. ToleranceByType maps
		/// Type.ElasticityModulus to this getter.
		/// </summary>
		public static float ToleranceElasticityModulus
		{
			get
			{
				return tolModulusOfElasticity;
			}
		}

		/// <summary>
		/// Area Load Tolerance: Pressure Tolerance
		/// </summary>
		public static float ToleranceAreaLoad
		{
			// Exposed under the area-load name, but ToleranceByType returns it for Type.Pressure.
			get
			{
				return toleranceAreaLoad;
			}
		}

		/// <summary>
		/// Frequency Tolerance
		/// </summary>
		public static float ToleranceFrequency
		{
			get
			{
				return toleranceFrequency;
			}
		}

		/// <summary>
		/// Time Tolerance
		/// </summary>
		public static float ToleranceTime
		{
			get
			{
				return toleranceTime;
			}
		}

    /// <summary>
    /// The angle getters from here to TolZeroDegreesToInternal return values already in internal
    /// units, each tied by name to one specific angle. Like every getter here, they only read the
    /// shared static field.
    /// </summary>
    public static float TolThreeHundredSixtyDegreesToInternal
    {
      get
      {
        return tolThreeHundredSixtyDegreesToInternal;
      }
    }

    public static float TolTwoHundredSeventyDegreesToInternal
    {
      get
      {
        return tolTwoHundredSeventyDegreesToInternal;
      }
    }

    public static float TolOneHundredEightyDegreesToInternal
    {
      get
      {
        return tolOneHundredEightyDegreesToInternal;
      }
    }

    public static float TolNinetyDegreesToInternal
    {
      get
      {
        return tolNinetyDegreesToInternal;
      }
    }

    public static float TolZeroDegreesToInternal
    {
      get
      {
        return tolZeroDegreesToInternal;
      }
    }

    /// <summary>
    /// The inch-named getters from here to TolElevenSevenEightInchToInternal each return one
    /// tolerance already converted to internal units. TolSixteenthInchToInternal is also the base
    /// for the six contact and connection tolerances derived in the constructor.
    /// </summary>
    public static float TolSixtyFourthInchToInternal
    {
      get
      {
        return tolSixtyFourthInchToInternal;
      }
    }
    public static float TolSixteenthInchToInternal
    {
      get
      {
        return tolSixteenthInchToInternal;
      }
    }

    public static float TolEighthInchToInternal
    {
      get
      {
        return tolEighthInchToInternal;
      }
    }
    public static float TolQuarterInchToInternal
    {
      get
      {
        return tolQuarterInchToInternal;
      }
    }
    public static float TolHalfInchToInternal
    {
      get
      {
        return tolHalfInchToInternal;
      }
    }

    public static float TolFiveEighthInchToInternal
    {
      get
      {
        return tolFiveEighthInchToInternal;
      }
    }

    public static float TolInchToInternal
    {
      get
      {
        return tolInchToInternal;
      }
    }
    public static float TolInchQuarterInchToInternal
    {
      get
      {
        return tolInchQuarterInchToInternal;
      }
    }

    public static float TolInchHalfInchToInternal
    {
      get
      {
        return tolInchHalfInchToInternal;
      }
    }
    public static float TolTwoInchToInternal
    {
      get
      {
        return tolTwoInchToInternal;
      }
    }
    public static float TolTwoHalfInchToInternal
    {
      get
      {
        return tolTwoHalfInchToInternal;
      }
    }

    public static float TolThreeInchToInternal
    {
      get
      {
        return tolThreeInchToInternal;
      }
    }
    public static float TolThreeHalfInchToInternal
    {
      get
      {
        return tolThreeHalfInchToInternal;
      }
    }

    public static float TolFourInchToInternal
    {
      get
      {
        return tolFourInchToInternal;
      }
    }
    public static float TolFiveInchToInternal
    {
      get
      {
        return tolFiveInchToInternal;
      }
    }
    public static float TolFiveQuarterInchToInternal
    {
      get
      {
        return tolFiveQuarterInchToInternal;
      }
    }
    public static float TolFiveHalfInchToInternal
    {
      get
      {
        return tolFiveHalfInchToInternal;
      }
    }
    public static float TolSixInchToInternal
    {
      get
      {
        return tolSixInchToInternal;
      }
    }
    public static float TolSevenHalfInchToInternal
    {
      get
      {
        return tolSevenHalfInchToInternal;
      }
    }
    public static float TolEightInchToInternal
    {
      get
      {
        return tolEightInchToInternal;
      }
    }
    public static float TolTwelveInchToInternal
    {
      get
      {
        return tolTwelveInchToInternal;
      }
    }
    public static float TolFourteenInchToInternal
    {
      get
      {
        return tolFourteenInchToInternal;
      }
    }
    public static float TolSixteenInchToInternal
    {
      get
      {
        return tolSixteenInchToInternal;
      }
    }
    public static float TolTwentyInchToInternal
    {
      get
      {
        return tolTwentyInchToInternal;
      }
    }
    public static float TolTwentyFourInchToInternal
    {
      get
      {
        return tolTwentyFourInchToInternal;
      }
    }
    public static float TolTwentyFiveInchToInternal
    {
      get
      {
        return tolTwentyFiveInchToInternal;
      }
    }
    public static float TolThirtySixInchToInternal
    {
      get
      {
        return tolThirtySixInchToInternal;
      }
    }
    public static float TolFortyEightInchToInternal
    {
      get
      {
        return tolFortyEightInchToInternal;
      }
    }
    public static float TolFiftyInchToInternal
    {
      get
      {
        return tolFiftyInchToInternal;
      }
    }
    public static float TolSixtyInchToInternal
    {
      get
      {
        return tolSixtyInchToInternal;
      }
    }
    public static float TolOneHundredAndTwentyInchToInternal
    {
      get
      {
        return tolOneHundredAndTwentyInchToInternal;
      }
    }
    public static float TolSevenQuarterInchToInternal
    {
      get
      {
        return tolSevenQuarterInchToInternal;
      }
    }
    public static float TolNineQuarterInchToInternal
    {
      get
      {
        return tolNineQuarterInchToInternal;
      }
    }
    public static float TolNineHalfInchToInternal
    {
      get
      {
        return tolNineHalfInchToInternal;
      }
    }
    public static float TolElevenQuarterInchToInternal
    {
      get
      {
        return tolElevenQuarterInchToInternal;
      }
    }
    public static float TolElevenSevenEightInchToInternal
    {
      get
      {
        return tolElevenSevenEightInchToInternal;
      }
    }
    /// <summary>
    /// Load-magnitude tolerance, returned unchanged from its static field.
    /// </summary>
    public static float TolLoadHalfLbs
    {
      get
      {
        return tolLoadHalfLbs;
      }
    }
    public static float TolPoundToInternal
    {
      get
      {
        return tolPoundToInternal;
      }
    }
    /// <summary>
    /// The bearing-area values are named as percentages; the getters apply no scaling when
    /// returning them.
    /// </summary>
    public static float TolBearingAreaPercent
    {
      get
      {
        return tolBearingAreaPercent;
      }
    }

    public static float TolUpperBearingAreaPercent
    {
      get
      {
        return tolUpperBearingAreaPercent;
      }
    }
    public static float TolSkewAngle
    {
      get
      {
        return tolSkewAngle;
      }
    }
    public static float TolSlopeAngle
    {
      get
      {
        return tolSlopeAngle;
      }
    }
    /// <summary>
    /// The member and slave load tolerances that follow are plain reads of static fields. Any
    /// scaling or comparison logic lives with their callers.
    /// </summary>
    public static float TolMemberLoadEqualMag
    {
      get
      {
        return tolMemberLoadEqualMag;
      }
    }
    public static float TolSlaveUniformLoadMagPercent
    {
      get
      {
        return tolSlaveUniformLoadMagPercent;
      }
    }
    public static float TolSlavePointLoadMagPercent
    {
      get
      {
        return tolSlavePointLoadMagPercent;
      }
    }
    public static float TolSlaveUpperLoadMagPercent
    {
      get
      {
        return tolSlaveUpperLoadMagPercent;
      }
    }
    /// <summary>
    /// The LSD getters from here to LSDFBCSDetailLimit mirror the ASD getters that follow member
    /// for member. A caller chooses the family, and the two sets are never combined here.
    /// </summary>
    public static float LSDBrgPlate
    {
      get
      {
        return fLSDBrgPlate;
      }
    }
    public static float LSDDeadLoad
    {
      get
      {
        return fLSDDeadLoad;
      }
    }
    public static float LSDLiveLoad
    {
      get
      {
        return fLSDLiveLoad;
      }
    }
    public static float LSDRectSoftConv
    {
      get
      {
        return fLSDRectSoftConv;
      }
    }
    public static float LSDNonRectSoftConv
    {
      get
      {
        return fLSDNonRectSoftConv;
      }
    }
    public static float LSDMaxLoading
    {
      get
      {
        return fLSDMaxLoading;
      }
    }
    public static float LSDReactionConv
    {
      get
      {
        return fLSDReactionConv;
      }
    }
    public static float LSDFBCSDetailLimit
    {
      get
      {
        return fLSDFBCSDetailLimit;
      }
    }
    /// <summary>
    /// ASD counterpart of LSDBrgPlate. The ASD values are stored in their own fields and are not
    /// derived from the LSD ones here.
    /// </summary>
    public static float ASDBrgPlate
    {
      get
      {
        return fASDBrgPlate;
      }
    }
    public static float ASDDeadLoad
    {
      get
      {
        return fASDDeadLoad;
      }
    }
    public static float ASDLiveLoad
    {
      get
      {
        return fASDLiveLoad;
      }
    }
    public static float ASDRectSoftConv
    {
      get
      {
        return fASDRectSoftConv;
      }
    }
    public static float ASDNonRectSoftConv
    {
      get
      {
        return fASDNonRectSoftConv;
      }
    }
    public static float ASDMaxLoading
    {
      get
      {
        return fASDMaxLoading;
      }
    }
    public static float ASDReactionConv
    {
      get
      {
        return fASDReactionConv;
      }
    }
    public static float ASDFBCSDetailLimit
    {
      get
      {
        return fASDFBCSDetailLimit;
      }
    }
		/// <summary>
		/// The constructor sets this equal to tolSixteenthInchToInternal, so after construction it
		/// matches TolSixteenthInchToInternal.
		/// </summary>
		public static float TolContactGeometryEdge
		{
			get
			{
				return tolContactGeometryEdge;
			}
		}

    /// <summary>
    /// The constructor sets this to half the sixteenth-inch tolerance. For example, a base of
    /// 0.0625 gives 0.03125.
    /// </summary>
    public static float TolContactGeometryPlane		
    {
      get
      {
        return tolContactGeometryPlane;
      }
    }

    /// <summary>
    /// The constructor sets this to a quarter of the sixteenth-inch tolerance. A base of 0.0625
    /// gives 0.015625.
    /// </summary>
    public static float TolConnectionManagerStage2Plane
    {
      get
      {
        return tolConnectionManagerStage2Plane;
      }
    }

    /// <summary>
    /// The constructor sets this to the same quarter multiple as the stage 2 plane tolerance, so
    /// the two are always equal after construction.
    /// </summary>
    public static float TolConnectionManagerStage2Boundary
    {
      get
      {
        return tolConnectionManagerStage2Boundary;
      }
    }

    /// <summary>
    /// The constructor sets this to half the sixteenth-inch tolerance, the same as
    /// TolContactGeometryPlane.
    /// </summary>
    public static float TolConnectionManagerPointsUnique
    {
      get
      {
        return tolConnectionManagerPointsUnique;
      }
    }

    /// <summary>
    /// The constructor sets this to 0.5 × 1.05 = 0.525 times the sixteenth-inch tolerance. A base
    /// of 0.0625 gives 0.0328125, slightly wider than the plane and point tolerances.
    /// </summary>
    public static float TolConnectionManagerRoughIntersection
    {
      get
      {
        return tolConnectionManagerRoughIntersection;
      }
    }


		/// <summary>
		/// A plain read of its static field, like the other tolerance getters. The constructor does
		/// not touch it directly.
		/// </summary>
		public static float TolLoadingComparisonMagPercent 
    {
      get
      {
        return tolLoadingComparisonMagPercent;
      }
    }

		#endregion


		/// <summary>
		/// Maps a measurement type to its tolerance through the public getters, so it returns the
		/// same shared static values. There are 14 explicit cases. For example, Type.Distance
		/// returns ToleranceDistance and Type.Pressure returns ToleranceAreaLoad.
		/// </summary>
		public static float ToleranceByType( Type type )
		{
			switch( type )
			{
				case Units.Type.Angle:
					return ToleranceAngle;
				case Units.Type.Density:
					return ToleranceDensity;
				case Units.Type.Distance:
					return ToleranceDistance;
				case Units.Type.Slope:
					return ToleranceSlope;
				case Units.Type.Mass:
					return ToleranceMass;
				case Units.Type.ConcentratedLoad:
					return ToleranceConcentratedLoad;
				case Units.Type.ForcePerUnitLength:
					return ToleranceForcePerUnitLength;
				case Units.Type.Area:
					return ToleranceArea;
				// Pressure has no tolerance of its own and uses the area-load value.
				case Units.Type.Pressure:
					return ToleranceAreaLoad;
				case Units.Type.Frequency:
					return ToleranceFrequency;
				case Units.Type.Time:
					return ToleranceTime;
				case Units.Type.Moment:
					return ToleranceMoment;
				case Units.Type.MomentOfInertia:
					return ToleranceMomentOfInertia;
				case Units.Type.ElasticityModulus:
					return ToleranceElasticityModulus;
				// Any type without a case gets 1, not zero. A caller comparing differences against
				// this value then allows up to one whole unit.
				default:
					return 1;
			}
		}


		#region Load - Save
		
		/// <summary>
		/// The deserialization constructor required by ISerializable. It only calls
		/// SerializeHelper.DataIn and skips InitSets, the configuration reads and the tolerance
		/// setup. Rebuilding an object from a stream therefore leaves the shared static state as it
		/// was.
		/// </summary>
		private Units(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn( this, info, context );
		}	

		/// <summary>
		/// For Serialization, this method is called automatically by the Serialization code.
		/// It needs to implement what values are to be saved or serialized
		/// </summary>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// Delegates entirely to SerializeHelper.DataOut, the counterpart of the DataIn call in
			// the deserialization constructor.
			SerializeHelper.DataOut( this, info, context );
		}
		#endregion

		/// <summary>
		/// Starts from FormatOptions.None and adds Trimmed only for UnitSet.Imperial_Output. For
		/// example, Imperial_Output gives Trimmed, and every other set, whether imperial or not,
		/// gives None.
		/// </summary>
		public static FormatOptions GetUnitSetSupportedFormatOptions(UnitSet unitSet)
		{
			FormatOptions formatOptions = FormatOptions.None;

			if (unitSet == UnitSet.Imperial_Output)
				formatOptions |= FormatOptions.Trimmed;

			return formatOptions;
		}
		
		/// <summary>
		/// Represent if the internal unit set is imperial.
		/// </summary>
		public bool IsCurrentInternalInImperial
		{
			get
			{
				// True only when the internal set both counts as an internal set and is imperial.
				// An imperial set that IsUnitSetInternal rejects gives false.
				return IsUnitSetInternal(InternalUnits) && IsUnitSetImperial(InternalUnits);
			}
		}

		/// <summary>
		/// Represent if the display unit set is imperial.
		/// </summary>
		public bool IsCurrentDisplayInImperial
		{
			get
			{
				// The reverse of the internal check. The display set must not be an internal set
				// and must be imperial, so an imperial internal set used for display gives false.
				return !IsUnitSetInternal(DisplayUnits) && IsUnitSetImperial(DisplayUnits);
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public Units()
		{
			// Runs first, before any configuration value or converter is touched. Each
			// construction runs the whole sequence again.
			InitSets();
       
      // Overwrites the shared static internal unit set from configuration. Every other instance
      // and static getter sees the new value.
      internalUnits = ProgramConfiguration.Settings.InternalUnits;
      dbLengthUnits = ProgramConfiguration.Settings.DBLengthUnits;

      // When ReadFromDB is true, this block is skipped and the UnitsAPI singleton keeps the
      // internal units it already had. The IsUnitSetImperial test below is then not consulted
      // here.
      if(ConfigurationRouter.ReadFromDB == false)
      {
        // Any set that IsUnitSetImperial rejects is sent as Metric. Only an imperial set selects
        // Imperial.
        if (IsUnitSetImperial(internalUnits))
          LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Imperial);
        else
          LormeNix.Foundation.Units.UnitsAPI.Instance.SetInternalUnits(LormeNix.Foundation.Units.InternalUnits.Metric);
      }
      
			// The converters are built after the internal unit choice above is made. Tolerances
			// follow on the next line.
			InitializeUnitConverters();
			// Must run before the next lines, which read tolSixteenthInchToInternal. Moving them
			// above this call would derive the six tolerances from whatever the field held
			// earlier, which is zero on a first construction.
			InitializeTolerances();
			// With a sixteenth-inch tolerance of 0.0625, the lines below give these values: edge
			// 0.0625, contact plane 0.03125, stage 2 plane and boundary 0.015625, unique points
			// 0.03125, and rough intersection 0.0328125.
			tolContactGeometryEdge = tolSixteenthInchToInternal;
      tolContactGeometryPlane = 0.5f*tolSixteenthInchToInternal;
      tolConnectionManagerStage2Plane = 0.25f * tolSixteenthInchToInternal;
      tolConnectionManagerStage2Boundary = 0.25f * tolSixteenthInchToInternal;
      tolConnectionManagerPointsUnique = 0.5f*tolSixteenthInchToInternal;
      tolConnectionManagerRoughIntersection = 0.5f * 1.05f * tolSixteenthInchToInternal;
		}
	}
}
