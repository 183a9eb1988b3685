/*
 * Backs a dialog for adding or editing a custom page size and validating it. The constructor turns
 * the entity's stored width and height, held in points, into inch or millimetre text, and puts
 * that text into two DesignRSize objects. The Width and Height setters keep each text and its
 * DesignRSize in step. OkCommand runs Validate, and only when no rules are broken does it write
 * the DesignRSize layout values back to the entity and save it.
 */
using LormeNix.Foundation.UI.ResourceLibrary;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using System.Globalization;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class EditCustomPageSizeViewModel : BaseViewModel<ReportingRequiredPageSize>
    {
        #region Fields

        /// <summary>
        /// Text of the width as the user sees it; it stays null when the entity has no positive
        /// width, so the width-required rule fires until a value is typed.
        /// </summary>
        private string _width;
        private string _height;
        private bool _isStandardSize;
        /// <summary>
        /// These DesignRSize objects hold the typed sizes; OnOkCommand reads their LayoutValue to
        /// write the entity's Height and Width.
        /// </summary>
        private DesignRSize _heightDimension;
        private DesignRSize _widthDimension;

        #endregion

        #region Properties

        public string WindowTitle
        {
            get
            {
                if (Mode == EditMode.AddNew)
                {
                    return ReportingResourceHelper.GetResourceString(
                                                   ReportingResourceKey.ConfigurePageSize_Title_AddNew.ToString());
                }
                else
                {
                    return ReportingResourceHelper.GetResourceString(
                                                   ReportingResourceKey.ConfigurePageSize_Title_Edit.ToString());
                }
            }
        }

        /// <summary>
        /// The getter reads DisplayName while the setter compares and writes DisplayNameKey, so a
        /// change notification is raised only when the key differs.
        /// </summary>
        public string Name
        {
            get { return _entity.DisplayName; }
            set
            {
                if (_entity.DisplayNameKey != value)
                {
                    _entity.DisplayNameKey = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _entity.Description; }
            set
            {
                if (_entity.DescriptionKey != value)
                {
                    _entity.DescriptionKey = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public string Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    // The try/finally raises the Width notification even if setting
                    // DisplayOriginal throws; _width has already been assigned by then.
                    try
                    {
                        _width = value;
                        _widthDimension.DisplayOriginal = value;
                    }
                    finally
                    {
                        OnPropertyChanged("Width");
                    }
                }
            }
        }

        public string Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    // Same pattern as Width: the text is stored first, then passed to the height
                    // dimension, and the notification is always raised.
                    try
                    {
                        _height = value;
                        _heightDimension.DisplayOriginal = value;
                    }
                    finally
                    {
                        OnPropertyChanged("Height");
                    }
                }
            }
        }

        public bool IsStandardSize
        {
            get { return _isStandardSize; }
            set
            {
                if (_isStandardSize != value)
                {
                    _isStandardSize = value;
                    OnPropertyChanged("IsStandardSize");
                }
            }
        }

        #endregion

        #region Commands

        public DelegateCommand OkCommand { get; private set; }

        #endregion

        #region Constructor

        public EditCustomPageSizeViewModel(ReportingRequiredPageSize pageSize, EditMode editMode, bool isMetricUnit)
                                            : base(pageSize, editMode)
        {
            // Sizes show in inches unless the caller asks for metric, in which case millimetres
            // are used.
            RSizeUnit unit = RSizeUnit.Inches;
            if (isMetricUnit)
            {
                unit = RSizeUnit.Millimetres;
            }

            // A null width counts as 0, so a width that is missing, zero or negative leaves _width
            // null instead of showing "0".
            float size = _entity.Width ?? 0;
            if (size > 0)
            {
                _width = RSize.Format((double)size, RSizeUnit.Points, unit, CultureInfo.CurrentCulture);
            }

            size = _entity.Height ?? 0;
            if (size > 0)
            {
                _height = RSize.Format((double)size, RSizeUnit.Points, unit, CultureInfo.CurrentCulture);
            }

            // The dimensions are built after the text fields are set, so each starts from the
            // formatted text, or from null when there was no positive size.
            _widthDimension = new DesignRSize(null, _width, ReportEngine.Core.RelativeTo.Width);
            _heightDimension = new DesignRSize(null, _height, ReportEngine.Core.RelativeTo.Height);

            OkCommand = new DelegateCommand(OnOkCommand);
            // This goes through the property, so it raises IsStandardSize; it is true whenever the
            // page size has a MediaSize value.
            IsStandardSize = pageSize.MediaSize.HasValue;
        }

        #endregion

        #region Methods

        /// <summary>
        /// When validation finds errors, the method returns without saving or closing and leaves
        /// the errors in Errors. A failed Save shows those same errors and keeps the dialog open.
        /// </summary>
        private void OnOkCommand(object parameter)
        {
            Validate();
            if (Errors == null || Errors.Count == 0)
            {
                // The entity is changed only after validation passes, so an invalid size never
                // reaches it.
                _entity.Height = (float)_heightDimension.LayoutValue;
                _entity.Width = (float)_widthDimension.LayoutValue;
                if (Save())
                {
                    Close(true);
                }
                else
                {
                    ShowErrorMessages(Errors);
                }
            }

        }
        public override void Validate()
        {
            // Errors is cleared first so rules from an earlier run do not pile up before
            // base.Validate adds its own.
            this.Errors.Clear();
            base.Validate();

            if (string.IsNullOrWhiteSpace(_entity.DisplayNameKey))
            {
                this.Errors.Add(new BrokenRule(this._entity, "DisplayNameKey", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_NameRequired)));
            }
            else
            {
                // The two uniqueness checks form an else-if chain, so a duplicate name adds at
                // most one NameNotUnique error, and the second check runs only when the first
                // passes.
                if (!ReportingRequiredPageSizeManagerBC.IsDisplayNameKeyUnique(this._entity))
                {
                    this.Errors.Add(new BrokenRule(this._entity, "DisplayNameKey", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_NameNotUnique), new string[] { _entity.DisplayNameKey, string.Empty }));
                }
                else if (!ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().IsDisplayNameUnique(this._entity))
                {
                    this.Errors.Add(new BrokenRule(this._entity, "DisplayNameKey", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_NameNotUnique), new string[] { _entity.DisplayNameKey, string.Empty }));
                }

                // The length check is separate from the uniqueness checks, so a 26-character
                // duplicate name gets both a not-unique error and a too-many-characters error.
                if (_entity.DisplayNameKey.Length > 25)
                {
                    this.Errors.Add(new BrokenRule(this._entity, "DisplayNameKey", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_ToManyCharacters), new string[] { 25.ToString(), string.Empty }));
                }
            }
            // An empty or null description is allowed; only text longer than 250 characters breaks
            // a rule.
            if (!string.IsNullOrEmpty(_entity.DescriptionKey))
            {
                if (_entity.DescriptionKey.Length > 250)
                {
                    this.Errors.Add(new BrokenRule(this._entity, "DescriptionKey", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_ToManyCharacters), new string[] { 250.ToString(), string.Empty }));
                }
            }

            // A blank width adds the required error. A non-blank width whose text differs from the
            // dimension's Original adds DesignRSize_InvalidSize instead.
            if (string.IsNullOrWhiteSpace(_width))
            {
                this.Errors.Add(new BrokenRule(this._entity, "Width", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_WidthRequired)));
            }
            else if (_width != _widthDimension.Original)
            {
                this.Errors.Add(new BrokenRule(this._entity, "Width", nameof(ReportingResourceKey.DesignRSize_InvalidSize)));
            }

            if (string.IsNullOrWhiteSpace(_height))
            {
                this.Errors.Add(new BrokenRule(this._entity, "Height", nameof(ReportingResourceKey.ReportingRequiredPageSize_Error_HeightRequired)));
            }
            else if (_height != _heightDimension.Original)
            {
                this.Errors.Add(new BrokenRule(this._entity, "Height", nameof(ReportingResourceKey.DesignRSize_InvalidSize)));
            }
        }

        /// <summary>
        /// The dialog may close with either result; no unsaved-changes check is made.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        #endregion
    }
}
