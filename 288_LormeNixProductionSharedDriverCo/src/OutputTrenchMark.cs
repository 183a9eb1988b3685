using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
  /// <summary>
  /// Mark for a trench, linked by TrenchId and carrying the intersecting member details of that
  /// trench.
  /// </summary>
  [Serializable()]
  public class OutputTrenchMark : OutputMark, IOutputTrenchMark
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTrenchMark()
    {
    }

    /// <summary>
    /// Constructs an <see cref="OutputTrenchMark"/> from another one.
    /// </summary>
    /// <param name="trenchMark">An <see cref="OutputTrenchMark"/>.</param>
    public OutputTrenchMark(OutputTrenchMark trenchMark) : base(trenchMark)
    {
      // The base constructor copies the OutputMark fields first. Only the trench link is set here.
      TrenchId = trenchMark.TrenchId;
      IntersectingMemberInternalName = trenchMark.IntersectingMemberInternalName;
      IntersectingMemberRecordId = trenchMark.IntersectingMemberRecordId;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets or sets the internal trench identifier this trench mark is associated with.
    /// </summary>
    public int TrenchId { get; set; }

    /// <summary>
    /// The id of the intersecting  member assembly record.
    /// </summary>
    public long IntersectingMemberRecordId { get; set; }

    /// <summary>
    /// The internal name of the intersecting member.
    /// </summary>
    public string IntersectingMemberInternalName { get; set; }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Hides the base Clone with 'new'. A call through an OutputMark reference runs the base
    /// method, not this one.
    /// </summary>
    public new IOutputPieceFeature Clone()
    {
      return new OutputTrenchMark(this);
    }

    #endregion Methods
  }
}
