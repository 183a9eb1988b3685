namespace LormeNix.Settings
{
  /// <summary>
  /// Interface that, if implemented, indicates that this settings object's 
  /// properties should be merged into another settings object (that implements
  /// ISettingsContainer), possibly replacing the settings in the other
  /// object.
  /// </summary>
  public interface IMergeSetting {
    /// <summary>
    /// Merge function for merging data from the implementing classes into
    /// another class.
    /// </summary>
    /// <param name="otherSetting">The other class to be replaced.</param>
    /// <returns>The merged object</returns>
    object Merge(object otherSetting);
  }
}
