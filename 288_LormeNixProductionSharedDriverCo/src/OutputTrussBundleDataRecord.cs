namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Truss record extended with where the truss sits in its delivery bundle: row, position, depth,
  /// rotation, labels and elevation points.
  /// </summary>
  [Serializable]
  public class OutputTrussBundleDataRecord : OutputTrussRecord, IOutputTrussBundleDataRecord
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTrussBundleDataRecord() 
    {
    }

    /// <summary>
    /// Copies only the truss record's fields. All bundle fields stay at their defaults, and
    /// BundleElevationPoints stays null.
    /// </summary>
    public OutputTrussBundleDataRecord(OutputTrussRecord trussRecord): base(trussRecord)
    {
    }

    /// <summary>
    /// Constructs an OutputTrussRecord by copying the parameters of another one.
    /// </summary>
    /// <param name="trussRecord">An <see cref="OutputTrussBundleDataRecord"/>.</param>
    public OutputTrussBundleDataRecord(OutputTrussBundleDataRecord trussRecord) : base(trussRecord)
    {
      BundleNumber = trussRecord.BundleNumber;
      BundleName = trussRecord.BundleName;
      BundleRow = trussRecord.BundleRow;
      BundlePosition = trussRecord.BundlePosition;
      BuildingLevel = trussRecord.BuildingLevel;
      BundleLocation = trussRecord.BundleLocation;
      BundleDepth = trussRecord.BundleDepth;
      BundleOrientation = trussRecord.BundleOrientation;
      ItemLabelLeft = trussRecord.ItemLabelLeft;
      ItemLabelRight = trussRecord.ItemLabelRight;
      BundleRotationAngle = trussRecord.BundleRotationAngle;
      IsRowGap = trussRecord.IsRowGap;
      // Elevation points are copied into a new list, so the bundle geometry is not shared. A null
      // list stays null.
      BundleElevationPoints = trussRecord.BundleElevationPoints?.Select(p => new Point2(p)).ToList();
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The bundle name.
    /// </summary>
    public string BundleName { get; set; }

    /// <summary>
    /// The bundle number.
    /// </summary>
    public int BundleNumber { get; set; }

    /// <summary>
    /// The bundle row number.
    /// </summary>
    public int BundleRow { get; set; }

    /// <summary>
    /// The bundle position in the row.
    /// </summary>
    public int BundlePosition { get; set; }

    /// <summary>
    /// The level the truss is placed on in a multi-level building.
    /// </summary>
    public string BuildingLevel { get; set; }

    /// <summary>
    /// The bundle location.
    /// </summary>
    public double BundleLocation { get; set; }

    /// <summary>
    /// The bundle orientation.
    /// </summary>
    public string BundleOrientation { get; set; }
    
    /// <summary>
    /// The bundle depth.
    /// </summary>
    public double BundleDepth { get; set; }

    /// <summary>
    /// The item label in the left group.
    /// </summary>
    public string ItemLabelLeft { get; set; }

    /// <summary>
    /// The item label in the right group.
    /// </summary>
    public string ItemLabelRight { get; set; }

    /// <summary>
    /// The bundle rotation angle.
    /// </summary>
    public double BundleRotationAngle { get; set; }

    /// <summary>
    /// Determines if the assembly is a row gap.
    /// </summary>
    public bool IsRowGap { get; set; }

    /// <summary>
    /// The bundle coordinates.
    /// </summary>
    public IEnumerable<Point2> BundleElevationPoints { get; set; }

    #endregion Properties

    /// <summary>
    /// Overrides the base Clone, so cloning through an IOutputAssemblyRecord or OutputTrussRecord
    /// reference still returns a bundle record with its bundle fields.
    /// </summary>
    public override IOutputAssemblyRecord Clone()
    {
      return new OutputTrussBundleDataRecord(this);
    }
  }
}
