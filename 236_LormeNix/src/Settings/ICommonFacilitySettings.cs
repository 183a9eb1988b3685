using LormeNix.DisplayProperties;

namespace LormeNix.Settings
{
  /// <summary>
  /// Settings kept per facility (organization): FacilitySettingsFactory stores and reads them by
  /// their SettingsID and persists what GetPersistedProperties returns.
  /// </summary>
  public interface ICommonFacilitySettings : IDisplayProperties, ISettingStorageIdentification
  {
  }
}
