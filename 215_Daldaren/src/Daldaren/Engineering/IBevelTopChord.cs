using Daldaren.Geometry;

namespace Daldaren.Engineering
{
  /// <summary>
  /// Enumerate accessories which should bevel CCW the top chords to the plane
  /// </summary>
  public interface IBevelTopChord
  {
    /// <summary>
    /// Get perfect plane for the bevel
    /// </summary>
    /// <param name="plane">bevel plane</param>
    /// <returns></returns>
    bool FindPlaneToBevelTo(out Daldaren.Geometry.Plane3D plane);

    /// <summary>
    /// Finds if the accessory bevels a valley rafter (user will select back or front if yes)
    /// </summary>
    /// <returns>the accessory bevels a valley rafter</returns>
    bool IsBeveledValleyRafter();

    /// <summary>
    /// Finds if the accessory bevels the back fraim
    /// </summary>
    /// <returns>the accessory bevels the back side of the support chord of the hips</returns>
    bool IsBackFaceBeveled();
  }
}
