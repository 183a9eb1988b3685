/*
 * Builds a list of package descriptors from the supplied UI requirement entries, sorts it by name,
 * and lets the user pick one package before confirming. Each descriptor wraps one entry and turns
 * its image bytes into a bitmap when it is created. A wait cursor is shown while the list is
 * built, and the earlier cursor is put back afterwards. OK can run only while a package is
 * selected. SelectedUiRequirements then exposes the chosen entry, or null when nothing is
 * selected.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class SelectReportPackageViewModel : BaseViewModel
    {
        private List<PackageDescriptor> _packageList;
        private PackageDescriptor _selectedPackage = null;
        private bool _isForAzure;

        public SelectReportPackageViewModel(List<PackagedReportUiRequirements> requirementPackageList,
        bool isForAzure)
        {
            // The current override cursor, which may be null, is saved so that exactly that value
            // is put back at the end rather than a fixed cursor.
            Cursor originalCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;

            _isForAzure = isForAzure;
            _packageList = new List<PackageDescriptor>();

            // The requirement list must not be null, and each entry gets one descriptor in the
            // order given before sorting.
            foreach (PackagedReportUiRequirements uiRequirements in requirementPackageList)
            {
            	_packageList.Add(new PackageDescriptor(uiRequirements));
            }

            // The shared comparer orders by Name, so the list bound to the view is alphabetical
            // regardless of input order.
            _packageList.Sort(ComparePackageDescriptorByName.Instance);

            Mouse.OverrideCursor = originalCursor;

            #region Initialize the Commands
            // CanProcessOk keeps OK disabled until SelectedPackage holds a descriptor, so closing
            // with true always has a selection.
            OkCommand = new DelegateCommand(ProcessOk, CanProcessOk);
            #endregion // Initialize the Commands
        }

        public bool IsForAzure
        {
            get { return _isForAzure; }
        }

        public string Title
        {
            get { return ReportingResourceHelper.GetResourceString(_isForAzure ? "SelectReportPackageViewModel_AzureTitle" : "SelectReportPackageViewModel_FileTitle"); }
        }

        public List<PackageDescriptor> UiRequirementsList
        {
            get { return _packageList; }
        }
        /// <summary>
        /// Tracks the selected Package from the list
        /// </summary>
        public PackageDescriptor SelectedPackage
        {
            get { return _selectedPackage; }
            set { UpdateNonEntityProperty("SelectedPackage", ref _selectedPackage, value); }
        }

        public PackagedReportUiRequirements SelectedUiRequirements
        {
            // The null-conditional returns null when no package is selected instead of throwing.
            get { return _selectedPackage?.UiRequirements; }
        }
        #region Commands

        /// <summary>
        /// Delegate command for OK button
        /// </summary>
        public ICommand OkCommand { get; private set; }
        #endregion // Commands

        private bool CanProcessOk(object parameter)
        {
            return _selectedPackage != null;
        }

        private void ProcessOk(object parameter)
        {
            Close(true);
        }

        public class PackageDescriptor
        {
            private PackagedReportUiRequirements _uiRequirements;
            private BitmapImage _reportImage;

            public PackageDescriptor(PackagedReportUiRequirements uiRequirements)
            {
                _uiRequirements = uiRequirements;

                // The bitmap is built only when there are image bytes; a null or empty array
                // leaves ReportImage null.
                if (uiRequirements.ImageBytes != null && uiRequirements.ImageBytes.Length > 0)
                {
                   _reportImage = SharedImage.CreateBitmapImageFromBytes(uiRequirements.ImageBytes);
                }
            }

            public BitmapImage ReportImage
            {
                get { return _reportImage; }
            }

            public string Name
            {
                get { return _uiRequirements?.Name; }
            }

            public string Description
            {
                get { return _uiRequirements?.Description; }
            }

            public PackagedReportUiRequirements UiRequirements
            {
                get { return _uiRequirements; }
            }
        }

        #region Implements the IComparer(PackageDescriptor) interface

        /// <summary>
        /// Compares two PackageDescriptors by the Name property
        /// </summary>
        private class ComparePackageDescriptorByName : IComparer<PackageDescriptor>
        {
            private static ComparePackageDescriptorByName _instance;
            private ComparePackageDescriptorByName()
            {
                // Intentionally empty
            }

            public static ComparePackageDescriptorByName Instance
            {
                get
                {
                    // The comparer is created on first access and the same instance is reused for
                    // every later sort.
                    if (_instance == null)
                    {
                        _instance = new ComparePackageDescriptorByName();
                    }
                    return _instance;
                }
            }

            public int Compare(PackageDescriptor lhs, PackageDescriptor rhs)
            {
                // string.Compare treats null as lower than any string, so a null descriptor or
                // name sorts first; for example, null against "Sales" gives a negative result.
                return string.Compare(lhs?.Name, rhs?.Name);
            }
        }
        #endregion
    }
}
