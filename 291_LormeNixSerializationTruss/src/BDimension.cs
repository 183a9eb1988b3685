/*
 * Wraps one nullable flag, IsUseCanCornerDimensions, which stays null unless it is set.
 */
namespace LormeNix.Serialization.Truss {
  public sealed class BDimension {

    public BDimension() { }
    public BDimension(bool? isUseCanCornerDimensions) {
      IsUseCanCornerDimensions = isUseCanCornerDimensions;
    }
    public bool? IsUseCanCornerDimensions { get; set; }
  }
}
