/*
 * Adds no values to DesignValuesBase; the copy constructor only hands the source to the base, so a
 * copy carries just what the base copies.
 */
using System;

using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// Northamerica specific implementation of <see cref="IFastenerProperties"/>.
  /// </summary>
  [Serializable]
  [PersistentlySerializable]
  public class FastenerProperties : DesignValuesBase,
    IFastenerProperties
  {
    public FastenerProperties() : base() { }

    public FastenerProperties(FastenerProperties copy)
      : base(copy)
    { }
  }
}
