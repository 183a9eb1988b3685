/*
 * Creates gang boxes at a given location and hands them back as IGangBox, so callers do not depend
 * on the concrete GangBox type.
 */
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry.Utilities;

namespace Daldaren.Entity
{
  public class GangBoxFactory
  {
    public static IGangBox NewInstance(FPoint location)
    {
      return new GangBox(location);
    }
  }
}
