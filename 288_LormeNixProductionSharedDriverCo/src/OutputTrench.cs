namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  
  /// <summary>
  /// Trench cut across a member at a location. It keeps the member it meets by record id and
  /// internal name.
  /// </summary>
  [System.Serializable]
  public class OutputTrench : IOutputTrench
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTrench()
    {
    }

    /// <summary>
    /// Constructs a new <see cref="OutputTrench"/> from another.
    /// </summary>
    /// <param name="outputTrench">An <see cref="OutputTrench"/>.</param>
    public OutputTrench(OutputTrench outputTrench)
    {
      // Every copied field is a value type, enum or string, so the copy shares nothing that can be
      // changed in place.
      Location = outputTrench.Location;
      Width = outputTrench.Width;
      DepthRemaining = outputTrench.DepthRemaining;
      Id = outputTrench.Id;
      MatchingId = outputTrench.MatchingId;
      MemberEnd = outputTrench.MemberEnd;
      Face = outputTrench.Face;
      // The intersecting member's id and name are copied together, so the clone still points at
      // the same crossing member.
      IntersectingMemberRecordId = outputTrench.IntersectingMemberRecordId;
      IntersectingMemberInternalName = outputTrench.IntersectingMemberInternalName;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets or sets the location of the trench.
    /// </summary>
    public double Location { get; set; }

    /// <summary>
    /// Gets or sets the width of the trench.
    /// </summary>
    public double Width { get; set; }

    /// <summary>
    /// Gets or sets the depth of the trench.
    /// </summary>
    /// <remarks>This value is the same as the depth and is remaining in the member,
    /// as it is assumed that the members will be fresh material.</remarks>
    public double DepthRemaining { get; set; }

    /// <summary>
    /// An unique identifier.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Gets or sets the matching identifier.
    /// </summary>
    /// <remarks>This value is used to associate items together so that a trench can be deleted along
    /// with the items that it is associated with.</remarks>
    public int MatchingId { get; set; }

    /// <summary>
    /// Gets or sets which end of the member the trench is associated with.
    /// </summary>
    public int MemberEnd { get; set; }

    /// <summary>
    /// Gets or sets which face of the piece or member the trench is present on.
    /// </summary>
    public PieceFace Face { get; set; }

    /// <summary>
    /// The id of the intersecting  member assembly record.
    /// </summary>
    public long IntersectingMemberRecordId { get; set; }

    /// <summary>
    /// The internal name of the intersecting member.
    /// </summary>
    public string IntersectingMemberInternalName { get; set; }
    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="OutputTrench"/>.</returns>
    public IOutputPieceFeature Clone()
    {
      // Returned as IOutputPieceFeature so trenches can be cloned with the other piece features.
      return new OutputTrench(this); 
    }
  }
}
