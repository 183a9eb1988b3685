using System;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This is the simplest level of possible interface a data provider report setting can support. 
    /// </summary>
    public interface IDataProviderReportSetting
    {
        /// <summary>
        /// Id identifies the setting type, while DisplayName is the text shown to users.
        /// </summary>
        Guid Id { get; }
        string DisplayName { get; }
        /// <summary>
        /// Turns the stored string value into user-facing text, while EditSetting shows an editor
        /// owned by ownerWindow and returns the new stored string.
        /// </summary>
        String GetDisplayRepresentation(string value);
        String EditSetting(Window ownerWindow, string value);
        /// <summary>
        /// The value parameter is the inherited value, key is the key pair' key property from the validSelectFromValues dictionary.
        /// </summary>
        /// <param name="value">The value of the setting.</param>
        /// <param name="key">A string version of the key to the associated value from the enumerable dictionary.</param>
        /// <returns></returns>
        object LookUp(string value, object key);
    }
}
