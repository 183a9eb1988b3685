/*
 * Edits a diagram style in a dialog by working on a clone of the style passed in. The constructor
 * builds a labelled list of dimension sets and a property adapter from that clone. It also asks
 * the parent updater for every existing style, which gives a name lookup, the list of allowed
 * parents and whether this edit reaches the previewed style. Commands open child dimension-set
 * dialogs and then add or replace list entries. A child that live-applies changes calls back
 * through SaveLiveChanges, which forwards the whole edited style to the parent updater. Reading
 * EditedDiagramStyle writes the list and the properties back into the clone, so commit, apply and
 * save-as all read it to get a consistent style.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;
using LormeNix.Foundation.Utilities.Collections;
using System.Linq;
using DimensionSetType = LormeNix.Reporting.FrameImageHelper.Enumerations.DimensionSetType;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// Implements ILiveUpdater so the child dimension-set dialogs, which receive this instance, can
    /// push live changes and query sets through it, as this class does with its own parent updater.
    /// </summary>
    public class DiagramStyleViewModel : BaseViewModel<ReportingSettings>, ILiveUpdater
    {
        private bool _isNewDiagramStyle;
        private bool _hasAppliedUpdates;
        private bool _affectsPreview;
        /// <summary>
        /// Index in _dimensionSets of the entry a child dialog is editing. It is -1 while a new set
        /// has no entry yet; SaveLiveChanges moves it to the appended position on Create so that
        /// later saves replace that entry.
        /// </summary>
        private int _editedDimensionSetIndex;
        private ILiveUpdater _parentUpdater;
        /// <summary>
        /// Maps each existing style's invariant upper-cased display name to its Id.
        /// UpdateValidationCriteria rebuilds it, and it makes name clash checks case-insensitive.
        /// </summary>
        private Dictionary<string, Guid> _existingNames;
        private ICollection<DiagramStyle> _allowedParents;

        /// <summary>
        /// The style as handed in, left unedited; Save As of a default style uses it as the new
        /// copy's parent.
        /// </summary>
        private DiagramStyle _originalStyle;
        private DiagramStyle _editedStyle;
        private ObservableCollection<NamedSelectFromValue> _dimensionSets;
        private PropertySetAdapter _styleProperties;


        /// <summary>
        /// The base class needs an entity, so one shared empty settings object is passed; broken
        /// rules created here reference it through Entity.
        /// </summary>
        private static readonly ReportingSettings _dummyEntity = new ReportingSettings();


        public string WindowTitle
        {
            get
            {
                return ReportingResourceHelper.GetResourceString(_isNewDiagramStyle ? "FrameImage_DiagramStyle_NewTitle" : "FrameImage_DiagramStyle_EditTitle");
            }
        }

        public bool IsNormalStyle
        {
            get
            {
                return !_editedStyle.IsDefaultStyle;
            }
        }

        public string DisplayName
        {
            get { return _editedStyle.DisplayName; }

            set
            {
                if (_editedStyle.DisplayName != value)
                {
                    _editedStyle.DisplayName = value;
                    OnNonEntityPropertyChanged("DisplayName");
                }
            }
        }

        public string Description
        {
            get { return _editedStyle.Description; }

            set
            {
                if (_editedStyle.Description != value)
                {
                    _editedStyle.Description = value;
                    OnNonEntityPropertyChanged("Description");
                }
            }
        }

        public ICollection<DiagramStyle> AllowedParents
        {
            get { return _allowedParents; }
        }

        public DiagramStyle ParentStyle
        {
            get { return _editedStyle.ParentStyle; }

            set
            {
                if (_editedStyle.ParentStyle != value)
                {
                    _editedStyle.ParentStyle = value;
                    OnNonEntityPropertyChanged("ParentStyle");
                }
            }
        }

        public ICollection<NamedSelectFromValue> DimensionSets
        {
            get { return _dimensionSets; }
        }

        public PropertySetAdapter StyleProperties
        {
            get { return _styleProperties; }
        }

        /// <summary>
        /// This getter has side effects. For a non-default style it rebuilds the clone's
        /// DimensionSets in the current list order and skips any entry whose value is not a
        /// DimensionSet. It also flushes the property adapter. A default style keeps its sets as
        /// they are.
        /// </summary>
        public DiagramStyle EditedDiagramStyle
        {
            get
            {
                if (!_editedStyle.IsDefaultStyle)
                {
                    _editedStyle.DimensionSets.Clear();
                    foreach (var selectableSet in _dimensionSets)
                    {
                        var dimSet = selectableSet.Value as DimensionSet;
                        if (dimSet != null)
                        {
                            _editedStyle.DimensionSets.Add(dimSet);
                        }
                    }
                }
                _styleProperties.SaveChanges();
                return _editedStyle;
            }
        }

        public string CancelButtonText
        {
            // Once updates have been pushed to the parent, dismissing the dialog no longer undoes
            // them, so the button switches to the close label.
            get { return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel"); }
        }

        public bool IsNewDiagramStyle
        {
            get { return _isNewDiagramStyle; }
        }


        public DelegateCommand NewDimensionSetCommand { get; private set; }

        public DelegateCommand EditDimensionSetCommand { get; private set; }

        public DelegateCommand DeleteDimensionSetCommand { get; private set; }

        public DelegateCommand OkCommand { get; private set; }

        public DelegateCommand SaveAsCopyCommand { get; private set; }

        public DelegateCommand ApplyCommand { get; private set; }

        public DiagramStyleViewModel(DiagramStyle styleToEdit, bool isNew, ILiveUpdater parentUpdater) : base(_dummyEntity, EditMode.None)
        {
            _parentUpdater = parentUpdater;
            _existingNames = new Dictionary<string, Guid>();

            _originalStyle = styleToEdit;
            // All edits go to the clone, so the caller's style stays unchanged unless the result
            // is taken from EditedDiagramStyle.
            _editedStyle = styleToEdit.Clone() as DiagramStyle;
            _isNewDiagramStyle = isNew;
            // Order matters: the list and adapter need _editedStyle, and UpdateValidationCriteria
            // needs _parentUpdater and the clone's Id and sets _affectsPreview, which later
            // commands read.
            InitialiseFromDiagramStyle(_editedStyle);
            UpdateValidationCriteria();

            NewDimensionSetCommand = new DelegateCommand(OnNewDimensionSet, CanExecuteNewDimensionSet);
            EditDimensionSetCommand = new DelegateCommand(OnEditDimensionSet, CanExecuteEditDimensionSet);
            DeleteDimensionSetCommand = new DelegateCommand(OnDeleteDimensionSet, IsDimensionSetSelected);

            OkCommand = new DelegateCommand(CommitChanges, CanExecuteCommitChanges);
            SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
            ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
        }

        /// <summary>
        /// Initialise from the style being edited to ensure proper independence
        /// </summary>
        private void InitialiseFromDiagramStyle(DiagramStyle style)
        {
            // Sorting a copy leaves the style's own collection order alone; the list shown is
            // ordered by IdComparer.
            List<DimensionSet> sortedSets = new List<DimensionSet>(style.DimensionSets);
            sortedSets.Sort(DimensionSet.IdComparer);

            _dimensionSets = new ObservableCollection<NamedSelectFromValue>();
            foreach (var set in sortedSets)
            {
                _dimensionSets.Add(new NamedSelectFromValue(CreateDimensionSetId(set), set));
            }

            // Wraps the clone's properties whatever style is passed; in OnSaveAs the style passed
            // is the same clone returned by EditedDiagramStyle.
            _styleProperties = new PropertySetAdapter(_editedStyle.StyleProperties, style.Owner);
        }

        /// <summary>
        /// Builds the list label from the set type, formatting in the truss application, truss type
        /// or part id; every other type gets the base-set label.
        /// </summary>
        private static string CreateDimensionSetId(DimensionSet dimensionSet)
        {
            string displayName;
            switch (dimensionSet.SetType)
            {
                case DimensionSetType.TrussApplication:
                    displayName = String.Format(ReportingResourceHelper.GetResourceString("FrameImage_DimensionSet_ApplicationSummary"), dimensionSet.TrussApplication.ToString());
                    break;
                case DimensionSetType.TrussType:
                    displayName = String.Format(ReportingResourceHelper.GetResourceString("FrameImage_DimensionSet_TrussTypeSummary"), dimensionSet.TrussType);
                    break;
                case DimensionSetType.Part:
                    displayName = String.Format(ReportingResourceHelper.GetResourceString("FrameImage_DimensionSet_PartSummary"), dimensionSet.TrussPartId);
                    break;
                default:
                    displayName = ReportingResourceHelper.GetResourceString("FrameImage_DimensionSet_BaseSetSummary");
                    break;
            }
            return displayName;
        }

        private bool CanExecuteNewDimensionSet(object parameter)
        {
            return !_editedStyle.IsDefaultStyle && ValidateInternal(false, true);
        }

        private void OnNewDimensionSet(object parameter)
        {
            if (ValidateInternal(false, true))
            {
                DimensionSet newSet = new DimensionSet();
                // When the list is empty, the new set keeps DimensionSet's default type. Any later
                // set starts as a truss application set.
                if (_dimensionSets.Count > 0)
                {
                    newSet.SetType = DimensionSetType.TrussApplication;
                }

                // -1 means no entry exists yet. If the child live-creates the set, SaveLiveChanges
                // sets this to the appended index, so on OK the set replaces that entry rather
                // than being added twice.
                _editedDimensionSetIndex = -1;

                DimensionSetViewModel vm = new DimensionSetViewModel(_editedStyle.Owner, newSet, this, _affectsPreview);
                DimensionSetWindow wnd = new DimensionSetWindow { DataContext = vm };
                if (wnd.ShowDialog() == true)
                {
                    DimensionSet newDimSet = vm.EditedDimensionSet;
                    if (_editedDimensionSetIndex < 0 || vm.SavedAsCopy)
                    {
                        _dimensionSets.Add(new NamedSelectFromValue(CreateDimensionSetId(newDimSet), newDimSet));
                    }
                    else
                    {
                        _dimensionSets[_editedDimensionSetIndex] = new NamedSelectFromValue(CreateDimensionSetId(newDimSet), newDimSet);
                    }
                    // The child's live updates already reached the parent via SaveLiveChanges;
                    // applying again after OK also forwards the list as it stands now, including
                    // the label built above.
                    if (vm.HasAppliedUpdates)
                    {
                        OnApply(null);
                    }
                }
            }
        }

        private bool IsDimensionSetSelected(object parameter)
        {
            return parameter != null && !_editedStyle.IsDefaultStyle;
        }

        private bool CanExecuteEditDimensionSet(object parameter)
        {
            return parameter != null && !_editedStyle.IsDefaultStyle && ValidateInternal(false, true);
        }

        private void OnEditDimensionSet(object parameter)
        {
            if (ValidateInternal(false, true))
            {
                NamedSelectFromValue selectableSet = parameter as NamedSelectFromValue;
                if (selectableSet != null)
                {
                    // IndexOf gives -1 when the entry is no longer in the list, and then no dialog
                    // opens.
                    _editedDimensionSetIndex = _dimensionSets.IndexOf(selectableSet);

                    if (_editedDimensionSetIndex >= 0)
                    {
                        DimensionSet editedSet = selectableSet.Value as DimensionSet;

                        DimensionSetViewModel vm = new DimensionSetViewModel(_editedStyle.Owner, editedSet, this, _affectsPreview);
                        DimensionSetWindow wnd = new DimensionSetWindow { DataContext = vm };
                        if (wnd.ShowDialog() == true)
                        {
                            DimensionSet savedSet = vm.EditedDimensionSet;
                            NamedSelectFromValue dimSetValue = new NamedSelectFromValue(CreateDimensionSetId(savedSet), savedSet);
                            // Saving as a copy keeps the edited entry and appends the copy;
                            // otherwise the entry is replaced in place at the same position.
                            if (vm.SavedAsCopy)
                            {
                                _dimensionSets.Add(dimSetValue);
                            }
                            else
                            {
                                _dimensionSets[_editedDimensionSetIndex] = dimSetValue;
                            }

                            if (vm.HasAppliedUpdates)
                            {
                                OnApply(null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the entry with no validation; the command is enabled only for a non-null
        /// selection on a non-default style.
        /// </summary>
        private void OnDeleteDimensionSet(object parameter)
        {
            NamedSelectFromValue selectableSet = parameter as NamedSelectFromValue;
            if (selectableSet != null)
            {
                int idx = _dimensionSets.IndexOf(selectableSet);
                if (idx >= 0)
                {
                    _dimensionSets.RemoveAt(idx);
                }
            }
        }

        private bool CanExecuteCommitChanges(object parameter)
        {
            // This name will be used, even if blank, unless the root style is the default, so we cannot have a blank name if we're going to commit.
            return !string.IsNullOrWhiteSpace(_editedStyle.DisplayName);
        }

        private void CommitChanges(object parameter)
        {
            // Validate rebuilds Errors from the base rules plus ValidateInternal's, and the dialog
            // closes only when none remain.
            Validate();
            if (Errors.Count < 1)
            {
                Close(true);
            }
        }

        private bool CanExecuteSaveAs(object parameter)
        {
            return !_isNewDiagramStyle && CanExecuteCommitChanges(parameter);
        }

        private void OnSaveAs(object parameter)
        {
            // A default style's own name would clash, so a fresh copy name is generated before
            // validation.
            if (_editedStyle.IsDefaultStyle)
            {
                GenerateNewNameForDefaultStyleSaveAs();
            }

            // As a save-as, any existing name clashes, even this style's own, and the ownership
            // check is skipped.
            if (ValidateInternal(true, false))
            {
                DiagramStyle newDiagramStyle = EditedDiagramStyle;

                // The default flag is read before SaveAs() runs; a copy made from a default style
                // gets the original style as its parent.
                bool wasDefault = newDiagramStyle.IsDefaultStyle;
                newDiagramStyle.SaveAs();
                if (wasDefault)
                {
                    newDiagramStyle.ParentStyle = _originalStyle;
                }

                // Rebuilds the list and the adapter from the saved style before closing.
                InitialiseFromDiagramStyle(newDiagramStyle);
                Close(true);
            }
        }

        /// <summary>
        /// Appends the copy suffix and then a counter until the upper-cased name is unused. For
        /// example, with name "A" and suffix "_C", it tries "A_C", then "A_C2", then "A_C3", and so
        /// on; the counter starts at 2.
        /// </summary>
        private void GenerateNewNameForDefaultStyleSaveAs()
        {
            string copyModifier = String.Format("_{0}", ReportingResourceHelper.GetResourceString("OutputScheme_SaveAsName_Copy"));

            string displayName = _editedStyle.DisplayName + copyModifier;
            int counter = 2;

            string upperCasedName = displayName.ToUpperInvariant();
            while (_existingNames.ContainsKey(upperCasedName))
            {
                displayName = _editedStyle.DisplayName + String.Format("{0}{1}", copyModifier, counter);
                upperCasedName = displayName.ToUpperInvariant();

                ++counter;
            }
            _editedStyle.DisplayName = displayName;
        }

        private bool CanExecuteApply(object parameter)
        {
            // Apply is offered only when the edited style is the previewed style or one of its
            // descendants, and the name is not blank.
            return _affectsPreview && CanExecuteCommitChanges(parameter);
        }

        private void OnApply(object parameter)
        {
            if (ValidateInternal(false, false))
            {
                // The first apply of a new style is sent as Create; the flag is cleared below, so
                // every later apply is a Save.
                _parentUpdater.SaveLiveChanges(EditedDiagramStyle, _isNewDiagramStyle ? LiveUpdateAction.Create : LiveUpdateAction.Save);

                _isNewDiagramStyle = false;
                _hasAppliedUpdates = true;
                // The parent updater now holds this style, so the name lookup and parents are
                // rebuilt. Its own name maps to its own Id, which lets later non-save-as checks
                // pass.
                UpdateValidationCriteria();

                OnNonEntityPropertyChanged("CancelButtonText");
                OnNonEntityPropertyChanged("HasAppliedUpdates");
                OnNonEntityPropertyChanged("WindowTitle");
                OnNonEntityPropertyChanged("IsNewDiagramStyle");
            }
        }

        /// <summary>
        /// Validate the state of the entity.
        /// </summary>
        /// <param name="isSaveAs">indicates whether being validated as a save-as operation - if so, a name must not already exist.</param>
        /// <param name="checkOnly">interested only in whether an error is present, so return ASAP if there is.</param>
        private bool ValidateInternal(bool isSaveAs, bool checkOnly)
        {
            // A check-only call leaves Errors untouched and returns false at the first failure.
            // Otherwise Errors is cleared and every failure is collected.
            if (!checkOnly)
            {
                Errors.Clear();
            }
            if (!_editedStyle.IsDefaultStyle)
            {
                // if the root style is the default, then we don't need to specify a name
                if (string.IsNullOrWhiteSpace(_editedStyle.DisplayName))
                {
                    if (checkOnly) return false;
                    Errors.Add(new BrokenRule(Entity, "DisplayName", "FrameImage_DiagramStyle_NameBlank"));
                }
                else
                {
                    // Invariant upper-casing makes "Main" and "MAIN" the same name for the clash
                    // checks.
                    string upperCasedName = _editedStyle.DisplayName.ToUpperInvariant();
                    if (isSaveAs)
                    {
                        if (_existingNames.ContainsKey(upperCasedName))
                        {
                            if (checkOnly) return false;
                            Errors.Add(new BrokenRule(Entity, "DisplayName", "FrameImage_DiagramStyle_NameExists"));
                        }
                    }
                    else
                    {
                        Guid matchingId;
                        // Outside save-as, a match that carries this style's own Id is not a
                        // clash, so keeping the current name passes.
                        if (_existingNames.TryGetValue(upperCasedName, out matchingId) && (matchingId != _editedStyle.Id))
                        {
                            if (checkOnly) return false;
                            Errors.Add(new BrokenRule(Entity, "DisplayName", "FrameImage_DiagramStyle_NameExists"));
                        }
                    }
                }
                if (_editedStyle.ParentStyle == null)
                {
                    // parent cannot be explicitly null - one should always exist
                    if (checkOnly) return false;
                    Errors.Add(new BrokenRule(Entity, "ParentStyle", "FrameImage_DiagramStyle_NoParent"));
                }
            }

            if (!isSaveAs)  // Cannot change this on a save-as, as both the base style and the modified style will then be LormeNix
            {
                // A check-only call records the ownership failure in a scratch list, so Errors is
                // left alone.
                if (!FrameImageSettingsHelper.ValidateLormeNixOwnership(Entity, _editedStyle, checkOnly ? new ErrorCollection() : Errors) && checkOnly) return false;
            }


            // A check-only call that reaches here found no failure; a full call passes only when
            // Errors is empty.
            return checkOnly || Errors.Count < 1;
        }

        private void UpdateValidationCriteria()
        {
            // Maps each parent style Id to the Ids of its direct children.
            MultiMap<Guid, Guid> dependantStyleIds = new MultiMap<Guid, Guid>(false);

            // Find all existing styles by name (to reduce clashes), and all existing one-level child relationships.
            ICollection existingDiagramStyles = _parentUpdater.GetAllEntities(typeof(DiagramStyle));
            _existingNames.Clear();
            foreach (DiagramStyle existingStyle in existingDiagramStyles)
            {
                // Dictionary.Add throws when two existing styles share an upper-cased name.
                _existingNames.Add(existingStyle.DisplayName.ToUpperInvariant(), existingStyle.Id);
                if (existingStyle.ParentStyle != null)
                {
                    dependantStyleIds.Add(existingStyle.ParentStyle.Id, existingStyle.Id);
                }
            }

            // Find all dependant styles, so we cannot have cyclical structure
            HashSet<Guid> dependants = new HashSet<Guid>();
            // The edited style is included itself, so it can never be offered as its own parent.
            dependants.Add(_editedStyle.Id);
            // For example, if A is parent of B and B is parent of C, editing A gives the
            // dependants {A, B, C}. Only other styles may become A's parent, which prevents a
            // cycle.
            EnumerateDependantStyles(_editedStyle.Id, dependantStyleIds, dependants);

            DiagramStyle previewedStyle = _parentUpdater.PreviewedStyle;
            _affectsPreview = (previewedStyle != null) && dependants.Contains(previewedStyle.Id);

            // Finally, can only be parent to those not in dependant set
            SortedDictionary<string, DiagramStyle> allowable = new SortedDictionary<string, DiagramStyle>();
            foreach (DiagramStyle existingStyle in existingDiagramStyles)
            {
                if (!dependants.Contains(existingStyle.Id))
                {
                    // Keying by upper-cased name lists the allowed parents alphabetically,
                    // ignoring case.
                    allowable.Add(existingStyle.DisplayName.ToUpperInvariant(), existingStyle);
                }
            }
            _allowedParents = allowable.Values;
            OnNonEntityPropertyChanged("AllowedParents");
        }

        private static void EnumerateDependantStyles(Guid parentStyle, MultiMap<Guid, Guid> dependantStyleIds, HashSet<Guid> dependants)
        {
            foreach (Guid id in dependantStyleIds[parentStyle])
            {
                // HashSet.Add returns false for an Id already seen, which stops the recursion on
                // repeated or cyclic links.
                if (dependants.Add(id))
                {
                    EnumerateDependantStyles(id, dependantStyleIds, dependants);
                }
            }
        }

        /// <summary>
        /// Validates the entity.
        /// </summary>
        public override void Validate()
        {
            // Errors is cleared first so the base rules and ValidateInternal's rules start from an
            // empty list.
            Errors.Clear();
            base.Validate();
            // ValidateInternal rebuilds Errors, so the base rules are kept aside and added back.
            List<BrokenRule> baseErrors = new List<BrokenRule>(Errors);
            ValidateInternal(false, false);
            Errors.AddRange(baseErrors);
        }

        /// <summary>
        /// Can this window close?
        /// </summary>
        /// <param name="closeResult">Indicates result of window.</param>
        public override bool CanClose(bool closeResult)
        {
            if (!closeResult)
            {
                // no need to validate if not saving
                return true;
            }

            return base.CanClose(closeResult);
        }

        public bool HasAppliedUpdates
        {
            get { return _hasAppliedUpdates; }
        }

        public bool CanParentUpdate
        {
            // Delegates to the owner, passing the style and whether the current user is a LormeNix
            // user.
            get { return _editedStyle.Owner.CanEditEntity(_editedStyle, SecurityContext.Instance.IsLormeNixUser); }
        }

        public DiagramStyle PreviewedStyle
        {
            get { return _parentUpdater.PreviewedStyle; }
        }

        /// <summary>
        /// Called by a child dimension-set dialog. It updates the list entry, pushes the whole
        /// style to this dialog's parent updater and marks updates as applied, as OnApply does.
        /// </summary>
        public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
        {
            Debug.Assert((action != LiveUpdateAction.Create) || (entity is DimensionSetEntity), "Only a new dimension set can be live-saved by a child");
            Debug.Assert(entity is DimensionSetEntity, "Only a dimension set can be live-saved by a child");

            DimensionSetEntity editEntity = entity as DimensionSetEntity;
            if (editEntity != null)
            {
                if (action == LiveUpdateAction.Create)
                {
                    // The index is set before appending, so it points at the new entry; a later
                    // Save from the same child replaces that entry.
                    _editedDimensionSetIndex = _dimensionSets.Count;
                    // The list holds a clone tied to this style's owner, independent of the
                    // child's entity.
                    DimensionSet newSet = editEntity.Dimensions.Clone(_editedStyle.Owner);
                    NamedSelectFromValue dimSetValue = new NamedSelectFromValue(CreateDimensionSetId(newSet), newSet);
                    _dimensionSets.Add(dimSetValue);
                }
                else if (action == LiveUpdateAction.Save)
                {
                    DimensionSet savedSet = editEntity.Dimensions.Clone(_editedStyle.Owner);
                    NamedSelectFromValue dimSetValue = new NamedSelectFromValue(CreateDimensionSetId(savedSet), savedSet);

                    // Relies on _editedDimensionSetIndex set by OnEditDimensionSet or an earlier
                    // Create.
                    _dimensionSets[_editedDimensionSetIndex] = dimSetValue;
                }
            }

            // The style goes to the parent as Create only on the first live save of a new style.
            _parentUpdater.SaveLiveChanges(EditedDiagramStyle, _isNewDiagramStyle ? LiveUpdateAction.Create : LiveUpdateAction.Save);

            _isNewDiagramStyle = false;
            _hasAppliedUpdates = true;
            UpdateValidationCriteria();

            OnNonEntityPropertyChanged("CancelButtonText");
            OnNonEntityPropertyChanged("HasAppliedUpdates");
            OnNonEntityPropertyChanged("WindowTitle");
        }

        /// <summary>
        /// Returns the current list values, including changes not yet written back into the style.
        /// Any other type is passed through to the parent updater.
        /// </summary>
        public ICollection GetAllEntities(Type entityType)
        {
            Debug.Assert(entityType == typeof(DimensionSet), "Only dimension sets are available here");
            if (entityType == typeof(DimensionSet))
            {
                List<DimensionSet> sets = new List<DimensionSet>(_dimensionSets.Count);
                foreach (NamedSelectFromValue selectableSet in _dimensionSets)
                {
                    sets.Add((DimensionSet)selectableSet.Value);
                }
                return sets;
            }
            return _parentUpdater.GetAllEntities(entityType);
        }
    }
}
