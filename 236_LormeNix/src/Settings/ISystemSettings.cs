namespace LormeNix.Settings
{
  ///<summary>
  /// Anything that warrents a system reset should implement this interface.
  ///</summary>
  public interface ISystemSettings
  {
    ///<summary>
    /// If an update is required to the factory default setting this method
    /// will use the default values of the settings to update all factory default
    /// settings settings.
    ///</summary>
    void SetFactoryDefault(bool markFactorySetting);
  }
}
