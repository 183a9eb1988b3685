using System;

using LormeNix.Infrastructure.Core;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Common.UI.UpdateChecker
{
    /// <summary>
    /// Encapsulation of information regarding an available update.
    /// </summary>
    public class UpdateInformation
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateInformation"/> class.
        /// </summary>
        /// <param name="version">New (available) version/build.</param>
        /// <param name="datasetType">Type of dataset, i.e. North American or EU.</param>
        /// <param name="description">Description of (available) version.</param>
        /// <param name="zipFileName">File name of (available) version <c>ZIP</c> archive.</param>
        /// <param name="readmeFileName">File name of (available) version readme <c>PDF</c>.</param>
        public UpdateInformation(SuiteVersion version, DatasetType datasetType, string description, string zipFileName, string readmeFileName)
        {
            // Empty strings also raise ArgumentNullException. Every field must be present,
            // otherwise the whole entry is rejected rather than partly filled.
            if (null == version)
                throw new ArgumentNullException("version");
            if (String.IsNullOrEmpty(description))
                throw new ArgumentNullException("description");
            if (String.IsNullOrEmpty(zipFileName))
                throw new ArgumentNullException("zipFileName");
            if (String.IsNullOrEmpty(readmeFileName))
                throw new ArgumentNullException("readmeFileName");

            // The fields are readonly and exposed only through getters, so an instance cannot
            // change after construction. DatasetType is stored without a range check.
            _version = version;
            _datasetType = datasetType;
            _description = description;
            _zipfileName = zipFileName;
            _readmeFileName = readmeFileName;
        }

        #region Properties.

        /// <summary>
        /// Gets the description of the available version.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }
        private readonly string _description;

        /// <summary>
        /// Gets the new (available) version/build.
        /// </summary>
        public SuiteVersion Version
        {
            get { return _version; }
        }
        private readonly SuiteVersion _version;

        /// <summary>
        /// Gets the dataset type (for current installation).
        /// </summary>
        public DatasetType DatasetType
        {
            get { return _datasetType; }
        }
        private readonly DatasetType _datasetType;

        /// <summary>
        /// Gets the file name of the ZIP archive.
        /// </summary>
        public string ZipFileName
        {
            get { return _zipfileName; }
        }
        private readonly string _zipfileName;

        /// <summary>
        /// Gets the file name of the readme <c>PDF</c>  file.
        /// </summary>
        public string ReadmeFileName
        {
            get { return _readmeFileName; }
        }
        private readonly string _readmeFileName;

        #endregion
    }
}
