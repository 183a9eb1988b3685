using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.ModeledTruss;

namespace Daldaren.Entity
{
  /// <summary>
  /// Helper for accesorisers using design information from the problem
  /// </summary>
  public interface IEnhancedDesignAccessorizer : IDesignAccessorizer
  {
    /// <summary>
    /// Gets the cantilever reinforcement for the start of the joist.
    /// </summary>
    CantileverReinforcement CantileverReinforcementStart { get; }

    /// <summary>
    /// Gets the cantilever reinforcement for the end of the joist.
    /// </summary>
    CantileverReinforcement CantileverReinforcementEnd { get; }
  }
}
