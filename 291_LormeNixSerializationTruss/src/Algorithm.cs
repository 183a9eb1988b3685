/*
 * Stores splice-placement choices as a nullable enum pair and five nullable flags, where null
 * means the choice was not recorded; the full constructor copies all seven unchanged.
 */
namespace LormeNix.Serialization.Truss {
  public sealed class Algorithm {
    public SpliceAlgorithmEnum? SpliceAlgorithm { get; set; }

    public SpliceStartEndEnum? StartEnd { get; set; }

    public bool? AvoidLabor { get; set; }

    public bool? LongPiece { get; set; }

    public bool? LongAvailable { get; set; }

    public bool? CenterJoint { get; set; }

    public bool? JointSpliceOnly { get; set; }
    public Algorithm() { }
    /// <summary>
    /// Parameters follow property order, so swapping two of the bool arguments still compiles;
    /// named arguments prevent that mistake.
    /// </summary>
    public Algorithm(SpliceAlgorithmEnum? spliceAlgorithm, SpliceStartEndEnum? startEnd, bool? avoidLabor, bool? longPiece, bool? longAvailable, bool? centerJoint, bool? jointSpliceOnly) {
      SpliceAlgorithm = spliceAlgorithm;
      StartEnd = startEnd;
      AvoidLabor = avoidLabor;
      LongPiece = longPiece;
      LongAvailable = longAvailable;
      CenterJoint = centerJoint;
      JointSpliceOnly = jointSpliceOnly;
    }
  }
}
