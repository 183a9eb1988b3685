namespace LormeNix.TransferCenter.Logic.UI
{
  /// <summary>
  /// The event structured for when one of the properties to a plugin has been updated.
  /// </summary>
  public delegate void PluginPropertyUpdatedEventHandler(object sender, PluginPropertyUpdatedEventArgs e);
}
