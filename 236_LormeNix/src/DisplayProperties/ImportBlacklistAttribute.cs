using System;
using LormeNix.DisplayProperties;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Specifies a property to not be imported for a given ImportFormat.
    /// </summary>
    /// <remarks>Used to specify an import format to a member or collection of members</remarks>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class ImportBlacklistAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ImportBlacklistAttribute class.
        /// </summary>
        /// <param name="importFormats">Which import method to set the property on.</param>
        public ImportBlacklistAttribute(ImportFormat importFormats)
        {
            // AllowMultiple is true, so a property may carry several blacklist entries, one per
            // format.
            _importFormats = importFormats;
        }

        #endregion

        #region Properties

        private ImportFormat _importFormats;

        /// <summary>
        /// Gets the import method to set the property on.
        /// </summary>
        public ImportFormat ImportFormats
        {
            get { return _importFormats; }
        }
        #endregion
    }
}
