/*
 * Holds one selectable file for the package-details selection dialog. The path and display name
 * are fixed at construction, and only the selection flag changes, raising change notifications
 * through the ObservableObject base.
 */
using LormeNix.Foundation.Utilities;
using System.IO;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class PackageDetailsFileSelection : ObservableObject
    {
        #region CONSTRUCTORS
        public PackageDetailsFileSelection(string filePath)
        {
            _filePath = filePath;
            // GetFileNameWithoutExtension drops both folder and extension, so C:\Docs\Spec.pdf is
            // shown as Spec.
            _displayName = Path.GetFileNameWithoutExtension(filePath);
        }
        public PackageDetailsFileSelection(string filePath, bool isSelected): this(filePath)
        {
            _isSelected = isSelected;
        }
        #endregion

        #region MEMBERS
        private readonly string _displayName;
        private readonly string _filePath;
        private bool _isSelected;
        #endregion

        #region ACCESSOR METHODS
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }
        public string FilePath
        {
            get
            {
                return _filePath;
            }
        }
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Goes through the base Set helper so bound views see changes to the selection.
                Set(ref _isSelected, value);
            }
        }
        #endregion
    }
}
