// Stand-in for Enterprise Library's configuration source contract (Common block): a source that
// hands out configuration sections by name, as the suite's LormeNix.ini source and the DAC's
// custom connection source do.
using System;
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>A source of configuration sections, looked up by section name.</summary>
    public interface IConfigurationSource
    {
        /// <summary>The section of that name, or null when the source has none.</summary>
        ConfigurationSection GetSection(string sectionName);

        void Add(string sectionName, ConfigurationSection configurationSection);

        void Remove(string sectionName);

        void AddSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler);

        void RemoveSectionChangeHandler(string sectionName, ConfigurationChangedEventHandler handler);

        /// <summary>Raised when the source's contents change.</summary>
        event EventHandler<ConfigurationSourceChangedEventArgs> SourceChanged;
    }

    /// <summary>Data of a configuration source's change.</summary>
    public class ConfigurationSourceChangedEventArgs : EventArgs
    {
    }

    /// <summary>Handles a change of one configuration section.</summary>
    public delegate void ConfigurationChangedEventHandler(object sender, EventArgs e);
}
