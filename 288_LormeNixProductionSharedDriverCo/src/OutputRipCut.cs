using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
  /// <summary>
  /// Rip cut on a piece or member, sent to the machine drivers. Identity, end and face are stored
  /// here; the cut geometry comes from OutputCutDetails.
  /// </summary>
  [Serializable]
  public class OutputRipCut : OutputCutDetails, IOutputRipCut
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputRipCut()
    {

    }

    /// <summary>
    /// Constructs a new <see cref="OutputRipCut"/> from another <see cref="OutputRipCut"/>.
    /// </summary>
    /// <param name="ripCut">An <see cref="OutputRipCut"/>.</param>
    public OutputRipCut(OutputRipCut ripCut) : base(ripCut)
    {
      // The base constructor has already copied the OutputCutDetails values, so only the rip cut's
      // own fields are set here.
      CutNumber = ripCut.CutNumber;
      Id = ripCut.Id;
      MatchingId = ripCut.MatchingId;
      MemberEnd = ripCut.MemberEnd;
      Face = ripCut.Face;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets or sets the rip cut number to be performed on this piece or member.
    /// </summary>
    /// <remarks>The value is 0 based.</remarks>
    public int CutNumber { get; set; }

    /// <summary>
    /// Gets or sets the rip cut identifier.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Gets or sets the matching identifier.
    /// </summary>
    /// <remarks>This value is used to associate items together so that a rip cut can be deleted along
    /// with the items that it is associated with.</remarks>
    public int MatchingId { get; set; }

    /// <summary>
    /// Gets or sets which end of the member the rip cut is associated with.
    /// </summary>
    public int MemberEnd { get; set; }

    /// <summary>
    /// Gets or sets which face of the piece or member the rip cut is present on.
    /// </summary>
    public PieceFace Face { get; set; }

    #endregion Properties

    /// <summary>
    /// Creates a deep copy of the current instance of this object.
    /// </summary>
    /// <returns>A deep clone of this <see cref="OutputRipCut"/>.</returns>
    public new IOutputPieceFeature Clone()
    {
      // This hides the base Clone with 'new' rather than overriding it. A call made through an
      // OutputCutDetails reference therefore runs the base method, not this one.
      return new OutputRipCut(this);
    }
  }
}
