/*
 * Carries roof and floor area as decimals that any caller can read but only code in this assembly
 * can set.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
  public class ModelDesignPropertyAdapter : IModelDesignPropertyAdapter
  {
    public decimal RoofArea { get; internal set; }

    public decimal FloorArea { get; internal set; }
  }
}
