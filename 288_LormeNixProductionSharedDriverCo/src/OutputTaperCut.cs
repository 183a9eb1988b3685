using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
  /// <summary>
  /// Taper cut on one end and face of a member. It is set by location, angle and the depth left
  /// after the cut.
  /// </summary>
  [Serializable]
  public class OutputTaperCut : IOutputTaperCut
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTaperCut()
    {
    }

    /// <summary>
    /// Constructs a <see cref="OutputTaperCut"/> from another <see cref="OutputTaperCut"/>.
    /// </summary>
    /// <param name="taperCut">An <see cref="OutputTaperCut"/>.</param>
    public OutputTaperCut(OutputTaperCut taperCut)
    {
      // All copied fields are value types or an enum, so the copy shares no state with the source.
      Location = taperCut.Location;
      Angle = taperCut.Angle;
      DepthRemaining = taperCut.DepthRemaining;
      Width = taperCut.Width;
      Id = taperCut.Id;
      MatchingId = taperCut.MatchingId;
      MemberEnd = taperCut.MemberEnd;
      Face = taperCut.Face;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets or sets the location of the taper.
    /// </summary>
    public double Location { get; set; }

    /// <summary>
    /// Gets or sets the angle of the taper cut.
    /// </summary>
    public double Angle { get; set; }

    /// <summary>
    /// Gets or sets the depth remaining in the member, measured from the location, after the taper cut.
    /// </summary>
    public double DepthRemaining { get; set; }

    /// <summary>
    /// Gets or sets the width of the taper depth.
    /// </summary>
    /// <remarks>The width of the taper and the angle are related and cannot be set independently,
    /// this is here for information only and is ignored on sending to the drivers.</remarks>
    public double Width { get; set; }

    /// <summary>
    /// Gets or sets the taper identifier.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Gets or sets the matching identifier.
    /// </summary>
    /// <remarks>This value is used to associate items together so that a taper cut can be deleted along
    /// with the items that it is associated with.</remarks>
    public int MatchingId { get; set; }

    /// <summary>
    /// Gets or sets which end of the member the taper is associated with.
    /// </summary>
    public int MemberEnd { get; set; }

    /// <summary>
    /// Gets or sets which face of the piece or member the taper is present on.
    /// </summary>
    public PieceFace Face { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="OutputTaperCut"/>.</returns>
    public IOutputPieceFeature Clone()
    {
      // Returned as IOutputPieceFeature so tapers can be cloned in the same collections as
      // trenches and rip cuts.
      return new OutputTaperCut(this);
    }
  }
}
