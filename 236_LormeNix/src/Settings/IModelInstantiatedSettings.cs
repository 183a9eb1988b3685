namespace LormeNix.Settings
{
  /// <summary>
  /// Settings that a model creates and holds as instances of its own.
  /// </summary>
  public interface IModelInstantiatedSettings
  {
  }
}
