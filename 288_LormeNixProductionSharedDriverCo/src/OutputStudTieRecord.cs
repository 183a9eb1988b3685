namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Stud tie on a panel: what it is, which member it belongs to, its layer and fitting state, and
  /// the 2D points that place it.
  /// </summary>
  [Serializable]
  public class OutputStudTieRecord : IOutputStudTieRecord
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputStudTieRecord() 
    {
    }

    /// <summary>
    /// Constructs an OutputStudTieRecord by copying the parameters of another one.
    /// </summary>
    /// <param name="studTieRecord">An <see cref="OutputStudTieRecord"/>.</param>
    public OutputStudTieRecord(OutputStudTieRecord studTieRecord)
    {
      Description = studTieRecord.Description;
      NameMemberInternal = studTieRecord.NameMemberInternal;
      FactoryFitted = studTieRecord.FactoryFitted;
      Layer = studTieRecord.Layer;
      Done = studTieRecord.Done;
      // The points are copied one by one into a new list, so the clone's geometry is independent
      // of the source. A null list stays null.
      CoordinateList = studTieRecord.CoordinateList?.Select(p => new Point2(p)).ToList();
      Id = studTieRecord.Id;
      MatchingId = studTieRecord.MatchingId;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// The member internal name of the stud tie record.
    /// </summary>
    public string NameMemberInternal { get; set; }

    /// <summary>
    /// If the stud tie record is factory fitted and which face it is on.
    /// </summary>
    public int FactoryFitted { get; set; }

    /// <summary>
    /// The layer where the stud tie exists.
    /// </summary>
    public int Layer { get; set; }

    /// <summary>
    /// Specifies if the record is done allready.
    /// </summary>
    public int Done { get; set; }

    /// <summary>
    /// The list of coordinates that describe the stud tie record.
    /// </summary>
    public IEnumerable<Point2> CoordinateList { get; set; }

    /// <summary>
    /// An unique identifier.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Gets or sets the matching identifier.
    /// </summary>
    /// <remarks>This value is used to associate items together so that an assembly can be deleted along
    /// with the items that it is associated with.</remarks>
    public int MatchingId { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="OutputStudTieRecord"/>.</returns>
    public IOutputAssemblyFeature Clone()
    {
      // Exposed as IOutputAssemblyFeature so stud ties clone alongside the other assembly
      // features.
      return new OutputStudTieRecord(this);
    }
  }
}
