namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;

  /// <summary>
  /// Screw placed in an assembly, with its description, owning member and a 3D line for where it
  /// goes.
  /// </summary>
  [Serializable]
  public class OutputScrewRecord : IOutputScrewRecord
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputScrewRecord() 
    {
    }

    /// <summary>
    /// Constructs an OutputScrewRecord by copying the parameters of another one.
    /// </summary>
    /// <param name="screwRecord">An <see cref="OutputScrewRecord"/>.</param>
    public OutputScrewRecord(OutputScrewRecord screwRecord)
    {
      ScrewDescription = screwRecord.ScrewDescription;
      MemberInternalStart = screwRecord.MemberInternalStart;
      IntersectingAssemblyTypeName = screwRecord.IntersectingAssemblyTypeName;
      FactoryFitted = screwRecord.FactoryFitted;
      // The line is built anew so the copy and the source never share one Line3. A null line stays
      // null rather than failing.
      ScrewLine = screwRecord.ScrewLine == null ? null: new Line3(screwRecord.ScrewLine);
      Id = screwRecord.Id;
      MatchingId = screwRecord.MatchingId;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The screw description.
    /// </summary>
    public string ScrewDescription { get; set; }

    /// <summary>
    /// The member internal start of the assembly the screw belongs to.
    /// </summary>
    public string MemberInternalStart { get; set; }

    /// <summary>
    /// The name of the assembly type the screw belongs to.
    /// </summary>
    public string IntersectingAssemblyTypeName { get; set; }

    /// <summary>
    /// If the screw is factory fitted and which face it is on.
    /// </summary>
    public int FactoryFitted { get; set; }

    /// <summary>
    /// The location of the screw in the assembly.
    /// </summary>
    public Line3 ScrewLine { get; set; }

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
    /// <returns>A deep clone of this <see cref="OutputScrewRecord"/>.</returns>
    public IOutputAssemblyFeature Clone()
    {
      // Returned as IOutputAssemblyFeature so screws can be held and cloned alongside the other
      // assembly features.
      return new OutputScrewRecord(this);
    }
  }
}
