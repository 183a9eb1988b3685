using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// ViewportViewModel encapsulates the WPF aspects of editing and creating Viewport definitions.
    /// </summary>
    public class ViewportViewModel : BaseViewModel<ReportingSettings>
    {
        /// <summary>
        /// The base class requires an entity, but this view model edits a viewport, not the
        /// settings; one shared empty instance is used only to satisfy the base and to tag broken
        /// rules.
        /// </summary>
        private static readonly ReportingSettings _dummyEntity = new ReportingSettings();

        private ViewportDefinition _originalViewport;       // The same viewport that the Settings EntityProvider knows about
        private ViewportDefinition _editedViewport;

        private Dictionary<string, Guid> _existingViewportIdByName;
        private IList<DiagramStyle> _diagramStyles;
        private PropertySetAdapter _overrideProperties;
        private string _width;
        private string _height;

        public ViewportDefinition EditedViewport
        {
            get
            {
                // Width and height are edited as text in the UI culture and stored in invariant
                // form, so reading this property converts them back; for example "1,5" in a
                // comma-decimal culture would come back as "1.5".
                _editedViewport.Width = SizeHelper.ConvertCultures(CultureInfo.CurrentUICulture, CultureInfo.InvariantCulture, _width);
                _editedViewport.Height = SizeHelper.ConvertCultures(CultureInfo.CurrentUICulture, CultureInfo.InvariantCulture, _height);
                // Pending override edits are pushed into the viewport only here, so callers must
                // read this property to get a complete result.
                _overrideProperties.SaveChanges();
                return _editedViewport;
            }
        }

        public string WindowTitle
        {
            get
            {
                return ReportingResourceHelper.GetResourceString(_originalViewport == null ? "ViewportViewModel_NewViewportTitle" : "ViewportViewModel_EditViewportTitle");
            }
        }

        /// <summary>
        /// True if the view was launched to create a new viewport; false if launched to edit an existing viewport.
        /// </summary>
        public bool IsNewViewport
        {
            get
            {
                return _originalViewport == null;
            }
        }

        public IList<DiagramStyle> DiagramStyles
        {
            get
            {
                return _diagramStyles;
            }
        }

        public string DisplayName
        {
            get
            {
                return _editedViewport.DisplayName;
            }

            set
            {
                if (_editedViewport.DisplayName != value)
                {
                    _editedViewport.DisplayName = value;
                    OnNonEntityPropertyChanged("DisplayName");
                }
            }
        }

        public string Description
        {
            get
            {
                return _editedViewport.Description;
            }

            set
            {
                if (_editedViewport.Description != value)
                {
                    _editedViewport.Description = value;
                    OnNonEntityPropertyChanged("Description");
                }
            }
        }

        public DiagramStyle Style
        {
            get
            {
                return _editedViewport.Style;
            }

            set
            {
                if (!ReferenceEquals(_editedViewport.Style, value))
                {
                    _editedViewport.Style = value;
                    OnNonEntityPropertyChanged("Style");
                }
            }
        }

        public PropertySetAdapter OverrideDimensionProperties
        {
            get
            {
                return _overrideProperties;
            }
        }

        public string Width
        {
            get
            {
                return _width;
            }

            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnNonEntityPropertyChanged("Width");
                }
            }
        }

        public string Height
        {
            get
            {
                return _height;
            }

            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnNonEntityPropertyChanged("Height");
                }
            }
        }

        public ICommand OkCommand { get; private set; }

        public ICommand SaveAsCopyCommand { get; private set; }

        /// <summary>
        /// Creates a new ViewportViewModel.
        /// </summary>
        /// <param name="viewportToEdit">The viewport to edit. If non-null and & Id matches an existing viewport, that viewport
        /// is considered the original and may be replaced by using the command to save the edited changes.</param>
        /// <param name="existingViewports">Viewports owned by this settings collection. Used to validate view display name</param>
        public ViewportViewModel(ViewportDefinition viewportToEdit, ICollection<ViewportDefinition> existingViewports)
            : base(_dummyEntity, EditMode.None)
        {
            _editedViewport = viewportToEdit;
            _existingViewportIdByName = new Dictionary<string, Guid>();

            foreach (ViewportDefinition vp in existingViewports)
            {
                // Matching is by Id only; when nothing matches, the caller's object is edited in
                // place and the view counts as a new viewport.
                if (vp.Id == viewportToEdit.Id)
                {
                    // Found the original; swap it with our edited viewport
                    _originalViewport = vp;
                    // The clone keeps edits off the original that the settings provider holds
                    // until the dialog is accepted.
                    _editedViewport = (ViewportDefinition)viewportToEdit.Clone();
                }

                // Remember ID to validation unique view for NEW and SAVE AS
                _existingViewportIdByName[vp.DisplayName.ToUpperInvariant()] = vp.Id;
            }

            // Stored sizes are invariant; they are shown in the UI culture and converted back in
            // EditedViewport.
            _width = SizeHelper.ConvertCultures(CultureInfo.InvariantCulture, CultureInfo.CurrentUICulture, _editedViewport.Width);
            _height = SizeHelper.ConvertCultures(CultureInfo.InvariantCulture, CultureInfo.CurrentUICulture, _editedViewport.Height);

            var activeStyles = new SortedDictionary<string, DiagramStyle>();
            foreach (DiagramStyle style in _editedViewport.Owner.GetAllEntities(typeof(DiagramStyle)))
            {
                // Sorting on the upper-cased name gives a case-insensitive alphabetical list;
                // styles whose names differ only in case collapse to the last one found.
                activeStyles[style.DisplayName.ToUpperInvariant()] = style;
            }

            _diagramStyles = activeStyles.Values.ToArray();

            var overrideProps = _editedViewport.OverrideDimensionPointProperties;
            // The adapter edits the viewport's override properties and applies them only on
            // SaveChanges.
            _overrideProperties = new PropertySetAdapter(_editedViewport.OverrideDimensionPointProperties, _editedViewport.Owner);

            OkCommand = new DelegateCommand(OnOk);
            SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
        }

        private void OnOk(object parameter)
        {
            // IsValid(false) lets the viewport keep its own name, and only a clash with another
            // viewport's Id fails.
            if (IsValid(false))
            {
                Close(true);
            }
        }

        private bool CanExecuteSaveAs(object parameter)
        {
            // Can't SaveAs if we're not editing a saved viewport
            return _originalViewport != null;
        }

        private void OnSaveAs(object parameter)
        {
            // Save As needs a name unused by every existing viewport, including the original.
            if (IsValid(true))
            {
                _editedViewport.SaveAs();
                this.Close(true);
            }
        }

        /// <summary>
        /// Errors is cleared first, so the result reflects only this pass; it returns true only
        /// when no rule failed.
        /// </summary>
        private bool IsValid(bool isSaveAs)
        {
            Errors.Clear();

            // Validate name is populated
            if (string.IsNullOrWhiteSpace(_editedViewport.DisplayName))
            {
                Errors.Add(new Foundation.Validation.BrokenRule(this.Entity, "DisplayName", "FrameImage_Viewport_NoName"));
            }
            else if (isSaveAs)
            {
                // Don't allow new name to match a name that's already been used
                if (_existingViewportIdByName.ContainsKey(_editedViewport.DisplayName.ToUpperInvariant()))
                {
                    Errors.Add(new Foundation.Validation.BrokenRule(this.Entity, "DisplayName", "FrameImage_Viewport_NameExists"));
                }
            }
            else
            {
                // Changing the name of an existing viewport is ok, but don't allow it to match any OTHER view's name
                Guid viewId;
                // An existing viewport may keep its current name, since that entry maps to its own
                // Id.
                if (_existingViewportIdByName.TryGetValue(_editedViewport.DisplayName.ToUpperInvariant(), out viewId) &&
                    viewId != _editedViewport.Id)
                {
                    Errors.Add(new Foundation.Validation.BrokenRule(this.Entity, "DisplayName", "FrameImage_Viewport_NameExists"));
                }
            }

            // Validate Diagram Style selected
            if (_editedViewport.Style == null)
            {
                Errors.Add(new Foundation.Validation.BrokenRule(this.Entity, "Style", "FrameImage_Viewport_NoDiagramStyle"));
            }

            // Validate Width & Height are valid sizes based on CurrentUI Locale
            if (!SizeHelper.IsValidSize(CultureInfo.CurrentUICulture, _width))
            {
                Errors.Add(new Foundation.Validation.BrokenRule(this.Entity, "Width", "FrameImage_Viewport_InvalidSize"));
            }

            if (!SizeHelper.IsValidSize(CultureInfo.CurrentUICulture, _height))
            {
                Errors.Add(new Foundation.Validation.BrokenRule(this.Entity, "Height", "FrameImage_Viewport_InvalidSize"));
            }

            // The ownership check runs only when editing in place; a Save As copy is not tied to
            // the original's ownership.
            if (!isSaveAs)
            {
                // If we are editing a Viewport and its IsLormeNixDefined flag changed, we need to post error.
                FrameImageSettingsHelper.ValidateLormeNixOwnership(this.Entity, _editedViewport, Errors);
            }

            return Errors.Count < 1;
        }

        public override void Validate()
        {
            IsValid(false);
        }

        public override bool CanClose(bool closeResult)
        {
            // Cancelling always closes; only accepting defers to the base check.
            if (!closeResult)
            {
                return true;
            }

            return base.CanClose(closeResult);
        }
    }
}
