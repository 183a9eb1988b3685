/*
 * Holds two nullable integer area values; both stay null unless they are set or passed to the
 * constructor.
 */
namespace LormeNix.Serialization.Truss {
  public sealed class AreaZone {
    public int? Area1 { get; set; }

    public int? Area2 { get; set; }

    public AreaZone() { }
    public AreaZone(int? area1, int? area2) {
      Area1 = area1;
      Area2 = area2;
    }
  }
}
