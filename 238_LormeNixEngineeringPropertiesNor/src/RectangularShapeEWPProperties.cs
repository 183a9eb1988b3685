/*
 * Carries no values of its own. After a serializer that honors OnDeserializedAttribute restores an
 * instance, the callback sets IsNull to true, so loaded data always reads as null.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// Obsolete Northamerica specific rectangular shape EWP properties.
  /// </summary>
  [Serializable]
  [PersistentlySerializable]
  [Obsolete]
  public sealed class RectangularShapeEWPProperties : DesignValuesBase
  {
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
      IsNull = true;
    }
  }
}
