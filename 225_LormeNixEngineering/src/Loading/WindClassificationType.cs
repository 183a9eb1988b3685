/*
 * Wind classifications. Only None has a display name, and implicit numbering runs from N1 = 1
 * through UserDefined = 16.
 */
using LormeNix.Infrastructure.Resources;
using LormeNix.DisplayProperties;

namespace LormeNix.Engineering.Loading
{
  #region WindClassificationType
  public enum WindClassificationType
  {
    [LocDisplayName(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.Default)]
    None = 0,
    N1,
    N2,
    N3,
    N4,
    N5,
    N6,
    C1,
    C2,
    C3,
    C4,
    Low,
    Medium,
    High,
    VeryHigh,
    ExtraHigh,
    UserDefined
  }
  #endregion WindClassificationType
}
