namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;

  /// <summary>
  /// Marks where one panel of a multi-wall ends and the next begins. The X range runs from XStart
  /// to XEnd.
  /// </summary>
  [Serializable]
  public class OutputSeparationBetweenPanelsInMultiWall : IOutputSeparationBetweenPanelsInMultiWall
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputSeparationBetweenPanelsInMultiWall() 
    {
    }

    /// <summary>
    /// Constructs a new  <see cref="OutputSeparationBetweenPanelsInMultiWall"/> from another one.
    /// </summary>
    /// <param name="outputSeparation">a <see cref="OutputSeparationBetweenPanelsInMultiWall"/>.</param>
    public OutputSeparationBetweenPanelsInMultiWall(OutputSeparationBetweenPanelsInMultiWall outputSeparation)
    {
      // Every field is a value type or enum, so plain assignment already gives an independent
      // copy.
      XStart = outputSeparation.XStart;
      XEnd = outputSeparation.XEnd;
      Location = outputSeparation.Location;
      Id = outputSeparation.Id;
      MatchingId = outputSeparation.MatchingId;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// The X start.
    /// </summary>
    public double XStart { get; set; }

    /// <summary>
    /// The X end.
    /// </summary>
    public double XEnd { get; set; }

    /// <summary>
    /// The location of the separation in the assembly.
    /// </summary>
    public SeparationBetweenMultiWallPanelsLocation Location { get; set; }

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
    /// <returns>A deep clone of this <see cref="OutputSeparationBetweenPanelsInMultiWall"/>.</returns>
    public IOutputAssemblyFeature Clone()
    {
      // Returned as IOutputAssemblyFeature so separations can be cloned alongside screws and stud
      // ties.
      return new OutputSeparationBetweenPanelsInMultiWall(this);
    }
  }
}
