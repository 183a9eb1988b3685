using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using LormeNix.TransferCenter.Integration.Properties;

namespace LormeNix.TransferCenter.Integration.PluginBase
{
    /// <summary>
    /// Simple value type that provides information about a Resource.
    /// </summary>
    internal sealed class ResourceInfo
    {
        #region Data Members

        private bool _isSelected;
        private string _fileName = String.Empty;
        private string _name = String.Empty;
        private string _extension = String.Empty;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceInfo"/> class.
        /// </summary>
        public ResourceInfo()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceInfo"/> class.
        /// </summary>
        /// <param name="fileName">The full file path.</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="fileName"/> is null or empty string.</exception>
        public ResourceInfo(string fileName)
        {
            // An empty path is rejected the same as null, so a resource built from a path always
            // has a non-empty FileName.
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            _fileName = fileName;
            // Name and Extension are derived once here and are not refreshed if FileName is later
            // reassigned. For "C:\lib\roof.trd" Name is "roof" and Extension is ".trd".
            _name = Path.GetFileNameWithoutExtension(fileName);
            _extension = Path.GetExtension(fileName);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The filename.</value>
        [Browsable(false)]
        public string FileName
        {
            get { return _fileName; }
            // Null is stored as an empty string, so FileName is never null.
            set { _fileName = value ?? String.Empty; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is selected for an operation.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        [Display(Name = "",
            Description = "",
            Order = 1)]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Gets the resource name.
        /// </summary>
        /// <value>The name.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "ResourceInfo_Name",
            Description = "ResourceInfo_Name_Description",
            Order = 2)]
        [ReadOnly(true)]
        public string Name
        {
            get { return _name; }
            // The setter stays public despite ReadOnly(true), which only affects property grids.
            // Null becomes an empty string.
            set { _name = value ?? String.Empty; }
        }

        /// <summary>
        /// Gets the resource file extension (i.e. '.trd').
        /// </summary>
        /// <value>The extension.</value>
        [Display(ResourceType = typeof(Resources),
            Name = "ResourceInfo_Extension",
            Description = "ResourceInfo_Extension_Description",
            Order = 3)]
        [ReadOnly(true)]
        public string Extension
        {
            get { return _extension; }
            // Null becomes an empty string, so Extension is never null.
            set { _extension = value ?? String.Empty; }
        }

        #endregion
    }
}
