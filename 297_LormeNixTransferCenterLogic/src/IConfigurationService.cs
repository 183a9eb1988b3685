/*
 * Defines the configuration store the logic relies on. It covers endpoint selection and
 * credentials keyed by endpoint id, UI settings text, installed suite locations, and per-plugin
 * values addressed by versioned keys. The TransferCenterAPI configuration members pass their keys
 * straight through to the plugin methods here.
 */
using System.Collections.Generic;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic
{
  internal interface IConfigurationService
  {

    #region Public Methods

    string GetDefaultEndpointId();

    IEnumerable<Endpoint> GetEndpoints();

    EndpointCredentials GetEndpointCredentials(string endpointId);

    void SetEndpointCredentials(string endpointId, EndpointCredentials credentials);

    string GetCurrentEndpointId();

    void SetCurrentEndpointId(string endpointId);

    string GetUISettings();

    void SetUISettings(string settingsXml);

    IReadOnlyList<string> GetInstalledLormeNixSuiteLocations();

    string GetPluginConfigValue(VersionedConfigurationKey key, out uint versionRead);

    void SetPluginConfigValue(VersionedConfigurationKey key, string value);

    void DeletePluginConfigValue(VersionedConfigurationKey key);

    void DeletePluginConfigPath(VersionedConfigurationKey key);
    #endregion
  }
}
