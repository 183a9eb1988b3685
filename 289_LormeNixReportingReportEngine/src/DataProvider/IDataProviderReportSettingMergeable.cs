/*
 * Report setting variant whose display, editing and merging also take a list of inherited string
 * values alongside the setting's own value.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
  public interface IDataProviderReportSettingMergeable : IDataProviderReportSetting
  {
      String GetDisplayRepresentation(List<String> inheritedValues, string value);
      String EditSetting(Window ownerWindow, List<String> inheritedValues, string value);
      String GetMergedValue(List<String> inheritedValues, String value);
  }
}
