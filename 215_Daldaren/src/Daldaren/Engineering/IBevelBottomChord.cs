using Daldaren.Geometry;

namespace Daldaren.Engineering
{
  /// <summary>
  /// Interface for accessories which bevel bottom chords CCW to the plane of truss
  /// </summary>
  public interface IBevelBottomChord
  {
    /// <summary>
    /// Gets bottom chord bevel angle by plane
    /// </summary>
    /// <param name="fromIndex">The index of the point from where the plane should be drawn</param>
    /// <param name="toIndex">The index of the point where the plane should be drawn</param>
    /// <returns></returns>
    float GetBottomChordBevelAngleByPlane(int fromIndex, int toIndex);
  }
}
