namespace Daldaren.Engineering
{
  /// <summary>
  /// General parameters for loads seen in truss design and structures applications
  /// </summary>
  public interface IAppliedLoadParameters
  {
    #region Properties
    /// <summary>
    /// The origin of the load
    /// </summary>
    LoadOrigin Origin { get; }

    /// <summary>
    /// The type of load component
    /// </summary>
    LoadCaseComponent TypeOfLoad { get; }
    #endregion
  }
}
