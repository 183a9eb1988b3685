/*
 * Display properties linked to external library data, reporting its type and whether saving is
 * needed, and producing data to save.
 */
using System;
using LormeNix.DisplayProperties;

namespace LormeNix.Settings
{
  public interface ILinkExternalAndInternalLibraryData : IDisplayProperties {
    Type ExternalDataType { get; }
    bool ExternalDataNeedsToBeSaved { get; }
    IExternalLibraryData GetDataToSave(IExternalLibraryData savedData);
  }
}
