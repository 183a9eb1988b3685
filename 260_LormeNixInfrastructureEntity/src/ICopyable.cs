using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.Entity
{
  /// <summary>
  /// Interface for copy operations.
  /// </summary>
  public interface ICopyable
  {
    /// <summary>
    /// A null dictionary is allowed; when one is given, it collects the mapping from old ids to new
    /// ones.
    /// </summary>
    object GetCopy( IDictionary<Guid, Guid> idDictionary = null );
  }
}
