/*
 * Holds two lists for attic profile sub-segments: segment info and segment points. The constructor
 * stores both references as passed and does not compare their lengths.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss {
  public sealed class AtticMultipleSegments {
    public List<ProfSegmentInfo> AtticProfSubSegments { get; set; }

    public List<ProfAtticSegPoints> AtticProfSubSegPoints { get; set; }

    public AtticMultipleSegments() { }
    public AtticMultipleSegments(List<ProfSegmentInfo> atticProfSubSegments, List<ProfAtticSegPoints> atticProfSubSegPoints) {
      AtticProfSubSegments = atticProfSubSegments;
      AtticProfSubSegPoints = atticProfSubSegPoints;
    }
  }
}
