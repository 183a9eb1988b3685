using System;

namespace LormeNix.Materials.ModelAccess
{
  /// <summary>
  /// String resource class.
  /// </summary>
  public static class StringResource
  {
    #region Fields

    /// <summary>
    /// A public mutable static field, so any code can change this text for every caller.
    /// </summary>
    public static string Differs = "Differs";

    #endregion
  }
}
