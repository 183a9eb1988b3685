using LormeNix.Foundation.Units;

namespace Daldaren.Shared
{
  public partial class Units
  {
    /// <summary>
    /// The angle (in these internal units) in the suite's units, as DistanceToSuite gives a
    /// distance (the wall design reads a member's slope so).
    /// </summary>
    public float InternalToAngle(float angle)
    {
      return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(angle, this.UnitAngle);
    }
  }
}
