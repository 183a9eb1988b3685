/*
 * Read-only view of a material's loading and restraint data: a decorated name, the load, stiffness
 * and spacing limits. Its fixing, restraint-edge and spacing methods use types nested in
 * MaterialLoadingProperties.
 */
using LormeNix.Infrastructure.Resources;

using LormeNix.Common;
using LormeNix.Common.Interfaces;
using LormeNix.Common.Software;
using LormeNix.Common.UnitOfMeasure;

namespace LormeNix.Engineering.Loading
{
  #region IMaterialLoadingProperties
  public interface IMaterialLoadingProperties
  {
    string DecoratedName
    { get; }

    float Loading
    { get; }

    MaterialLoadingProperties.FixingMethod FixingMethod
    { get; }

    MaterialLoadingProperties.RestraintEdge RestraintEdge
    { get; }

    float Stiffness
    { get; }

    MaterialLoadingProperties.SpacingMethod SpacingMethod
    { get; }

    float RestraintSpacing
    { get; }

    float MinSpacing
    { get; }

    float MaxSpacing
    { get; }
  }
  #endregion IMaterialLoadingProperties
}
