using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Primitive field for information about the currently loaded job (the job number and description).
    /// </summary>
    /// <remarks>
    /// This was added so the old binary format could be supported.  The old JobInformation contained the file name as
    /// well as the job number and description, and the file name was needed internally to support the BaseFile, SetFileName, to support finding the folder in which to write image files.  Now that we have a standard setting
    /// item for the file name, the ModeledTrussFrame uses that and we return in that, and this is no longer needed to support the BaseFile and SetFileName methods.
    /// </remarks>
    [Serializable]
    public abstract class DisplayBasicJobInformation : CompositeDisplayProperties, ICommonJobSettings, IModelInstantiatedSettings
    {
        /// <summary>
        /// Provides a readonly abstraction for setting (and we don't have any) storage identification.
        /// </summary>
        [Browsable(false)]
        public abstract Guid SettingsID { get; }

        /// <summary>
        /// Gets the JobDescription as a readonly property.
        /// </summary>
        [Browsable(false)]
        public abstract string JobDescription { get; }

        /// <summary>
        /// Gets the JobNumber as a readonly property.
        /// </summary>
        [Browsable(false)]
        public abstract string JobNumber { get; }
    }
}
