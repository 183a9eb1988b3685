using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// LookupDisplayName resolves a display name within a name group; GetSelectFromValuesSet may
    /// return null when the set name is unknown.
    /// </summary>
    public interface IReportSettingsHelper
    {

        String LookupDisplayName(String nameGroup, String displayName);

        /// <summary>
        /// Identifies the keyed select from values the reporting settings helper understands.
        /// </summary>
        List<String> SelectFromValuesSetsNames { get; }
        /// <summary>
        /// Looks up select from values for the keyed list, or null of the list info not found.  Keyed lookup is a simple dictionary value to value mapping with
        /// no conversion necessary.
        /// </summary>
        /// <param name="setName">The select from values lookup key is described what category the values should be in.</param>
        /// <returns>Empty or a collection of name value pares that specialize the values for SettingSelectFromValues property of a user setting.</returns>
        SettingSelectFromValuesDictionary GetSelectFromValuesSet(String setName);
    }
}
