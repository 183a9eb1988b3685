/*
 * Backs a dialog that creates or edits a member diagram style and shows a live preview of it. Each
 * constructor first runs the private one, which sets up the preview helper, the unit sets, the
 * default feature and the commands. It then calls InitialiseStyle, which builds one ShapeStyleItem
 * per member shape and attaches change handlers. Most edits, selections and preview-size changes
 * lead to UpdatePreviewDrawing. That method reads EditedStyle, which writes pending property edits
 * back into the working style, and passes the result to MemberPreviewHelper. Commit and Save As
 * both check name rules and ownership rules before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.ViewModel.FrameImage;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;

namespace LormeNix.Reporting.ViewModel.MemberImage
{
    /// <summary>
    /// The base entity is a shared dummy ReportingSettings, so broken rules reference that dummy
    /// while the real edited object is _diagramStyle.
    /// </summary>
    public class MemberDiagramStyleViewModel : BaseViewModel<ReportingSettings>
    {
        #region Private Data Members
        /// <summary>
        /// Created once in the static constructor and passed to the base class by every instance.
        /// </summary>
        private static readonly ReportingSettings _dummyEntity;
        /// <summary>
        /// Built once in the static constructor, sorted by value, and stored as an array that all
        /// instances share.
        /// </summary>
        private static readonly IList<NamedSelectFromValue> _memberFeatures;

        /// <summary>
        /// Working style assigned by InitialiseStyle; in edit mode it is the result of Clone on the
        /// style passed in.
        /// </summary>
        private MemberDiagramStyle _diagramStyle;
        private PropertySetAdapter _styleProperties;
        /// <summary>
        /// Holds one item per listed shape, including the DefaultStyle item; _overrideStyles holds
        /// the same instances minus DefaultStyle.
        /// </summary>
        private List<ShapeStyleItem> _shapeStyles;
        private List<ShapeStyleItem> _overrideStyles;
        private ShapeStyleItem _selectedShapeStyle;
        /// <summary>
        /// Shape drawn in the preview; it can differ from the selected style because selecting
        /// DefaultStyle leaves it unchanged.
        /// </summary>
        private ShapeStyleItem _selectedPreviewShape;
        private Drawing _previewDrawing;
        private Size _previewSize;

        private IList<ReportingUnitSet> _unitSets;
        private ReportingUnitSet _selectedOutputUnits;

        /// <summary>
        /// Renders the preview and keeps the output units and output size that NeedsUpdate depends
        /// on.
        /// </summary>
        private MemberPreviewHelper _previewHelper;

        private NamedSelectFromValue _selectedMemberFeature;
        #endregion Private Data Members

        #region Properties
        public string Title
        {
            get
            {
                // The resource key depends on the edit mode: AddNew gives the new-style title and
                // any other mode gives the edit title.
                return ReportingResourceHelper.GetResourceString(
                    (Mode == EditMode.AddNew) ?
                    "MemberDiagramStyleViewMode_Title_New" :
                    "MemberDiagramStyleViewMode_Title_Edit");
            }
        }

        public string Name
        {
            get { return _diagramStyle.DisplayName; }
            set
            {
                // Writes straight into the working style and raises a notification only when the
                // text actually differs.
                if (_diagramStyle.DisplayName != value)
                {
                    _diagramStyle.DisplayName = value;
                    OnNonEntityPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _diagramStyle.Description; }
            set
            {
                if (_diagramStyle.Description != value)
                {
                    _diagramStyle.Description = value;
                    OnNonEntityPropertyChanged("Description");
                }
            }
        }

        public IList<ReportingUnitSet> OutputUnitSets
        {
            get { return _unitSets; }
        }

        public ReportingUnitSet SelectedOutputUnits
        {
            get { return _selectedOutputUnits; }
            set
            {
                // The value must not be null, because its Id is read to load the full units set.
                if (!ReferenceEquals(_selectedOutputUnits, value))
                {
                    _selectedOutputUnits = value;
                    // The full UnitsSet is loaded by Id for the helper; the redraw that follows is
                    // not forced, so it runs only if the helper reports NeedsUpdate.
                    _previewHelper.OutputUnitsSet = UnitsManager.LoadUnitsSet(_selectedOutputUnits.Id);
                    OnNonEntityPropertyChanged("SelectedOutputUnits");
                    UpdatePreviewDrawing(false);
                }
            }
        }

        public ShapeStyleItem SelectedShapeStyle
        {
            get { return _selectedShapeStyle; }
            set
            {
                if (!ReferenceEquals(_selectedShapeStyle, value))
                {
                    if (_selectedShapeStyle != null)
                    {
                        // Save any changes made to the currently selected style so that
                        // we don't show the Edited Values indicator when we are unecessarily 
                        // checking if the style has been edited
                        _selectedShapeStyle.ShapeStyleProperties.SaveChanges();
                    }
                    _selectedShapeStyle = value;
                    OnNonEntityPropertyChanged("SelectedShapeStyle");
                    // Selecting an override also moves the preview to it, and that setter redraws;
                    // selecting DefaultStyle keeps the previous preview shape.
                    if (_selectedShapeStyle != null && _selectedShapeStyle.Shape != MemberShape.DefaultStyle)
                    {
                        SelectedPreviewShape = _selectedShapeStyle;
                    }
                }
            }
        }

        public ICollection<ShapeStyleItem> OverrideShapeStyles
        {
            get { return _overrideStyles; }
        }

        public ShapeStyleItem SelectedPreviewShape
        {
            get { return _selectedPreviewShape; }
            set
            {
                if (!ReferenceEquals(_selectedPreviewShape, value))
                {
                    _selectedPreviewShape = value;
                    // Raises the notification before redrawing, so bindings see the new shape even
                    // if rendering is slow.
                    OnNonEntityPropertyChanged("SelectedPreviewShape");

                    // ensure that if it has been edited we save the changes
                    UpdatePreviewDrawing(true);
                }
            }
        }

        /// <summary>
        /// Reading this property has side effects: it saves each item's adapter through IsEdited,
        /// replaces the diagram's shape styles and saves the style adapter. For example, if only
        /// Joint has values, the list holds the default style and Joint, and every other shape
        /// keeps inheriting from the default.
        /// </summary>
        public MemberDiagramStyle EditedStyle
        {
            get
            {
                // Gather the shape styles
                var newShapeStyles = new List<MemberShapeStyle>(_shapeStyles.Count);
                foreach (var shapeStyle in _shapeStyles)
                {
                    // Only keep the default style or styles which are changed.
                    // This ensures that we don't generate unnecessary overrides and instead
                    // get the values from hierarchically enumerating the defaults
                    if(shapeStyle.Shape == MemberShape.DefaultStyle || shapeStyle.IsEdited)
                    {
                        newShapeStyles.Add(shapeStyle.Style);
                    }
                }

                // update the style and write out the edited values
                _diagramStyle.UpdateShapeStyles(newShapeStyles);
                // The style adapter is only null before InitialiseStyle assigns it.
                if (_styleProperties != null)
                {
                    _styleProperties.SaveChanges();
                }

                return _diagramStyle;
            }
        }

        public PropertySetAdapter StyleProperties
        {
            get { return _styleProperties; }
        }

        public ICollection<ShapeStyleItem> ShapeStyles
        {
            get { return _shapeStyles; }
        }

        public Drawing PreviewImage
        {
            get
            {
                return _previewDrawing;
            }
        }

        public IList<NamedSelectFromValue> MemberFeatures
        {
            get { return _memberFeatures; }
        }

        public NamedSelectFromValue SelectedMemberFeature
        {
            get { return _selectedMemberFeature; }
            set
            {
                // UpdateNonEntityProperty returns true only when the value changed, so reselecting
                // the same feature does not redraw.
                if (UpdateNonEntityProperty("SelectedMemberFeature", ref _selectedMemberFeature, value))
                {
                    UpdatePreviewDrawing(true);
                }
            }
        }
        #endregion Properties

        #region ICommands
        /// <summary>
        /// Its parameter must be a Size; any other argument is ignored by OnPreviewSizeChanged.
        /// </summary>
        public ICommand PreviewSizeChangedCommand { get; private set; }
        public ICommand CommitChangesCommand { get; private set; }
        /// <summary>
        /// CanExecuteSaveAs enables this only outside AddNew mode.
        /// </summary>
        public ICommand SaveStyleAsCommand { get; private set; }
        #endregion ICommands

        static MemberDiagramStyleViewModel()
        {
            _dummyEntity = new ReportingSettings();

            // Display values of MemberShapeFeature, ordered with CompareByValue so the list
            // follows the enum's numeric order.
            var memberFeatures = new List<NamedSelectFromValue>(PropertyHelper.GetDisplayEnumValues(typeof(MemberShapeFeature)));
            memberFeatures.Sort(NamedSelectFromValue.CompareByValue);
            _memberFeatures = memberFeatures.ToArray();
        }

        /// <summary>
        /// Shared setup with no style yet. _previewHelper must exist before InitialiseStyle, whose
        /// forced redraw uses it.
        /// </summary>
        private MemberDiagramStyleViewModel(EditMode mode, IMemberPreviewRenderer previewRenderer)
            : base(_dummyEntity, mode)
        {
            _shapeStyles = new List<ShapeStyleItem>();
            _overrideStyles = new List<ShapeStyleItem>();

            _previewSize = new Size(0.0, 0.0);

            // initialise the preview helper which owns the member image generation
            _previewHelper = new MemberPreviewHelper(previewRenderer);

            // Initialise the Unit sets
            _unitSets = InitialiseUnitSets();

            // Find the default output units for initial display
            UnitsSet defaultOutputUnits = UnitsManager.LoadDefaultOutputUnitsSet();
            // If no physical unit set has the default output set's Id, _selectedOutputUnits stays
            // null.
            foreach(ReportingUnitSet unitSet in _unitSets)
            {
                if (defaultOutputUnits.Id == unitSet.Id)
                {
                    _selectedOutputUnits = unitSet;
                    break;
                }
            }

            // Prefers the None feature and stops there. Until None is found, the first item is
            // kept as a fallback, so without None the lowest-valued feature is chosen.
            foreach (NamedSelectFromValue item in _memberFeatures)
            {
                if ((MemberShapeFeature)item.Value == MemberShapeFeature.None)
                {
                    _selectedMemberFeature = item;
                    break;
                }
                else if (_selectedMemberFeature == null)
                {
                    _selectedMemberFeature = item;
                }
            }

            // Create the ICommands
            PreviewSizeChangedCommand = new DelegateCommand(OnPreviewSizeChanged);
            CommitChangesCommand = new DelegateCommand(OnCommitChanges);
            SaveStyleAsCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
        }

        public MemberDiagramStyleViewModel(ISettingsDatabase owner, IMemberPreviewRenderer previewRenderer)
            : this(EditMode.AddNew, previewRenderer)
        {
            // New style owned by the given settings database; Mode is AddNew.
            InitialiseStyle(new MemberDiagramStyle(owner));
        }

        public MemberDiagramStyleViewModel(MemberDiagramStyle styleToEdit, IMemberPreviewRenderer previewRenderer)
            : this(EditMode.Edit, previewRenderer)
        {
            // The style is edited through the result of Clone, and Mode is Edit.
            InitialiseStyle((MemberDiagramStyle)styleToEdit.Clone());
        }

        #region Unit Managment
        /// <summary>
        /// Keeps only physical unit sets and keys them by upper-cased display name, so the result
        /// is sorted by name regardless of case. Sets whose names differ only in case collapse into
        /// the one enumerated last.
        /// </summary>
        private static IList<ReportingUnitSet> InitialiseUnitSets()
        {
            SortedDictionary<string, ReportingUnitSet> unitSets = new SortedDictionary<string, ReportingUnitSet>();

            ReportingUnitSetManagerBC unitManager = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>();
            foreach(ReportingUnitSet unitSet in unitManager.GetReportingUnitSets())
            {
                if(ReportingUnitSetManagerBC.IsPhysicalUnitSetId(unitSet.Id))
                {
                    unitSets[unitSet.DisplayName.ToUpperInvariant()] = unitSet;
                }
            }

            return unitSets.Values.ToArray();
        }
        #endregion Unit Managment


        /// <summary>
        /// The previous adapter's handler is removed before the adapter is replaced, so an old
        /// adapter no longer triggers redraws. The final redraw is forced because the helper has
        /// not drawn this style yet.
        /// </summary>
        private void InitialiseStyle(MemberDiagramStyle diagramStyle)
        {
            _diagramStyle = diagramStyle;
            InitialiseShapeStyles(diagramStyle, _diagramStyle.DefaultShapeStyle);
            if (_styleProperties != null)
            {
                _styleProperties.PropertyValueChanged -= OnStylePropertyValueChanged;
            }
            // Wraps the style-level properties, resolving them against the style owner's database.
            _styleProperties = new PropertySetAdapter(_diagramStyle.StyleProperties, _diagramStyle.Owner);
            _styleProperties.PropertyValueChanged += OnStylePropertyValueChanged;
            UpdatePreviewDrawing(true);
        }

        /// <summary>
        /// Any style-level property change forces a redraw.
        /// </summary>
        private void OnStylePropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            UpdatePreviewDrawing(true);
        }

        /// <summary>
        /// A null selectedStyle means DefaultStyle. If the selected type is DefaultStyle, the
        /// preview falls to Joint. If an override that comes before Joint in the enum is selected,
        /// the preview is set to it and Joint is skipped. If it comes after Joint, Joint is set
        /// first and then replaced by it.
        /// </summary>
        private void InitialiseShapeStyles(MemberDiagramStyle diagramStyle, MemberShapeStyle selectedStyle)
        {
            MemberShape selectedStyleType = (selectedStyle == null) ?
                MemberShape.DefaultStyle :
                selectedStyle.Shape;

            // The fields are reset directly instead of through the setters, so no save or redraw
            // happens during the rebuild; both notifications are raised at the end.
            _selectedShapeStyle = null;
            _selectedPreviewShape = null;

            // Index the values by the shape and create a default one if it doesn't exist
            var shapeStyles = new SortedDictionary<MemberShape, MemberShapeStyle>();
            // DefaultShapeStyle is entered first, so a DefaultStyle entry in ShapeStyles replaces
            // it.
            shapeStyles.Add(MemberShape.DefaultStyle, diagramStyle.DefaultShapeStyle);
            foreach (MemberShapeStyle shape in diagramStyle.ShapeStyles)
            {
                // The indexer overwrites, so the last style for a given shape wins.
                shapeStyles[shape.Shape] = shape;
            }

            // clear the styles
            _shapeStyles.Clear();
            _overrideStyles.Clear();

            // Create a view of each
            foreach (MemberShape type in Enum.GetValues(typeof(MemberShape)))
            {
                if ((int)type != 1000 && type != (MemberShape)99) // 'All' looses us the style dialogue in WPF - odd though.
                {
                    MemberShapeStyle shapeStyle;

                    // Create an override style based on the hierarchy if it doesn't exist
                    if (!shapeStyles.TryGetValue(type, out shapeStyle))
                    {
                        if (type == MemberShape.DefaultStyle)
                        {
                            // The default style gets no parent, while a missing override gets the
                            // diagram's default as its parent and so inherits values it does not
                            // set.
                            shapeStyle = new MemberShapeStyle(type, null);
                        }
                        else
                        {
                            shapeStyle = new MemberShapeStyle(type, diagramStyle.DefaultShapeStyle);
                        }
                    }

                    // create a Shape view
                    ShapeStyleItem shapeStyleItem = new ShapeStyleItem(shapeStyle, _diagramStyle.Owner);

                    // Select the requested default preview item or the first override item
                    if (type == selectedStyleType)
                    {
                        _selectedShapeStyle = shapeStyleItem;
                        if (type != MemberShape.DefaultStyle)
                        {
                            _selectedPreviewShape = shapeStyleItem;
                        }
                    }
                    else if (type == MemberShape.Joint && _selectedPreviewShape == null)
                    {
                        _selectedPreviewShape = shapeStyleItem;
                    }
                    // Every item is subscribed, but the handler redraws only for the currently
                    // selected item.
                    shapeStyleItem.ShapeStyleProperties.PropertyValueChanged += OnShapeStylePropertyValueChanged;
                    _shapeStyles.Add(shapeStyleItem);
                    if(shapeStyleItem.Shape != MemberShape.DefaultStyle)
                    {
                        _overrideStyles.Add(shapeStyleItem);
                    }
                }
            }
            OnNonEntityPropertyChanged("SelectedShapeStyle");
            OnNonEntityPropertyChanged("SelectedPreviewShape");
        }

        private void OnShapeStylePropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Changes on items that are not selected are ignored because they are not the style
            // being edited.
            if (_selectedShapeStyle != null &&
                sender == _selectedShapeStyle.ShapeStyleProperties)
            {
                UpdatePreviewDrawing(true);
            }
        }

        private void OnPreviewSizeChanged(object parameter)
        {
            if (parameter is Size)
            {
                Size newSize = (Size)parameter;
                // The new size goes to the helper, and a non-forced update lets the helper decide
                // whether the drawing is stale.
                _previewHelper.OutputSize = newSize;
                UpdatePreviewDrawing(false);
            }
        }

        private void OnCommitChanges(object parameter)
        {
            // Validate refills Errors with both the base and the style checks; the dialog closes
            // only if none are left.
            Validate();
            if (Errors.Count < 1)
            {
                Close(true);
            }
        }

        private bool CanExecuteSaveAs(object parameter)
        {
            // Save As is offered only when editing an existing style.
            return Mode != EditMode.AddNew;
        }

        private void OnSaveAs(object parameter)
        {
            // Calls IsValid directly, so the base class validation that Validate adds is not run
            // for Save As.
            if (IsValid(true))
            {
                _diagramStyle.SaveAs();
                Close(true);
            }
        }

        private void UpdatePreviewDrawing(bool forceUpdate)
        {
            // A forced call always renders; otherwise the helper's NeedsUpdate decides.
            if (forceUpdate || _previewHelper.NeedsUpdate)
            {

                MemberShape selectedType = MemberShape.DefaultStyle;
                // With no preview shape the default style is rendered, and pending edits are saved
                // only when a preview shape exists.
                if (_selectedPreviewShape != null)
                {
                    selectedType = _selectedPreviewShape.Shape;
                    // ensure that we save any edit changes before rendering
                    _selectedShapeStyle?.ShapeStyleProperties.SaveChanges();
                }
                MemberShapeFeature feature;
                if (_selectedMemberFeature == null)
                {
                    feature = MemberShapeFeature.None;
                }
                else
                {
                    feature = (MemberShapeFeature)_selectedMemberFeature.Value;
                }

                // Reading EditedStyle here pushes all pending edits into _diagramStyle before
                // rendering.
                _previewDrawing = _previewHelper.PreviewMember(EditedStyle, selectedType, feature);
                OnNonEntityPropertyChanged("PreviewImage");
            }
        }

        private bool IsValid(bool isSaveAs)
        {
            // Clears Errors first, so only this method's rules remain; Validate re-adds the base
            // errors afterwards.
            Errors.Clear();

            MemberDiagramStyle styleToValidate = this.EditedStyle;

            if (String.IsNullOrWhiteSpace(_diagramStyle.DisplayName))
            {
                Errors.Add(new BrokenRule(Entity, "Name", "MemberDiagramStyle_Name_CannotBeBlank"));
            }
            else
            {
                // Check this name is unique
                bool exists = false;
                // The check is case-insensitive against every MemberDiagramStyle in the owner
                // database. A normal save skips the entry with the same Id, but Save As does not.
                // For example, using Save As on "Steel" without renaming it matches the stored
                // "Steel" and fails.
                foreach (SettingEntity entity in _diagramStyle.Owner.GetAllEntities(typeof(MemberDiagramStyle)))
                {
                    if (isSaveAs || entity.Id != _diagramStyle.Id)
                    {
                        if (String.Compare(entity.DisplayName, _diagramStyle.DisplayName, /* ignoreCase = */ true) == 0)
                        {
                            exists = true;
                            break;
                        }
                    }
                }

                if (exists)
                {
                    Errors.Add(new BrokenRule(Entity,
                                    "Name",
                                    "MemberDiagramStyle_Name_NotUnique",
                                    new string[] { _diagramStyle.DisplayName }));
                }
            }

            // Non-LormeNix users may only overwrite user-defined styles. Save As is still allowed
            // because it produces a new style.
            if (!SecurityContext.Instance.IsLormeNixUser)
            {
                // Only a normal save of a style that is not user-defined is blocked.
                if (!isSaveAs && !_diagramStyle.IsUserDefined)
                {
                    Errors.Add(FrameImageSettingsHelper.CreateLormeNixOwnershipViolation(Entity,
                        "MemberDiagramStyleObject", _diagramStyle.DisplayName));
                }
            }

            // The result is true only when no rule added an error.
            return Errors.Count < 1;
        }
        #region BaseViewModel Overrides
        public override bool CanClose(bool closeResult)
        {
            // Closing without committing is always allowed; committing defers to the base check.
            return (!closeResult) || base.CanClose(closeResult);
        }

        /// <summary>
        /// Base errors are copied before IsValid clears the list, then added back, so the style
        /// errors come first and the base errors follow.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            var baseErrors = Errors.ToList();
            IsValid(/* isSaveAs */ false);
            foreach (var error in baseErrors)
            {
                Errors.Add(error);
            }
        }
        #endregion BaseViewModel Overrides

        #region ShapeStyleItem
        /// <summary>
        /// Pairs one MemberShapeStyle with a property adapter, a display name and a frozen
        /// thumbnail of the shape.
        /// </summary>
        public class ShapeStyleItem
        {
            /// <summary>
            /// A single pen and brush are shared by all items; they are frozen in the static
            /// constructor so every thumbnail can reuse them.
            /// </summary>
            private static readonly Pen _memberOutlinePen;
            private static readonly Brush _memberFillBrush;

            private string _displayName;
            private MemberShapeStyle _shapeStyle;
            private PropertySetAdapter _shapeStyleProperties;
            private Drawing _memberShape;

            #region Properties
            public MemberShape Shape { get { return _shapeStyle.Shape; } }
            public string DisplayName { get { return _displayName; } }
            public MemberShapeStyle Style 
            { 
                get { return _shapeStyle; }
                set { _shapeStyle = value; }
            }
            public bool IsOverrideShape { get { return _shapeStyle.Shape != MemberShape.DefaultStyle; } }
            public PropertySetAdapter ShapeStyleProperties { get { return _shapeStyleProperties; } }
            /// <summary>
            /// Saves pending adapter edits first, so unsaved changes count; the item is edited when
            /// its style holds at least one value. Reading it therefore writes into the style.
            /// </summary>
            public bool IsEdited
            {
                get
                {
                    _shapeStyleProperties.SaveChanges();
                    return (_shapeStyle.Style.Values.Count > 0);
                }
            }
            public Drawing ShapeImage { get { return _memberShape; } }
            #endregion Properties

            static ShapeStyleItem()
            {
                // Freezing makes the brush and pen read-only.
                _memberFillBrush = new SolidColorBrush(Color.FromRgb(237, 218, 139));
                _memberFillBrush.Freeze();
                _memberOutlinePen = new Pen(Brushes.Black, 1.0);
                _memberOutlinePen.Freeze();
            }

            public ShapeStyleItem(MemberShapeStyle shapeStyle, ISettingsDatabase ownerDatabase)
            {
                _shapeStyle = shapeStyle;
                _shapeStyleProperties = new PropertySetAdapter(shapeStyle.Style, ownerDatabase);
                _displayName = PropertyHelper.GetDisplayEnumValue<MemberShape>(shapeStyle.Shape);

                // The geometry comes from the same helper that renders the full preview, so
                // thumbnails match the preview shapes.
                Geometry geometry = MemberPreviewHelper.CreateMemberShapeGeometry(_shapeStyle.Shape);

                DrawingGroup drawings = new DrawingGroup();
                using (DrawingContext drawingContext = drawings.Append())
                {
                    // Scaling y by -1 mirrors the shape vertically; a point at y = 10 is drawn at
                    // y = -10.
                    drawingContext.PushTransform(new System.Windows.Media.ScaleTransform(1.0, -1.0));
                    drawingContext.DrawGeometry(_memberFillBrush, _memberOutlinePen, geometry);
                    drawingContext.Pop();
                };
                // Freezing makes the finished thumbnail read-only after construction.
                drawings.Freeze();
                _memberShape = drawings;
            }
        }
        #endregion
    }
}
