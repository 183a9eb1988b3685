using System;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
  /// <summary>
  /// Hanger accessory
  /// </summary>
  public interface IHangerDesignAccessory : IEntity
  {
    /// <summary>
    /// Guid of the connected hanger
    /// </summary>
    Guid Hanger { get; }
    /// <summary>
    /// flag if this to be removed because of designing needs the truss to be remerged
    /// </summary>
    bool RemovalRequiresRemerge { get; }
  }

}
