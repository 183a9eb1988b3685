/*
 * Backs the dialog that edits one dimension set. The constructor clones the given set, splits its
 * instances into a sorted list of kept dimensions and a sorted list of suppressed ones, and builds
 * the commands. Editing an instance opens a child DimensionInstanceWindow whose view model is
 * given this object as its updater, so its live changes come back through SaveLiveChanges, which
 * then pushes a cloned set to the parent updater through OnApply. Suppressible dimensions come
 * from every set whose type is a parent of this set's type, and they are cached until the type or
 * the suppressed list changes. The EditedDimensionSet getter rebuilds the clone's lists from the
 * two display collections, so the final result is only complete once it has been read.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	public class DimensionSetViewModel : BaseViewModel<ReportingSettings>, ILiveUpdater
	{
		/// <summary>
		/// These are the bounds for TrussPart. The setter clamps to them and the static constructor
		/// builds TrussParts from them, so changing either constant changes both.
		/// </summary>
		private const int MinTrussPartId = 1;
		private const int MaxTrussPartId = 10;

		/// <summary>
		/// This is a shared placeholder handed to the base class, because the edited data lives in
		/// _editedDimensionSet. Its changes are therefore raised with OnNonEntityPropertyChanged.
		/// </summary>
		private static readonly ReportingSettings _dummyEntity = new ReportingSettings();
		private static readonly NamedSelectFromValue[] _specializationTypes = PropertyHelper.GetDisplayEnumValues(typeof(DimensionSetType));
		private static readonly NamedSelectFromValue[] _trussApps;
		private static readonly int[] _validTrussParts;
		/// <summary>
		/// True when the set being edited is Universal. It is fixed at construction.
		/// </summary>
		private bool _isBaseSet;
		/// <summary>
		/// Set in the constructor when the clone has no dimensions and no removals. OnApply clears
		/// it after the first push, so later applies send Save instead of Create and Save As
		/// becomes possible.
		/// </summary>
		private bool _isNewDimensionSet;
		private bool _savedAsCopy;
		private bool _hasAppliedUpdates;
		private bool _affectsPreview;

		/// <summary>
		/// The row in _dimensions that a live Save from a child dialog overwrites. A value of -1
		/// means the instance being created has not been added yet. It is written by
		/// OnNewDimensionInstance, OnEditDimensionInstance and SaveLiveChanges.
		/// </summary>
		private int _editedDimensionIndex;

		private ISettingsDatabase _owner;
		private ILiveUpdater _parentUpdater;
		
		/// <summary>
		/// IdComparer compares this with the edited clone to tell whether the set's identity
		/// changed. Each successful OnApply replaces it with the clone that was pushed.
		/// </summary>
		private DimensionSet _originalDimensionSet;
		private DimensionSet _editedDimensionSet;
		/// <summary>
		/// Lazy cache behind SuppressibleDimensions. Null means the list is rebuilt on the next
		/// read.
		/// </summary>
		private List<NamedSelectFromValue> _suppressibleDimensions;
		private ObservableCollection<NamedSelectFromValue> _dimensions;
		private ObservableCollection<NamedSelectFromValue> _suppressedDimensions;

		public string WindowTitle => ReportingResourceHelper.GetResourceString(
				_isNewDimensionSet ? "FrameImage_DimensionSet_NewTitle" : "FrameImage_DimensionSet_EditTitle"
		);

		public ICollection<NamedSelectFromValue> SpecializationTypes => _specializationTypes;

		public bool HasAppliedUpdates
		{
			get => _hasAppliedUpdates;
		}

		/// <summary>
		/// These members let this view model act as the ILiveUpdater of a child dialog by passing
		/// the parent's permission and previewed style through.
		/// </summary>
		public bool CanParentUpdate => _parentUpdater.CanParentUpdate;

		public DiagramStyle PreviewedStyle => _parentUpdater.PreviewedStyle;

		/// <summary>
		/// Switches to the close text once an OnApply has succeeded.
		/// </summary>
		public string CancelButtonText => ReportingResourceHelper.GetResourceString(
				_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel"
		);

		public ICollection<NamedSelectFromValue> TrussApplications => _trussApps;

		public IEnumerable<int> TrussParts => _validTrussParts;

		public bool IsBaseDimensionSet
		{
			get => _isBaseSet;
		}

		/// <summary>
		/// Changing the type changes which sets count as parents, so the suppressible cache is
		/// dropped and every flag that depends on the type is raised again. The suppressed list
		/// itself is not pruned.
		/// </summary>
		public DimensionSetType SetType
		{
			get => _editedDimensionSet.SetType;
			set
			{
				if (_editedDimensionSet.SetType != value)
				{
					_editedDimensionSet.SetType = value;

					// Invalidate our suppressed cache
					_suppressibleDimensions = null;

					// Now that we've changed some data, let listeners know.
					OnNonEntityPropertyChanged("SetType");
					OnNonEntityPropertyChanged("UsesTrussApplication");
					OnNonEntityPropertyChanged("UsesTrussType");
					OnNonEntityPropertyChanged("UsesTrussPart");
					OnNonEntityPropertyChanged("HasSuppressibleDimensions");
					OnNonEntityPropertyChanged("SuppressibleDimensions");
				}
			}
		}

		public TrussApplicationType TrussApplication
		{
			get => _editedDimensionSet.TrussApplication;
			set
			{
				if (_editedDimensionSet.TrussApplication != value)
				{
					_editedDimensionSet.TrussApplication = value;
					OnNonEntityPropertyChanged("TrussApplication");
				}
			}
		}

		public bool UsesTrussApplication
		{
			get => _editedDimensionSet.SetType == DimensionSetType.TrussApplication;
		}

		public string TrussType
		{
			get => _editedDimensionSet.TrussType;
			set
			{
				if (_editedDimensionSet.TrussType != value)
				{
					_editedDimensionSet.TrussType = value;
					OnNonEntityPropertyChanged("TrussType");
				}
			}
		}

		public bool UsesTrussType
		{
			get => _editedDimensionSet.SetType == DimensionSetType.TrussType;
		}

		public int TrussPart
		{
			get => _editedDimensionSet.TrussPartId;
			set
			{
				// Out-of-range values are clamped rather than rejected. For example, 0 becomes 1
				// and 15 becomes 10, and only a real change raises the notification.
				int clampedValue = Math.Min(Math.Max(value, MinTrussPartId), MaxTrussPartId);
				if (_editedDimensionSet.TrussPartId != clampedValue)
				{
					_editedDimensionSet.TrussPartId = clampedValue;
					OnNonEntityPropertyChanged("TrussPart");
				}
			}
		}

		public bool UsesTrussPart
		{
			get => _editedDimensionSet.SetType == DimensionSetType.Part;
		}

		public ICollection<NamedSelectFromValue> Dimensions
		{
			get => _dimensions;
		}

		public bool HasSuppressibleDimensions
		{
			// Reading this builds the suppressible cache if it is empty.
			get => SuppressibleDimensions.Count > 0;
		}

		public ICollection<NamedSelectFromValue> SuppressibleDimensions
		{
			get
			{
				if (_suppressibleDimensions == null)
				{
					IDictionary<Guid, DimensionInstance> allSuppressible = CalculateSuppressibleDimensions();

					// Now, remove all suppressed and sort them by current name (well, the label used)
					HashSet<Guid> suppressedIds = new HashSet<Guid>();
					// Suppressed entries are matched by instance Id. The wrapper objects in the
					// two lists are created separately, so they never match by reference.
					foreach (NamedSelectFromValue suppressed in _suppressedDimensions)
					{
						suppressedIds.Add((suppressed.Value as DimensionInstance).Id);
					}

					SortedDictionary<string, NamedSelectFromValue> suppressibles = new SortedDictionary<string, NamedSelectFromValue>();
					foreach (DimensionInstance instanceToAdd in allSuppressible.Values)
					{
						if (!suppressedIds.Contains(instanceToAdd.Id))
						{
							NamedSelectFromValue summary = CreateDimensionSummary(instanceToAdd);

							string shortName = instanceToAdd.Definition.DisplayName;
							// The key is the definition name, then the summary text, then the Id,
							// all uppercased, so ordering ignores case. The Id keeps two instances
							// with the same name and orientation from sharing a key. For example,
							// a "Span" instance with no Orientation gets the key "SPAN" followed
							// by its Id.
							string sortBy = shortName + summary.Name + instanceToAdd.Id.ToString();
							// The visible name gets its prefix only after the key is built, so the
							// key uses the bare summary.
							summary.Name = shortName + " - " + summary.Name;

							suppressibles[sortBy.ToUpperInvariant()] = summary;
						}
					}

					// The values are copied into a list so the cached order stays fixed until the
					// next invalidation.
					_suppressibleDimensions = new List<NamedSelectFromValue>(suppressibles.Values);
				}

				return _suppressibleDimensions;
			}
		}

		public ICollection<NamedSelectFromValue> SuppressedDimensions
		{
			get => _suppressedDimensions;
		}

		public bool SavedAsCopy
		{
			get => _savedAsCopy;
		}

		/// <summary>
		/// Each read clears and refills the clone's Dimensions and DimensionsToRemove from the
		/// display lists and returns the same object. A caller holding an earlier result therefore
		/// sees it change on the next read.
		/// </summary>
		public DimensionSet EditedDimensionSet
		{
			get
			{
				_editedDimensionSet.Dimensions.Clear();

				// Entries whose Value is not a DimensionInstance are skipped here and in the
				// suppressed loop.
				foreach (NamedSelectFromValue namedObject in _dimensions)
				{
					if (namedObject.Value is DimensionInstance dimensionToAdd)
					{
						_editedDimensionSet.Dimensions.Add(dimensionToAdd);
					}
				}

				_editedDimensionSet.DimensionsToRemove.Clear();

				foreach (NamedSelectFromValue namedObject in _suppressedDimensions)
				{
					if (namedObject.Value is DimensionInstance dimensionToAdd)
					{
						_editedDimensionSet.DimensionsToRemove.Add(dimensionToAdd.Id);
					}
				}

				return _editedDimensionSet;
			}
		}

		public bool IsNewDimensionSet
		{
			get => _isNewDimensionSet;
		}

		#region Commands

		public DelegateCommand NewDimensionInstanceCommand { get; private set; }
		public DelegateCommand EditDimensionInstanceCommand { get; private set; }
		public DelegateCommand DeleteDimensionInstanceCommand { get; private set; }

		public DelegateCommand NewSuppressedDimensionCommand { get; private set; }
		public DelegateCommand DeleteSuppressedDimensionCommand { get; private set; }

		public DelegateCommand OkCommand { get; private set; }
		public DelegateCommand SaveAsCopyCommand { get; private set; }
		public DelegateCommand ApplyCommand { get; private set; }

		#endregion

		/// <summary>
		/// Initializes the Truss Application Types and the valid truss parts.
		/// </summary>
		static DimensionSetViewModel()
		{
			// While not all Truss apps are valid options, don't bother making a new string just for this event.
			int count = 0;
			NamedSelectFromValue[] validTrussApps = PropertyHelper.GetDisplayEnumValues(typeof(TrussApplicationType));
			// The array is one shorter than the enum's display list so it can hold every entry
			// except Undefined. The loop fills it in the list's order.
			_trussApps = new NamedSelectFromValue[validTrussApps.Length - 1];

			foreach (NamedSelectFromValue app in validTrussApps)
			{
				if (!app.Value.Equals(TrussApplicationType.Undefined))
				{
					_trussApps[count++] = app;
				}
			}

			// Entries are MinTrussPartId + i for i up to Max - Min, which gives 1 through 10 with
			// the current constants.
			int maxIndex = MaxTrussPartId - MinTrussPartId + 1;
			_validTrussParts = new int[maxIndex];
			for (int i = 0; i < maxIndex; ++i)
			{
				_validTrussParts[i] = MinTrussPartId + i;
			}
		}
		/// <summary>
		/// The set to edit is cloned, so the caller's object is not touched until a result is read
		/// or applied. parentUpdater must be non-null, because several members and
		/// CalculateSuppressibleDimensions, called below, read it directly.
		/// </summary>
		public DimensionSetViewModel(ISettingsDatabase owner, DimensionSet setToEdit, ILiveUpdater parentUpdater, bool affectsPreview)
		: base(_dummyEntity, EditMode.None)
		{
			_isBaseSet = setToEdit.SetType == DimensionSetType.Universal;
			_affectsPreview = affectsPreview;

			_owner = owner;
			_parentUpdater = parentUpdater;

			_originalDimensionSet = setToEdit;
			_editedDimensionSet = setToEdit.Clone(_owner);

			// Now, since we've edited the cache a little, make sure it's not correct for our new set
			_suppressibleDimensions = null;

			// This is a new set id all internal instances have not been assigned at all
			_isNewDimensionSet = (_editedDimensionSet.Dimensions.Count == 0) && (_editedDimensionSet.DimensionsToRemove.Count == 0);

			// Create our display set
			SortedDictionary<string, NamedSelectFromValue> displayOrder = new SortedDictionary<string, NamedSelectFromValue>();
			// Passing the entries through a SortedDictionary gives the display list its sort
			// order. The Id inside the key keeps entries from overwriting each other.
			foreach (DimensionInstance dimension in _editedDimensionSet.Dimensions)
			{
				NamedSelectFromValue dimensionSummary = CreateDimensionSummary(dimension);
				string sortBy = dimension.Definition.DisplayName + dimensionSummary.Name + dimension.Id.ToString();
				displayOrder[sortBy.ToUpperInvariant()] = dimensionSummary;
			}
			_dimensions = new ObservableCollection<NamedSelectFromValue>(displayOrder.Values);

			// Only removal Ids that still match an instance in a parent set are shown. Any other
			// Id is dropped from the display list, and so from DimensionsToRemove when
			// EditedDimensionSet is read.
			IDictionary<Guid, DimensionInstance> allSuppressibleDimensions = CalculateSuppressibleDimensions();
			displayOrder.Clear();
			foreach (Guid idToRemove in _editedDimensionSet.DimensionsToRemove)
			{
				if (allSuppressibleDimensions.TryGetValue(idToRemove, out DimensionInstance dimension))
				{
					NamedSelectFromValue dimensionSummary = CreateDimensionSummary(dimension);
					string sortBy = dimension.Definition.DisplayName + dimensionSummary.Name + dimension.Id.ToString();
					displayOrder[sortBy.ToUpperInvariant()] = dimensionSummary;
				}
			}
			_suppressedDimensions = new ObservableCollection<NamedSelectFromValue>(displayOrder.Values);

			// Create our commands now
			NewDimensionInstanceCommand = new DelegateCommand(OnNewDimensionInstance);
			// The edit and delete commands are enabled only while the view passes a selected item
			// as the parameter.
			EditDimensionInstanceCommand = new DelegateCommand(OnEditDimensionInstance, IsItemSelected);
			DeleteDimensionInstanceCommand = new DelegateCommand(OnDeleteDimensionInstance, IsItemSelected);

			NewSuppressedDimensionCommand = new DelegateCommand(OnNewSuppressedDimension);
			DeleteSuppressedDimensionCommand = new DelegateCommand(OnDeleteSuppressedDimension, IsItemSelected);

			// OK needs at least one kept or suppressed entry. Save As also needs an existing set,
			// and Apply also needs preview mode.
			OkCommand = new DelegateCommand(CommitChanges, CanCommitChanges);
			SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
			ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
		}

		private IDictionary<Guid, DimensionInstance> CalculateSuppressibleDimensions()
		{
			SortedDictionary<Guid, DimensionInstance> suppressible = new SortedDictionary<Guid, DimensionInstance>();

			// Every set the parent returns is checked. When instances share an Id, the one from
			// the later set replaces the earlier one.
			ICollection allDimensionSets = _parentUpdater.GetAllEntities(typeof(DimensionSet));
			foreach (DimensionSet dimensionSet in allDimensionSets)
			{
				if (IsParentOf(_editedDimensionSet, dimensionSet))
				{
					foreach (DimensionInstance instance in dimensionSet.Dimensions)
					{
						suppressible[instance.Id] = instance;
					}
				}
			}

			return suppressible;
		}

		private bool IsItemSelected(object parameter) => parameter != null;

		private void OnNewDimensionInstance(object parameter)
		{
			// The child gets this view model as its updater and the labels already in use from
			// FindAllLabelsInUse.
			DimensionInstanceViewModel vm = new DimensionInstanceViewModel(new DimensionInstance(_owner), this, FindAllLabelsInUse(), _affectsPreview);
			DimensionInstanceWindow window = new DimensionInstanceWindow() { DataContext = vm };
			// -1 means nothing has been added yet. If the child applies a new instance while it is
			// open, SaveLiveChanges appends it and stores its index here. The final result then
			// replaces that row instead of adding a second copy.
			_editedDimensionIndex = -1;

			if (window.ShowDialog() == true)
			{
				DimensionInstance saved = vm.EditedDimensionInstance;
				if (_editedDimensionIndex < 0)
				{
					_dimensions.Add(CreateDimensionSummary(saved));
				}
				else
				{
					_dimensions[_editedDimensionIndex] = CreateDimensionSummary(saved);
				}

				// Do we need to update the preview?
				if (vm.HasAppliedUpdates)
				{
					// Pushes the whole set again so the preview matches the dialog's final result.
					this.OnApply(null);
				}
			}
		}

		private void OnEditDimensionInstance(object parameter)
		{
			if (parameter is NamedSelectFromValue dimensionToEdit)
			{
				// The index is stored before the dialog opens, so a live Save from the child
				// overwrites this row.
				_editedDimensionIndex = _dimensions.IndexOf(dimensionToEdit);

				if (_editedDimensionIndex >= 0)
				{
					if (dimensionToEdit.Value is DimensionInstance dimensionInstance)
					{
						Guid editedDimensionId = dimensionInstance.Id;
						DimensionInstanceViewModel vm = new DimensionInstanceViewModel(dimensionInstance, this, FindAllLabelsInUse(), _affectsPreview);
						DimensionInstanceWindow window = new DimensionInstanceWindow() { DataContext = vm };
						if (window.ShowDialog() == true)
						{
							DimensionInstance saved = vm.EditedDimensionInstance;
							NamedSelectFromValue editedSummary = CreateDimensionSummary(saved);

							// If the child returns an instance with a different Id, the original
							// row is kept and the result is added as a new row.
							if (editedDimensionId == saved.Id)
							{
								_dimensions[_editedDimensionIndex] = editedSummary;
							}
							else
							{
								_dimensions.Add(editedSummary);
							}

							// Do we need to update the preview?
							if (vm.HasAppliedUpdates)
							{
								this.OnApply(null);
							}
						}
					}
				}
			}
		}

		private void OnDeleteDimensionInstance(object parameter)
		{
			if (parameter is NamedSelectFromValue dimensionToDelete)
			{
				int indexDeleted = _dimensions.IndexOf(dimensionToDelete);
				if (indexDeleted >= 0)
				{
					// Only the display list changes. The set itself is rebuilt when
					// EditedDimensionSet is read.
					_dimensions.RemoveAt(indexDeleted);
				}
			}
		}

		private bool CanExecuteNewSuppressedDimension(object parameter) => HasSuppressibleDimensions;

		private void OnNewSuppressedDimension(object parameter)
		{
			if (parameter is NamedSelectFromValue dimensionToAdd)
			{
				if (dimensionToAdd.Value is DimensionInstance dimensionInstance)
				{
					// A new wrapper is created for the suppressed list. The suppressible cache is
					// then rebuilt without this Id on the next read.
					_suppressedDimensions.Add(CreateDimensionSummary(dimensionInstance));

					// Invalidate our suppressible cache
					_suppressibleDimensions = null;
					OnNonEntityPropertyChanged("HasSuppressibleDimensions");
					OnNonEntityPropertyChanged("SuppressibleDimensions");
				}
			}
		}

		private void OnDeleteSuppressedDimension(object parameter)
		{
			if (parameter is NamedSelectFromValue dimensionToRemove)
			{
				int indexRemoved = _suppressedDimensions.IndexOf(dimensionToRemove);
				if (indexRemoved >= 0)
				{
					// Dropping the cache lets this instance appear as suppressible again.
					_suppressedDimensions.RemoveAt(indexRemoved);

					// Invalidate our suppressible cache
					_suppressibleDimensions = null;
					OnNonEntityPropertyChanged("HasSuppressibleDimensions");
					OnNonEntityPropertyChanged("SuppressibleDimensions");
				}
			}
		}

		/// <summary>
		/// Enabled while at least one dimension is kept or suppressed. When both lists are empty,
		/// OK, Save As and Apply are all disabled.
		/// </summary>
		private bool CanCommitChanges(object parameter) => _dimensions.Count + _suppressedDimensions.Count > 0;

		private void CommitChanges(object parameter)
		{
			// Validate runs the base rules plus ValidateInternal, and the dialog closes only when
			// no error remains.
			Validate();

			if (Errors.Count < 1)
			{
				Close(true);
			}
		}

		private bool EditDimensionInstance(ref DimensionInstance dimensionToEdit)
		{
			DimensionInstanceViewModel vm = new DimensionInstanceViewModel(dimensionToEdit, this, FindAllLabelsInUse(), _affectsPreview);

			DimensionInstanceWindow window = new DimensionInstanceWindow() { DataContext = vm };
			if (window.ShowDialog() == true)
			{
				dimensionToEdit = vm.EditedDimensionInstance;
				return true;
			}

			return false;
		}

		/// <summary>
		/// The name is the display text of the instance's Orientation enum property when it has
		/// one, and empty otherwise. The instance itself becomes the Value.
		/// </summary>
		private static NamedSelectFromValue CreateDimensionSummary(DimensionInstance dimension)
		{
			//  It is not robust. Essentially asks about the presence of the "Orientation" property
			//  Then, if it is there, we assume the instance is a TrussDeflection
			string summaryText = string.Empty;
			if (dimension.Properties.TryFindProperty("Orientation", out _))
			{
				summaryText = PropertyHelper.GetDisplayEnumValue(dimension.Properties.GetEnumPropertyValue<DimensionOrientation>("Orientation"));
			}

			return new NamedSelectFromValue(summaryText, dimension);
		}

		/// <summary>
		/// Whether one set is a parent of another is decided only from the two set types.
		/// </summary>
		private static bool IsParentOf(DimensionSet baseDimensionSet, DimensionSet possibleParent) => DimensionSet.IsSetParentOf(baseDimensionSet.SetType, possibleParent.SetType);

		private bool CanExecuteSaveAs(object parameter) => !_isNewDimensionSet && CanCommitChanges(parameter);

		private void OnSaveAs(object parameter)
		{
			// Save As requires the identity to differ from the original. When nothing that
			// identifies the set has changed, it fails with AlreadyExists and the dialog stays
			// open.
			if (ValidateInternal(saveAs: true))
			{
				// Did we change anything?
				foreach (NamedSelectFromValue namedObject in _dimensions)
				{
					// We know they're all instances because this method can only be called if the set has a different ID
					if (namedObject.Value is DimensionInstance dimensionInstance)
					{
						// SaveAs is called on each kept instance before closing, and SavedAsCopy
						// then tells the caller the result is a copy.
						dimensionInstance.SaveAs();
					}
				}

				_savedAsCopy = true;
				Close(closeResult: true);
			}
		}

		private bool CanExecuteApply(object parameter) => _affectsPreview && CanCommitChanges(parameter);

		private void OnApply(object parameter)
		{
			if (ValidateInternal(saveAs: false) == true)
			{
				// Because EditedDimensionSet does NOT create a clone each time we need it (usually...), we need to call Clone at the end.
				// If we do not do this, subsequent calls to EditedDimensionSet will simply change the object we added to the array if anyone
				// else checks the instance they put in.
				DimensionSet clonedSet = EditedDimensionSet.Clone(_owner);
				DimensionSetEntity clonedEntity = new DimensionSetEntity(clonedSet, _owner);
				// The first successful apply of a new set sends Create. Every later one sends
				// Save, because _isNewDimensionSet is cleared below.
				_parentUpdater.SaveLiveChanges(clonedEntity, _isNewDimensionSet ? LiveUpdateAction.Create : LiveUpdateAction.Save);
				// The pushed clone becomes the original. IsDimensionSetUnique then sees the set as
				// unchanged and does not report it as a duplicate of the copy it just pushed.
				_originalDimensionSet = clonedSet;

				_isNewDimensionSet = false;

				_hasAppliedUpdates = true;
				OnNonEntityPropertyChanged("HasAppliedUpdates");
				OnNonEntityPropertyChanged("CancelButtonText");
				OnNonEntityPropertyChanged("WindowTitle");
				OnNonEntityPropertyChanged("IsNewDimensionSet");
			}
		}

		/// <summary>
		/// A set is unique when it is an existing set whose identity has not changed, or when no
		/// set from the parent compares equal to it under IdComparer.
		/// </summary>
		private bool IsDimensionSetUnique()
		{
			// If unchanged for an existing set, then it is unique
			if (!_isNewDimensionSet && (DimensionSet.IdComparer.Compare(_originalDimensionSet, _editedDimensionSet) == 0))
			{
				return true;
			}

			ICollection allDimensionSets = _parentUpdater.GetAllEntities(typeof(DimensionSet));
			foreach (DimensionSet dimensionSet in allDimensionSets)
			{
				// We are saving a complete set, so check all cases, even ones we edited
				if (DimensionSet.IdComparer.Compare(_editedDimensionSet, dimensionSet) == 0)
				{
					return false;
				}
			}

			// Yay, finally done checking all sets
			return true;
		}

		private bool ValidateInternal(bool saveAs)
		{
			Errors.Clear();

			// A duplicate identity and a Save As without an identity change raise the same SetType
			// error, and only one of them is added.
			if (!IsDimensionSetUnique())
			{
				Errors.Add(new BrokenRule(Entity, "SetType", "FrameImage_DimensionSet_AlreadyExists"));
			}
			else if (saveAs && !_isNewDimensionSet && (DimensionSet.IdComparer.Compare(_originalDimensionSet, _editedDimensionSet) == 0))
			{
				Errors.Add(new BrokenRule(Entity, "SetType", "FrameImage_DimensionSet_AlreadyExists"));
			}

			// Adds an ownership error whenever the parent cannot update, whatever else was found.
			if (!_parentUpdater.CanParentUpdate)
			{
				Errors.Add(FrameImageSettingsHelper.CreateLormeNixOwnershipViolation(Entity, typeof(DimensionSet).Name, null));
			}

			// A TrussType set needs a truss type name that is not blank.
			if ((_editedDimensionSet.SetType == DimensionSetType.TrussType) && string.IsNullOrWhiteSpace(_editedDimensionSet.TrussType))
			{
				Errors.Add(new BrokenRule(Entity, "TrussType", "FrameImage_DimensionSet_TrussTypeBlank"));
			}

			return Errors.Count < 1;
		}

		/// <summary>
		/// Labels are collected in upper case from every set the parent returns. Blank labels are
		/// ignored.
		/// </summary>
		private ICollection<string> FindAllLabelsInUse()
		{
			HashSet<string> labelsInUse = new HashSet<string>();

			ICollection allDimensionSets = _parentUpdater.GetAllEntities(typeof(DimensionSet));
			foreach (DimensionSet dimensionSet in allDimensionSets)
			{
				// Fill our list with the contents of the viewmodel instead of the unsaved stuff
				ICollection<DimensionInstance> instances;
				// For the set being edited, the current display list is used instead of its saved
				// instances, so rows deleted here free their labels. After an apply, the original
				// is the pushed clone.
				if (DimensionSet.IdComparer.Compare(_originalDimensionSet, dimensionSet) == 0)
				{
					instances = new List<DimensionInstance>(_dimensions.Count);
					foreach (NamedSelectFromValue namedInstance in _dimensions)
					{
						DimensionInstance dimensionInstance = (DimensionInstance)namedInstance.Value;
						instances.Add(dimensionInstance);
					}
				}
				else
				{
					instances = dimensionSet.Dimensions;
				}

				foreach (DimensionInstance instance in instances)
				{
					// Don't include empty versions of it since we're not really using the property
					if (!string.IsNullOrWhiteSpace(instance.DisplayName))
					{
						labelsInUse.Add(instance.DisplayName.ToUpperInvariant());
					}
				}
			}

			return labelsInUse;
		}

		/// <summary>
		/// Cancelling always closes. Only an OK close goes through the base checks.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			if (!closeResult)
			{
				return true;
			}

			return base.CanClose(closeResult);
		}

		public override void Validate()
		{
			// Errors are cleared before the base validation runs. ValidateInternal clears them
			// again, so the base rules are kept aside and added back afterwards.
			Errors.Clear();
			base.Validate();
			List<BrokenRule> baseErrors = new List<BrokenRule>(Errors);

			// other custom validations for entity fields
			ValidateInternal(saveAs: false);
			// The base rules are added after the custom ones, so both sets of errors block
			// closing.
			Errors.AddRange(baseErrors);
		}

		#region ILiveUpdater Members

		// LiveUpdateAction action is the set event that happened.  It may be Save, Delete, or Add.
		public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
		{
			// Create arrives when a child applies a new instance for the first time. The instance
			// is appended and its index remembered, so the child's next Save overwrites the same
			// row. Every action ends by pushing the whole set through OnApply.
			if (action == LiveUpdateAction.Create)
			{
				_editedDimensionIndex = _dimensions.Count;
				NamedSelectFromValue summary = CreateDimensionSummary((DimensionInstance)entity.Clone());
				_dimensions.Add(summary);
			}
			else if (action == LiveUpdateAction.Save)
			{
				NamedSelectFromValue summary = CreateDimensionSummary((DimensionInstance)entity.Clone());
				// Save overwrites the row recorded by the edit or create that opened the child
				// dialog.
				_dimensions[_editedDimensionIndex] = summary;
			}

			// Apply all the changed
			this.OnApply(null);
		}

		/// <summary>
		/// Entity lookups are forwarded, so a child dialog sees the same sets as this view model's
		/// parent.
		/// </summary>
		public ICollection GetAllEntities(Type entityType)
		{
			return _parentUpdater.GetAllEntities(entityType);
		}

		#endregion
	}
}
