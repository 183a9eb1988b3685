/*
 * Backs a dialog that edits one dimension definition: its display name, description and ordered
 * list of dimension points. Edits go to a clone made in the constructor, and the caller reads
 * EditedDimensionDefinition after the dialog closes with a true result. Point edits open a child
 * DimensionPointViewModel window with this object as its live updater. The child's SaveLiveChanges
 * calls update the point list here, and OnApply then pushes the whole definition to the parent
 * updater and refreshes the name table and preview flag through UpdateValidationCriteria. Name
 * rules compare upper-cased names against every non-default definition the parent reports, and
 * Save As needs a name no definition uses.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class DimensionDefinitionViewModel : BaseViewModel<ReportingSettings>, ILiveUpdater
    {
        /// <summary>
        /// Shared by all instances and handed to the base constructor, which needs an entity. The
        /// data being edited lives in _editedDefinition; this object is the Entity passed to broken
        /// rules and to the ownership check.
        /// </summary>
        private static readonly ReportingSettings _dummyEntity = new ReportingSettings();
        /// <summary>
        /// True while the definition has not yet been pushed to the parent. It is set when the
        /// definition to edit has no points and cleared by the first successful OnApply.
        /// </summary>
        private bool _isNewDefinition;
        private bool _hasAppliedUpdates;
        private bool _affectsPreview;
        /// <summary>
        /// Slot in _dimensionPoints that a child dialog's final result replaces, with -1 meaning
        /// append. OnEditDimensionPoint sets it, and so does a live Create in SaveLiveChanges, so a
        /// point already appended live is replaced on OK rather than added twice.
        /// </summary>
        private int _editingPointIndex;
        /// <summary>
        /// Upper-cased name of the definition as last pushed to the parent, used by OnApply to
        /// detect a rename.
        /// </summary>
        private string _originalNameKey;
        /// <summary>
        /// Maps the upper-cased display name to the Id of each non-default definition the parent
        /// reports; UpdateValidationCriteria refills it.
        /// </summary>
        private Dictionary<string, Guid> _existingNames;

        private ILiveUpdater _parentUpdater;
        private DimensionDefinition _editedDefinition;
        private ObservableCollection<DimensionPoint> _dimensionPoints;

        #region Internal Types

        /// <summary>
        /// Wraps one DimensionPointStyle for list display, pairing it with the FramePointMetadata
        /// entry found for its PointId.
        /// </summary>
        private class DimensionPoint
        {
            #region Fields

            private FramePointInfo _metadata;
            private DimensionPointStyle _point;

            #endregion

            #region Properties

            public string Name
            {
                get { return _metadata.DisplayName; }
            }

            /// <summary>
            /// Joins each option as DisplayName=value, separated by a comma and a space. For
            /// example, two options A and B valued 1 and 2 give A=1, B=2; with no options the
            /// NoOptions resource text is returned.
            /// </summary>
            public string Options
            {
                get
                {
                    if (_point.PointOptions.Values.Count > 0)
                    {
                        StringBuilder builder = new StringBuilder();

                        foreach (BaseProperty property in _point.PointOptions.Values)
                        {
                            if (builder.Length > 0)
                            {
                                builder.Append(", ");
                            }

                            builder.AppendFormat("{0}={1}", property.Definition.DisplayName, property.GetStringValue());
                        }

                        return builder.ToString();
                    }

                    return ReportingResourceHelper.GetResourceString("FrameImage_DimensionPoint_NoOptions");
                }
            }

            public DimensionPointStyle Source
            {
                get { return _point; }
            }
            #endregion

            #region Constructors

            public DimensionPoint(DimensionPointStyle point)
            {
                _point = point;

                FramePointMetadata.TryGetMetadata(point.PointId, out _metadata);
            }
            #endregion

            #region Methods

            public override string ToString()
            {
                return Name;
            }
            #endregion
        }
        #endregion

        #region Properties

        /// <summary>
        /// Switches from the new title to the edit title once the first apply clears
        /// _isNewDefinition; OnApply raises the change.
        /// </summary>
        public string WindowTitle
        {
            get { return ReportingResourceHelper.GetResourceString(_isNewDefinition ? "FrameImage_DimensionDefinition_NewTitle" : "FrameImage_DimensionDefinition_EditTitle"); }
        }

        public string DisplayName
        {
            get { return _editedDefinition.DisplayName; }

            set
            {
                if (_editedDefinition.DisplayName != value)
                {
                    _editedDefinition.DisplayName = value;
                    OnNonEntityPropertyChanged("DisplayName");
                }
            }
        }

        public string Description
        {
            get { return _editedDefinition.Description; }

            set
            {
                if (_editedDefinition.Description != value)
                {
                    _editedDefinition.Description = value;
                    OnNonEntityPropertyChanged("Description");
                }
            }
        }

        public ICollection DimensionPoints
        {
            get { return _dimensionPoints; }
        }

        /// <summary>
        /// Each read clears the clone's Points and refills them from the wrapper list in its
        /// current order. OnApply, OnSaveAs and the definition list's dialog handlers read it to
        /// get the current state.
        /// </summary>
        public DimensionDefinition EditedDimensionDefinition
        {
            get
            {
                _editedDefinition.Points.Clear();

                foreach (DimensionPoint point in _dimensionPoints)
                {
                    _editedDefinition.Points.Add(point.Source);
                }

                return _editedDefinition;
            }

        }

        public bool HasAppliedUpdates
        {
            get { return _hasAppliedUpdates; }
        }

        public bool CanParentUpdate
        {
            // Asks the definition's owner whether it may be edited, given whether the current
            // security context is a LormeNix user.
            get { return _editedDefinition.Owner.CanEditEntity(_editedDefinition, SecurityContext.Instance.IsLormeNixUser); }
        }

        public DiagramStyle PreviewedStyle
        {
            get { return _parentUpdater.PreviewedStyle; }
        }

        /// <summary>
        /// Shows Close instead of Cancel once anything has been applied, because applied changes
        /// have already been pushed to the parent.
        /// </summary>
        public string CancelButtonText
        {
            get
            {
                return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel");
            }
        }

        public bool IsNewDefinition
        {
            get { return _isNewDefinition; }
        }

        public DelegateCommand NewDimensionPointCommand { get; private set; }
        public DelegateCommand EditDimensionPointCommand { get; private set; }
        public DelegateCommand DeleteDimensionPointCommand { get; private set; }
        public DelegateCommand OkCommand { get; private set; }
        public DelegateCommand SaveAsCopyCommand { get; private set; }
        public DelegateCommand ApplyCommand { get; private set; }

        #endregion

        #region Constructors

        public DimensionDefinitionViewModel(DimensionDefinition dimensionToEdit, ILiveUpdater parentUpdater)
            : base(_dummyEntity, EditMode.None)
        {
            _parentUpdater = parentUpdater;

            // A definition with no points counts as new. This drives the window title, makes the
            // first Apply push a Create, and keeps Save As disabled.
            _isNewDefinition = (dimensionToEdit.Points.Count < 1);
            _editingPointIndex = -1;

            _existingNames = new Dictionary<string, Guid>();
            // Taken from the original before cloning, matching the key under which
            // UpdateValidationCriteria files this definition.
            _originalNameKey = dimensionToEdit.DisplayName.ToUpperInvariant();
            _editedDefinition = dimensionToEdit.Clone() as DimensionDefinition;

            _dimensionPoints = new ObservableCollection<DimensionPoint>();

            // The wrappers are built from the original's points; the clone's Points are
            // overwritten from these wrappers whenever EditedDimensionDefinition is read.
            foreach (DimensionPointStyle p in dimensionToEdit.Points)
            {
                _dimensionPoints.Add(new DimensionPoint(p));
            }

            // Must run after _editedDefinition and _parentUpdater are set, since it uses the
            // edited Id, the parent's entities and the previewed style. It also sets
            // _affectsPreview, which the child dialogs receive.
            UpdateValidationCriteria();

            NewDimensionPointCommand = new DelegateCommand(OnNewDimensionPoint, CanExecuteNewDimensionPoint);
            EditDimensionPointCommand = new DelegateCommand(OnEditDimensionPoint, CanExecuteEditDimensionPoint);
            DeleteDimensionPointCommand = new DelegateCommand(OnDeleteDimension, IsDimensionPointSelected);
            OkCommand = new DelegateCommand(OnCommitChanges, CanExecuteCommitChanges);
            SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
            ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
        }
        #endregion

        #region Command Methods

        private bool CanExecuteNewDimensionPoint(object parameter)
        {
            // Check-only validation, so updating the command state leaves Errors untouched. A
            // point can be added only while the name is non-blank, not taken by another Id, and
            // passes the ownership check.
            return ValidateInternal(false, false, true);
        }

        private void OnNewDimensionPoint(object parameter)
        {
            if (ValidateInternal(false, false, true))
            {
                // Each new point starts at FramePoint.Right.
                DimensionPointStyle newPointStyle = DimensionPointStyle.Create(FramePoint.Right);
                newPointStyle.UpdatePosition(FramePoint.Right);

                DimensionPointViewModel newViewModel = new DimensionPointViewModel(newPointStyle, _editedDefinition.Owner, this, true, _affectsPreview);
                DimensionPointWindow dialog = new DimensionPointWindow();
                dialog.DataContext = newViewModel;

                // Reset before showing the dialog. A live Create from the child sets this to the
                // appended slot, so the OK branch below overwrites that slot instead of adding a
                // second copy.
                _editingPointIndex = -1;

                bool? dialogResult = dialog.ShowDialog();

                if (dialogResult == true)
                {
                    if (_editingPointIndex < 0)
                    {
                        _dimensionPoints.Add(new DimensionPoint(newViewModel.EditedDimensionPoint));
                    }
                    else
                    {
                        _dimensionPoints[_editingPointIndex] = new DimensionPoint(newViewModel.EditedDimensionPoint);
                    }

                    // Points applied live in the child reach the parent only as part of the whole
                    // definition, so the definition is pushed again here.
                    if (newViewModel.HasAppliedUpdates)
                    {
                        OnApply(null);
                    }
                }
            }
        }

        private bool IsDimensionPointSelected(object parameter)
        {
            return (parameter != null);
        }

        private bool CanExecuteEditDimensionPoint(object parameter)
        {
            return ((parameter != null) && ValidateInternal(false, false, true));
        }

        private void OnEditDimensionPoint(object parameter)
        {
            DimensionPoint selectedDefinition = parameter as DimensionPoint;

            if (ValidateInternal(false, false, true) & (selectedDefinition != null))
            {
                // The selected wrapper's own index is recorded so that a plain save from the child
                // replaces it in place.
                _editingPointIndex = _dimensionPoints.IndexOf(selectedDefinition);

                if (_editingPointIndex >= 0)
                {
                    DimensionPointViewModel editedViewModel = new DimensionPointViewModel(selectedDefinition.Source, _editedDefinition.Owner, this, false, _affectsPreview);
                    DimensionPointWindow dialog = new DimensionPointWindow();
                    dialog.DataContext = editedViewModel;

                    bool? dialogResult = dialog.ShowDialog();

                    if (dialogResult == true)
                    {
                        // Save As in the child keeps the original point and appends the copy.
                        // Otherwise the point at _editingPointIndex is replaced, which may be a
                        // slot that a live Create moved the index to.
                        if (editedViewModel.SavedAsCopy)
                        {
                            _dimensionPoints.Add(new DimensionPoint(editedViewModel.EditedDimensionPoint));
                        }
                        else
                        {
                            _dimensionPoints[_editingPointIndex] = new DimensionPoint(editedViewModel.EditedDimensionPoint);
                        }

                        if (editedViewModel.HasAppliedUpdates)
                        {
                            OnApply(null);
                        }
                    }
                }
            }
        }

        private void OnDeleteDimension(object parameter)
        {
            DimensionPoint definition = parameter as DimensionPoint;

            if (definition != null)
            {
                int index = _dimensionPoints.IndexOf(definition);

                if (index >= 0)
                {

                    _dimensionPoints.RemoveAt(index);
                }
            }
        }

        private bool CanExecuteCommitChanges(object parameter)
        {
            // OK, Save As and Apply all require a non-blank name and at least one point; name
            // uniqueness is checked only when a command runs.
            return (!String.IsNullOrWhiteSpace(_editedDefinition.DisplayName) && (_dimensionPoints.Count > 0));
        }

        private void OnCommitChanges(object parameter)
        {
            // Full validation fills Errors, and the window closes only when no rule is broken.
            Validate();

            if (Errors.Count < 1)
            {
                Close(true);
            }
        }

        private bool CanExecuteSaveAs(object parameter)
        {
            // Save As needs an existing definition to copy, so it stays off for a new definition
            // until its first Apply.
            return (!_isNewDefinition && CanExecuteCommitChanges(parameter));
        }

        private void OnSaveAs(object parameter)
        {
            // Save As validation rejects a name used by any definition, this one included, so the
            // copy must be renamed; ownership is not checked on this path.
            if (ValidateInternal(true, true, false))
            {
                // DimensionDefinitionsViewModel.OnEditDimension appends the result as a new entry
                // when its Id differs from the Id it opened.
                _editedDefinition.SaveAs();

                // If earlier applies already pushed this definition, the copy is pushed as a
                // Create, so the parent appends it as a separate entry and records its index.
                if (_hasAppliedUpdates)
                {
                    _parentUpdater.SaveLiveChanges(EditedDimensionDefinition, LiveUpdateAction.Create);
                }

                Close(true);
            }
        }

        private bool CanExecuteApply(object parameter)
        {
            return (_affectsPreview && CanExecuteCommitChanges(parameter));
        }

        private void OnApply(object parameter)
        {
            // Not check-only, so Errors is rebuilt for display. The points must exist, and the
            // name may repeat only this definition's own Id.
            if (ValidateInternal(false, true, false))
            {
                string newNameKey = _editedDefinition.DisplayName.ToUpperInvariant();

                if (_isNewDefinition)
                {
                    _originalNameKey = newNameKey;
                    _existingNames.Add(newNameKey, _editedDefinition.Id);
                }
                else if (newNameKey != _originalNameKey)
                {
                    // A live update should be going on, so edits should keep the same ID.

                    _existingNames.Remove(_originalNameKey);
                    _existingNames.Add(newNameKey, _editedDefinition.Id);
                    _originalNameKey = newNameKey;
                }

                // The action is chosen before _isNewDefinition is cleared below. The first push is
                // a Create, which lets the parent record the slot, and later pushes are Saves into
                // that slot.
                _parentUpdater.SaveLiveChanges(EditedDimensionDefinition, _isNewDefinition ? LiveUpdateAction.Create : LiveUpdateAction.Save);

                // Run after the push, so the name table reflects the parent's list, which now
                // includes this definition, and _affectsPreview is recomputed.
                UpdateValidationCriteria();

                _isNewDefinition = false;
                _hasAppliedUpdates = true;

                OnNonEntityPropertyChanged("WindowTitle");
                OnNonEntityPropertyChanged("HasAppliedUpdates");
                OnNonEntityPropertyChanged("CancelButtonText");
                OnNonEntityPropertyChanged("IsNewDefinition");
            }
        }

        /// <summary>
        /// Validates the name and, optionally, the point list. With checkOnly it returns false at
        /// the first failure and never touches Errors; otherwise it clears Errors, adds one
        /// BrokenRule per failure, and returns true only if Errors ends empty. Example with Width
        /// stored under Id A: editing A as width passes, a different Id named width fails, and any
        /// Save As named width fails.
        /// </summary>
        private bool ValidateInternal(bool isSaveAs, bool validateDimensionPoints, bool checkOnly)
        {
            if (!checkOnly)
            {
                Errors.Clear();
            }

            string name = _editedDefinition.DisplayName;

            if (String.IsNullOrWhiteSpace(name))
            {
                if (checkOnly)
                {
                    return false;
                }
                Errors.Add(new BrokenRule(Entity, "DisplayName", "FrameImage_DimensionDefinition_NoName"));
            }
            else
            {
                string nameKey = name.ToUpperInvariant();

                if (isSaveAs)
                {
                    if (_existingNames.ContainsKey(nameKey))
                    {
                        if (checkOnly)
                        {
                            return false;
                        }
                        Errors.Add(new BrokenRule(Entity, "DisplayName", "FrameImage_DimensionDefinition_NameExists", new string[] { _editedDefinition.DisplayName }));
                    }
                }
                else
                {
                    Guid definitionId;

                    if (_existingNames.TryGetValue(nameKey, out definitionId) && (definitionId != _editedDefinition.Id))
                    {
                        if (checkOnly)
                        {
                            return false;
                        }
                        Errors.Add(new BrokenRule(Entity, "DisplayName", "FrameImage_DimensionDefinition_NameExists", new string[] { _editedDefinition.DisplayName }));
                    }

                    // Ownership is checked only for in-place edits. A Save As copy gets a new
                    // owner context.
                    // A check-only call records the ownership failure in a scratch list, so Errors
                    // is left alone.
                    if (!FrameImageSettingsHelper.ValidateLormeNixOwnership(Entity, _editedDefinition, checkOnly ? new ErrorCollection() : Errors) && checkOnly)
                    {
                        return false;
                    }
                }
            }

            if (validateDimensionPoints)
            {
                if (_dimensionPoints.Count < 1)
                {
                    if (checkOnly)
                    {
                        return false;
                    }
                    Errors.Add(new BrokenRule(Entity, "DimensionPoints", "FrameImage_DimensionDefinition_NoPoints"));
                }
            }

            // In check-only mode every failure has already returned, so reaching this line means
            // success.
            return (checkOnly || (Errors.Count < 1));
        }

        /// <summary>
        /// Refills _existingNames from the parent's current definitions, skipping the default
        /// definition. It then sets _affectsPreview when any dimension instance uses the edited Id,
        /// searching the previewed style and each ancestor reached through ParentStyle.
        /// </summary>
        private void UpdateValidationCriteria()
        {
            _existingNames.Clear();

            foreach (DimensionDefinition definition in _parentUpdater.GetAllEntities(typeof(DimensionDefinition)))
            {
                if (definition.Id != DimensionDefinition.DefaultDefinitionId)
                {
                    _existingNames.Add(definition.DisplayName.ToUpperInvariant(), definition.Id);
                }
            }

            DiagramStyle topStyle = _parentUpdater.PreviewedStyle;

            _affectsPreview = false;

            // Stops at the first match or when no parent style remains. With no previewed style
            // the flag stays false, which disables Apply.
            while ((topStyle != null) && !_affectsPreview)
            {
                foreach (DimensionSet set in topStyle.DimensionSets)
                {
                    foreach (DimensionInstance instance in set.Dimensions)
                    {
                        if (instance.Definition != null)
                        {
                            if (instance.Definition.Id == _editedDefinition.Id)
                            {
                                // This one affects the preview, so don't bother going any further.

                                _affectsPreview = true;
                                break;
                            }
                        }
                    }

                    if (_affectsPreview)
                    {
                        break;
                    }
                }

                topStyle = topStyle.ParentStyle;
            }
        }

        public override bool CanClose(bool closeResult)
        {
            // Closing with false (cancel) is always allowed; closing with true defers to the base
            // check.
            return ((!closeResult || base.CanClose(closeResult)));
        }

        public override void Validate()
        {
            Errors.Clear();

            base.Validate();

            // ValidateInternal rebuilds Errors, so the base rules are kept aside and added back;
            // base rules and the checks here accumulate into one list.
            List<BrokenRule> baseErrors = new List<BrokenRule>(Errors);
            ValidateInternal(false, true, false);
            Errors.AddRange(baseErrors);
        }
        #endregion

        #region ILiveUpdater Methods

        /// <summary>
        /// Called by a child DimensionPointViewModel while its dialog is open, and only
        /// DimensionPointEntity input is handled. The point is cloned with the definition's owner.
        /// Create appends it and records the slot in _editingPointIndex; Save replaces the point at
        /// that slot, so Save needs a slot set earlier by an edit or a Create. Any other action
        /// changes nothing, and each handled change is then pushed upward through OnApply.
        /// </summary>
        public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
        {
            DimensionPointEntity point = entity as DimensionPointEntity;

            if (point != null)
            {
                bool commit = true;
                
                if (action == LiveUpdateAction.Create)
                {
                    DimensionPoint newPoint = new DimensionPoint(point.DimensionPoint.Clone(_editedDefinition.Owner));

                    _editingPointIndex = _dimensionPoints.Count;
                    _dimensionPoints.Add(newPoint);
                }
                else if (action == LiveUpdateAction.Save)
                {
                    DimensionPoint editedPoint = new DimensionPoint(point.DimensionPoint.Clone(_editedDefinition.Owner));
                    _dimensionPoints[_editingPointIndex] = editedPoint;
                }
                else
                {
                    commit = false;
                }

                if (commit)
                {
                    OnApply(null);
                }
            }
        }

        /// <summary>
        /// Forwards to the parent, so child dialogs see the parent's entity lists.
        /// </summary>
        public ICollection GetAllEntities(Type entityType)
        {
            return _parentUpdater.GetAllEntities(entityType);
        }
        #endregion

    }
}
