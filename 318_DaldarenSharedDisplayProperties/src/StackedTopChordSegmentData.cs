/*
 * Holds the settings of one stacked top-chord segment of a truss: segment style, notching side,
 * notching tolerance, the two X endpoints, outrigger locations, a framing ID and the owning truss
 * ID. Lengths are kept in internal units; the explicit IRakingTopChordSegmentData members convert
 * them to suite units with DistanceToSuite and translate the enums into the raking-top-chord
 * types. SameSegment matches segments by truss ID and endpoint positions. Serialization runs
 * through ISerializable, and both directions are handed to SerializeHelper.
 */
namespace Daldaren.Shared.DisplayProperties
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using Daldaren.Persistence.Truss;
  using Daldaren.Serialization;

  [Serializable]
  public class StackedTopChordSegmentData : LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData, Daldaren.Interfaces.IPersist, ISerializable
  {
    /// <summary>
    /// The float fields below hold internal units; they are converted only when read through the
    /// interface members.
    /// </summary>
    private TrussStackedChord stackedTopChordSegmentType;
    private TrussStackedChordApplication stackedTopChordSegmentNotchingApplication;
    private float stackedTopChordSegmentNotchingTolerance;
    private float stackedTopChordSegmentFirstPointX;
    private float stackedTopChordSegmentSecondPointX;
    [NonSerialized]
    private List<LormeNix.ModeledTruss.RakingTopChordData.IOutriggerLocation> stackedTopChordSegmentOutriggersLocations;
    private Guid stackedTopChordSegmentFramingID;
    private Guid trussID;

    /// <summary>
    /// New segments default to a split style notched on the long side, with a tolerance that
    /// depends on the active configuration.
    /// </summary>
    public StackedTopChordSegmentData()
    {
      this.stackedTopChordSegmentType = TrussStackedChord.Split;
      this.stackedTopChordSegmentNotchingApplication = TrussStackedChordApplication.LongSide;
      // Metric configurations get a 10 mm tolerance; any other configuration gets the eighth-inch
      // internal constant.
      if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Metric))
      {
        this.stackedTopChordSegmentNotchingTolerance = UnitsFactory.DefaultInstance.DistanceToInternal(10f, Units.LengthUnits.MM);
      }
      else
      {
        this.stackedTopChordSegmentNotchingTolerance = Daldaren.Shared.Units.TolEighthInchToInternal;
      }
      this.stackedTopChordSegmentFirstPointX = 0f;
      this.stackedTopChordSegmentSecondPointX = 0f;
      // Outrigger locations start null, so callers of either outrigger property must allow for
      // null.
      this.stackedTopChordSegmentOutriggersLocations = null;
      this.stackedTopChordSegmentFramingID = Guid.Empty;
      this.trussID = Guid.Empty;
    }

    /// <summary>
    /// Copies the field values, but the outrigger list reference is shared, so adding to or
    /// removing from it through one instance is seen by the other. A null argument throws.
    /// </summary>
    public StackedTopChordSegmentData(StackedTopChordSegmentData s)
    {
      this.stackedTopChordSegmentType = s.stackedTopChordSegmentType;
      this.stackedTopChordSegmentNotchingApplication = s.stackedTopChordSegmentNotchingApplication;
      this.stackedTopChordSegmentNotchingTolerance = s.stackedTopChordSegmentNotchingTolerance;
      this.stackedTopChordSegmentFirstPointX = s.stackedTopChordSegmentFirstPointX;
      this.stackedTopChordSegmentSecondPointX = s.stackedTopChordSegmentSecondPointX;
      this.stackedTopChordSegmentOutriggersLocations = s.stackedTopChordSegmentOutriggersLocations;
      this.stackedTopChordSegmentFramingID = s.stackedTopChordSegmentFramingID;
      this.trussID = s.trussID;
    }

    public TrussStackedChord StackedTopChordSegmentType
    {
      get { return this.stackedTopChordSegmentType; }
      set { this.stackedTopChordSegmentType = value; }
    }

    public TrussStackedChordApplication StackedTopChordSegmentNotchingApplication
    {
      get { return this.stackedTopChordSegmentNotchingApplication; }
      set { this.stackedTopChordSegmentNotchingApplication = value; }
    }

    public float StackedTopChordSegmentNotchingTolerance
    {
      get { return this.stackedTopChordSegmentNotchingTolerance; }
      set { this.stackedTopChordSegmentNotchingTolerance = value; }
    }

    public float StackedTopChordSegmentFirstPointX
    {
      get { return this.stackedTopChordSegmentFirstPointX; }
      set { this.stackedTopChordSegmentFirstPointX = value; }
    }

    public float StackedTopChordSegmentSecondPointX
    {
      get { return this.stackedTopChordSegmentSecondPointX; }
      set { this.stackedTopChordSegmentSecondPointX = value; }
    }

    public List<LormeNix.ModeledTruss.RakingTopChordData.IOutriggerLocation> StackedTopChordSegmentOutriggersLocations
    {
      get { return this.stackedTopChordSegmentOutriggersLocations; }
      set { this.stackedTopChordSegmentOutriggersLocations = value; }
    }

    public Guid StackedTopChordSegmentFramingID
    {
      get { return this.stackedTopChordSegmentFramingID; }
      set { this.stackedTopChordSegmentFramingID = value; }
    }

    public Guid StackedTopChordTrussID
    {
      get { return this.trussID; }
      set { this.trussID = value; }
    }

    /// <summary>
    /// Two segments count as the same when the truss IDs are equal and each endpoint differs by at
    /// most the four-inch internal tolerance, inclusive, so a gap of exactly the tolerance still
    /// matches. Style, notching settings and framing ID are not compared. A null argument throws.
    /// </summary>
    public bool SameSegment(StackedTopChordSegmentData compare)
    {
      float tolerance = Daldaren.Shared.Units.TolFourInchToInternal;
      return compare.trussID.Equals(this.trussID) && (Math.Abs(this.stackedTopChordSegmentFirstPointX - compare.stackedTopChordSegmentFirstPointX) <= tolerance) && (Math.Abs(this.stackedTopChordSegmentSecondPointX - compare.StackedTopChordSegmentSecondPointX) <= tolerance);
    }

    #region IRakingTopChordSegmentData Members

    /// <summary>
    /// The explicit interface members are the converted view for raking-top-chord consumers, while
    /// the public properties expose raw internal values.
    /// </summary>
    float LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData.RakingTopChordSegmentXStart
    {
      get { return UnitsFactory.DefaultInstance.DistanceToSuite(this.stackedTopChordSegmentFirstPointX); }
    }

    float LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData.RakingTopChordSegmentXEnd
    {
      get { return UnitsFactory.DefaultInstance.DistanceToSuite(this.stackedTopChordSegmentSecondPointX); }
    }

    float LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData.RakingTopChordSegmentNotchingTolerance
    {
      get { return UnitsFactory.DefaultInstance.DistanceToSuite(this.stackedTopChordSegmentNotchingTolerance); }
    }

    /// <summary>
    /// Unlike the other enum mappings, ShortSide maps to NotchInRange, not to a short-side value.
    /// Any unlisted value falls back to AlwaysNotch.
    /// </summary>
    LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordNotchingApplicationTypes LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData.RakingTopChordSegmentNotchingApplicationType
    {
      get
      {
        switch (this.StackedTopChordSegmentNotchingApplication)
        {
          case TrussStackedChordApplication.Always: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordNotchingApplicationTypes.AlwaysNotch;
          case TrussStackedChordApplication.LongSide: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordNotchingApplicationTypes.AlwaysNotchLongSide;
          case TrussStackedChordApplication.ShortSide: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordNotchingApplicationTypes.NotchInRange;
          default: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordNotchingApplicationTypes.AlwaysNotch;
        }
      }
    }

    /// <summary>
    /// Same backing field as the public outrigger property, so both views share one list and
    /// neither converts units.
    /// </summary>
    System.Collections.Generic.List<LormeNix.ModeledTruss.RakingTopChordData.IOutriggerLocation> LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData.RakingTopChordSegmentOutriggersLocations
    {
      get { return this.stackedTopChordSegmentOutriggersLocations; }
      set { this.stackedTopChordSegmentOutriggersLocations = value; }
    }

    /// <summary>
    /// Unlisted styles fall back to KingPost, even though new instances default to Split.
    /// </summary>
    LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordSegmentData.RakingTopChordSegmentType
    {
      get
      {
        switch (this.StackedTopChordSegmentType)
        {
          case TrussStackedChord.KingPost: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes.KingPost;
          case TrussStackedChord.Square: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes.Square;
          case TrussStackedChord.Notched: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes.Notched;
          case TrussStackedChord.Split: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes.Split;
          default: return LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordTypes.KingPost;
        }
      }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="T:Daldaren.Shared.DisplayProperties.StackedTopChordSegmentData"/>
    /// </summary>
    private StackedTopChordSegmentData(SerializationInfo info, StreamingContext context)
    {
      // All field restoration is left to SerializeHelper, so it must read back what DataOut writes
      // in GetObjectData. Nothing set by the default constructor, such as the tolerance default,
      // runs on this path.
      SerializeHelper.DataIn(this, info, context);
    }

    /// <summary>
    /// Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with information about the StackedTopChordSegmentData.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Must stay paired with the DataIn call in the deserialization constructor, or saved
      // segments will not round-trip.
      SerializeHelper.DataOut(this, info, context);
    }
  }
}
