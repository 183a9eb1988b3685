/*
 * Declares no values of its own. Serializers that honor OnDeserializedAttribute run the callback
 * after restoring an instance. The callback sets IsNull, so every restored instance reports null
 * values.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// Obsolete Northamerica specific lumber properties.
  /// </summary>
  [Serializable]
  [PersistentlySerializable]
  [Obsolete]
  public sealed class LumberProperties : DesignValuesBase
  {
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      IsNull = true;
    }
  }
}
