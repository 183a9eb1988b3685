using System;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.FabricatedItems;
using System.Collections.Generic;

namespace Daldaren.Entity
{
  /// <summary>
  /// Interconnects member and its results
  /// </summary>
  public interface IContainTrussDesignMemberResults : IContainTrussDesignResults
  {
    /// <summary>
    /// Gets the member for which the data is associated with.
    /// </summary>
    ITrussMember Member { get; }

    /// <summary>
    /// Reset all design values
    /// </summary>
    void ResetDesignInformation();

    /// <summary>
    /// Insert design info to the design results collection
    /// </summary>
    /// <param name="designInfo">engine design result item</param>
    /// <param name="additionalSelections">additional selections related to this result item</param>
    void AddDesignInfo(IMemberDesignResultItem designInfo, IEnumerable<Guid> additionalSelections);
  }
}
