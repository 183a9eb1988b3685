/*
 * Backs an overview of one business and its logo. Initialize must run before the other members,
 * because they read the business it sets. It falls back to ApplicationModel.OperatingCompany when
 * no business is given, takes the single- or multiple-facility mode from the admin controller and
 * loads the stored logo through BusinessManagerBC. EditImageCommand lets the user pick an image
 * file, stores its bytes as the business logo and raises DataChanged. Both logo paths choose
 * StretchTypeForLogo from the image size and notify VisibilityLogo unless the logo is DBNull.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Drawing = System.Drawing;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using IAdminController = LormeNix.Admin.UI.IAdminController;
using LormeNix.Common.SecurityLogic;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Events;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Common.UI.Utility;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Diagnostics;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Admin.UI.Shared
{
    public sealed class OverviewUCViewModel : EmptyViewModel
    {
        #region Fields

        private Business _business;
        private readonly ICommonDialogService _commonDialogService;

        private bool _isMultipleFacilityMode;
        private bool _isSingleFacilityMode;

        private IViewModel _viewModel;
        private Stretch _stretchTypeForLogo;
        private readonly DelegateCommand<object> _editImageCommand;

        private readonly IAdminController _controller;

        #endregion Fields

        #region Constructors

        public OverviewUCViewModel(ICommonDialogService commonDialogService, IAdminController controller)
        {
            _commonDialogService = commonDialogService;
            _editImageCommand = new DelegateCommand<object>(DoSelectImage);
            _controller = controller;
        }

        #endregion Constructors

        #region Properties

        public Business Business
        {
            get => _business;
            set
            {
                if (!Equals(_business, value))
                {
                    _business = value;
                    OnPropertyChanged(() => Business);
                }
            }
        }

        public bool IsMultipleFacilityMode => _isMultipleFacilityMode;

        public bool IsSingleFacilityMode => _isSingleFacilityMode;

        /// <summary>
        /// The value is Visible only when OriginalLogo is null; a DBNull logo counts as present and
        /// hides the element.
        /// </summary>
        public Visibility VisibilityLogo => _business.OriginalLogo == null ? Visibility.Visible : Visibility.Hidden;

        public Stretch StretchTypeForLogo { get => _stretchTypeForLogo; set { _stretchTypeForLogo = value; OnPropertyChanged(() => StretchTypeForLogo); } }

        public DelegateCommand<object> EditImageCommand => _editImageCommand;

        #endregion Properties

        #region Methods

        public void Initialize(Business business, IViewModel viewModel)
        {
            Business = business;
            if (Business == null)
                Business = ApplicationModel.OperatingCompany;

            _viewModel = viewModel;

            // The two mode flags are always opposite. They have no setters, so change notification
            // is raised by hand after each assignment.
            _isMultipleFacilityMode = false == _controller.IsSingleFacility;
            OnPropertyChanged(() => IsMultipleFacilityMode);

            _isSingleFacilityMode = _controller.IsSingleFacility;
            OnPropertyChanged(() => IsSingleFacilityMode);

            // GetLogo returns an object that may be DBNull. The as-cast then leaves
            // BinaryOriginalLogo null, while OriginalLogo keeps the raw value.
            var logoBytes = ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().GetLogo(_business);
            _business.BinaryOriginalLogo = logoBytes as byte[];
            _business.OriginalLogo = logoBytes;
            SetStretchTypeForLogo(_business.OriginalLogo);

            // When the stored logo is DBNull, no VisibilityLogo notification is raised.
            if (!(_business.OriginalLogo is DBNull))
                OnPropertyChanged("VisibilityLogo");
        }

        private void NotifyHasChanges()
        {
            DataChanged.RaiseEvent(this, new EventArgs());
        }

        private void DoSelectImage(object parameter)
        {
            string FilePath;
            // The filter lists description|pattern pairs: the first entry allows JPEG, GIF and
            // BMP, and the second allows any file.
            var fileExtensions = "Image Files(*.jpeg;*.jpg;*.gif;*.bmp)|*.jpeg;*.jpg;*.gif;*.bmp|" + "All Files(*.*)|*.*";

            // A null dialog result becomes false, so a dismissed dialog leaves the logo untouched.
            if (_commonDialogService.ShowOpenFileDialog(fileExtensions, out FilePath).GetValueOrDefault())
            {
                // The whole chosen file is read into memory and used as the logo bytes as they
                // are.
                var logoBytes = FileSystemLogger.File.ReadAllBytes(FilePath, "DoSelectImage");
                _business.BinaryOriginalLogo = logoBytes;
                _business.OriginalLogo = logoBytes;
                SetStretchTypeForLogo(_business.OriginalLogo);

                if (!(_business.OriginalLogo is DBNull))
                    OnPropertyChanged("VisibilityLogo");

                // DataChanged is raised only after a file has been chosen and read.
                NotifyHasChanges();
            }
        }

        private void SetStretchTypeForLogo(object logo)
        {
            if (logo != null && !(logo is DBNull))
            {
                try
                {
                    // The logo must be a byte array here. An image up to 100 by 100 pixels is
                    // shown at its own size: for example, 80×60 gives None, while 120×50 gives
                    // Uniform. Any failure to decode the image also falls back to Uniform through
                    // the catch block.
                    using (Drawing.Image logoImage = Drawing.Image.FromStream(new MemoryStream((byte[])logo)))
                    {
                        if (logoImage != null && logoImage.Width <= 100 && logoImage.Height <= 100)
                            StretchTypeForLogo = Stretch.None;
                        else
                            StretchTypeForLogo = Stretch.Uniform;
                    }
                }
                catch
                {
                    StretchTypeForLogo = Stretch.Uniform;
                }
            }
            else
            {
                StretchTypeForLogo = Stretch.Uniform;
            }
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// Raised only through NotifyHasChanges, when the user replaces the logo.
        /// </summary>
        public event EventHandler DataChanged;

        #endregion Events
    }
}
