namespace LormeNix.Settings
{
  /// <summary>
  /// Modes supported by the active setting or group.
  /// </summary>
  public interface ISupportedModes
  {
    ///<summary>
    /// Any User Modes supported by the active setting or group.
    ///</summary>
    UserMode SupportedUserModes { get; }

    ///<summary>
    ///An array of Input Modes supported by the active setting or group.
    ///</summary>
    InputMode SupportedInputModes { get; }
  }
}
