/*
 * Holds engineering chords and joints plus a nullable RequiresRefresh flag. There is no
 * parameterless constructor, so every instance is built with all three values, any of which may
 * still be null.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss {
  public sealed class AnalysisModel {
    public AnalysisModel(bool? requiresRefresh, List<EngrChord> chords, List<EngrJoint> joints) {
      RequiresRefresh = requiresRefresh;
      Chords = chords;
      Joints = joints;
    }
    public bool? RequiresRefresh { get; set; }

    public List<EngrChord> Chords { get; set; }

    public List<EngrJoint> Joints { get; set; }
  }
}
