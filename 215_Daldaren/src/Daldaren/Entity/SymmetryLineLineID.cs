using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  #region Symmetry Line
  /// <summary>
  /// Enumerate symmetry lines of the truss
  /// </summary>
  public enum SymmetryLineLineID
  {
    /// <summary>
    /// Symmetry line
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.SymmetryLine)]
    SymmetryLine = 0
  }
  #endregion
}
