using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// The job's truss library settings (the program's truss library commands, part 020, and the
// structure integration, part 185, read and set them); no part holds them: written from their
// callers.
namespace Daldaren.ServiceManager.TrussDesignEngine.Properties
{
    /// <summary>
    /// Whether the job designs its trusses from a truss library, and which: a library of the
    /// facility by name, or an external library's file.
    /// </summary>
    [Serializable]
    public class TrussLibrariesJobSettings : PropertiesBase
    {
        public TrussLibrariesJobSettings()
        {
            InitializeDefaultValues();
        }

        public TrussLibrariesJobSettings(TrussLibrariesJobSettings source)
        {
            UseLibraries = source.UseLibraries;
            SelectedTrussLibrary = source.SelectedTrussLibrary;
            ExternalLibraryAbsoluteFileName = source.ExternalLibraryAbsoluteFileName;
        }

        /// <summary>Whether the job takes its trusses from the selected library.</summary>
        public bool UseLibraries { get; set; }

        /// <summary>The name of the library the job's trusses are taken from.</summary>
        public string SelectedTrussLibrary { get; set; }

        /// <summary>The full path of the external library's file; empty for a library of the facility.</summary>
        public string ExternalLibraryAbsoluteFileName { get; set; }

        /// <summary>No library: the job designs its own trusses.</summary>
        public override void InitializeDefaultValues()
        {
            UseLibraries = false;
            SelectedTrussLibrary = string.Empty;
            ExternalLibraryAbsoluteFileName = string.Empty;
        }
    }

    /// <summary>
    /// The job's truss library settings as the job keeps and shows them.
    /// </summary>
    [Serializable]
    public class DisplayTrussLibrariesJobSettings : DisplayPropertiesBase, ICommonJobSettings
    {
        public DisplayTrussLibrariesJobSettings() : this(new TrussLibrariesJobSettings())
        {
        }

        /// <summary>Settings that hold a copy of the given ones.</summary>
        public DisplayTrussLibrariesJobSettings(TrussLibrariesJobSettings settings)
        {
            ContainedProperties = new TrussLibrariesJobSettings(settings ?? new TrussLibrariesJobSettings());
        }

        [Browsable(false)]
        public TrussLibrariesJobSettings ContainedProperties { get; set; }

        /// <summary>The job no longer takes its trusses from a library.</summary>
        public void TurnOffTrussLibraries()
        {
            ContainedProperties.UseLibraries = false;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
