/*
 * Backs the dialogs that edit a dimension instance or a dimension point of the frame image
 * settings, plus two setting-entity wrappers. Each view model works on a clone of the item it is
 * given. It exposes the clone's properties through PropertySetAdapter objects and validates edit
 * rights before acting. OK and Save As close the dialog with a result. Apply instead pushes the
 * current edits to an ILiveUpdater and switches the dialog from "new" to "edit" mode. The wrappers
 * hold a point style or a dimension set in memory and refuse XML serialization.
 */
using ActiproSoftware.Windows.Controls.Docking;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DesignModes;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Composer;
using LormeNix.Reporting.View.Diagrams.FrameImageSettings;
using LormeNix.Reporting.ViewModel.FrameImage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	/// <summary>
	/// Edits a clone of a DimensionInstance. The base class gets a shared placeholder entity and
	/// EditMode.None, so all edited state lives in the fields below and changes are announced
	/// through OnNonEntityPropertyChanged.
	/// </summary>
	public class DimensionInstanceViewModel : BaseViewModel<ReportingSettings>
	{
		/// <summary>
		/// Shared by every instance as the base entity; validation errors are raised against it.
		/// </summary>
		private static ReportingSettings _dummyEntity = new ReportingSettings();
		private bool _isNewDimension;
		private bool _hasAppliedUpdates;
		private bool _affectsPreview;
		private ISettingsDatabase _owner;
		private ILiveUpdater _parentUpdater;
		/// <summary>
		/// Lookups use the ToUpperInvariant form of a label with the default comparer, so an entry
		/// only matches if it was stored in upper case.
		/// </summary>
		private HashSet<string> _usedLabels;
		private DimensionDefinition _selectedDimension;
		private DimensionInstance _originalDimension;
		private DimensionInstance _editedDimension;
		private List<DimensionDefinition> _dimensions;
		private PropertySetAdapter _instanceProperties;
		/// <summary>
		/// The default instance takes precedence over the new/edit distinction, matching
		/// WindowTitle.
		/// </summary>
		public string HelpContext
		{
			get
			{
				if (IsDefaultDimension)
				{
					return "Defaults";
				}
				if (_isNewDimension)
				{
					return "New";
				}
				return "Edit";
			}
		}
		public string WindowTitle
		{
			get
			{
				return ReportingResourceHelper.GetResourceString(IsDefaultDimension ? "FrameImage_DimensionInstance_DefaultsTitle" : (_isNewDimension ? "FrameImage_DimensionInstance_NewTitle" : "FrameImage_DimensionInstance_EditTitle"));
			}
		}
		public string DimensionLabel
		{
			get
			{
				return _editedDimension.DisplayName;
			}
			set
			{
				if (_editedDimension.DisplayName != value)
				{
					_editedDimension.DisplayName = value;
					OnNonEntityPropertyChanged("DimensionLabel");
				}
			}
		}
		public bool IsDefaultDimension
		{
			get
			{
				return _editedDimension.Id == DimensionInstance.DefaultInstanceId;
			}
		}
		public bool CanInheritProperties
		{
			get
			{
				return _editedDimension.Id != DimensionInstance.DefaultInstanceId;
			}
		}
		public bool CanSaveAs
		{
			get
			{
				return _editedDimension.Id != DimensionInstance.DefaultInstanceId;
			}
		}
		public bool HasAppliedUpdates
		{
			get
			{
				return _hasAppliedUpdates;
			}
		}
		public string CancelButtonText
		{
			get
			{
				return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel");
			}
		}
		public ICollection<DimensionDefinition> Dimensions
		{
			get
			{
				return _dimensions;
			}
		}
		public DimensionDefinition SelectedDimension
		{
			get
			{
				return _selectedDimension;
			}
			set
			{
				if (_selectedDimension != value)
				{
					_selectedDimension = value;
					OnNonEntityPropertyChanged("SelectedDimension");
				}
			}
		}
		public PropertySetAdapter InstanceProperties
		{
			get
			{
				return _instanceProperties;
			}
		}
		/// <summary>
		/// Reading this property has side effects. It writes the chosen definition into the clone,
		/// turns a whitespace-only label into an empty string, and flushes pending adapter edits
		/// into the clone's Properties. Every read repeats this work.
		/// </summary>
		public DimensionInstance EditedDimensionInstance
		{
			get
			{
				_editedDimension.Definition = _selectedDimension;
				if (string.IsNullOrWhiteSpace(_editedDimension.DisplayName))
				{
					_editedDimension.DisplayName = string.Empty;
				}
				_instanceProperties.SaveChanges();
				return _editedDimension;
			}
		}
		public DelegateCommand OkCommand
		{
			get;
			private set;
		}
		public DelegateCommand SaveAsCopyCommand
		{
			get;
			private set;
		}
		public DelegateCommand ApplyCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// An instance whose clone has no Definition is treated as new. Otherwise its own label is
		/// dropped from the used set, so keeping the same label does not count as a clash. Example:
		/// editing "Width" with used labels {"WIDTH","HEIGHT"} leaves {"HEIGHT"}.
		/// </summary>
		public DimensionInstanceViewModel(DimensionInstance dimension, ILiveUpdater parentUpdater, ICollection<string> usedLabels, bool affectsPreview)
			: base(_dummyEntity, EditMode.None)
		{
			_affectsPreview = affectsPreview;
			if (usedLabels == null)
			{
				_usedLabels = new HashSet<string>();
			}
			else
			{
				_usedLabels = new HashSet<string>(usedLabels);
			}
			_owner = dimension.Owner;
			_originalDimension = dimension;
			_editedDimension = dimension.Clone() as DimensionInstance;
			_selectedDimension = _editedDimension.Definition;
			_parentUpdater = parentUpdater;
			if (_selectedDimension == null)
			{
				_isNewDimension = true;
			}
			else
			{
				_isNewDimension = false;
				if (!string.IsNullOrWhiteSpace(_editedDimension.DisplayName))
				{
					_usedLabels.Remove(_editedDimension.DisplayName.ToUpperInvariant());
				}
			}
			ICollection allEntities = _owner.GetAllEntities(typeof(DimensionDefinition));
			// Keyed by upper-cased display name, so the list is alphabetical and case-insensitive.
			// Two definitions differing only in case collapse into one, with the later one kept.
			// The default definition is left out.
			SortedDictionary<string, DimensionDefinition> sortedDictionary = new SortedDictionary<string, DimensionDefinition>();
			foreach (DimensionDefinition item in allEntities)
			{
				if (item.Id != DimensionDefinition.DefaultDefinitionId)
				{
					sortedDictionary[item.DisplayName.ToUpperInvariant()] = item;
				}
			}
			_dimensions = new List<DimensionDefinition>(sortedDictionary.Values);
			// A new instance preselects the first definition alphabetically. If there are none,
			// the selection stays null and OK is disabled unless this is the default instance.
			if (_selectedDimension == null && _dimensions.Count > 0)
			{
				_selectedDimension = _dimensions[0];
			}
			// The adapter wraps the edited instance's Properties; its edits reach them only when
			// EditedDimensionInstance calls SaveChanges.
			_instanceProperties = new PropertySetAdapter(_editedDimension.Properties, _owner);
			foreach (KeyValuePair<string, int> categoryPriority in DimensionInstance.CategoryPriorities)
			{
				_instanceProperties.SetCategoryPriority(categoryPriority.Key, categoryPriority.Value);
			}
			OkCommand = new DelegateCommand(OnCommitChanges, CanCommitChanges);
			SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
			ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
		}
		/// <summary>
		/// A definition must be chosen, except for the default instance, which may be committed
		/// without one.
		/// </summary>
		private bool CanCommitChanges(object parameter)
		{
			if (_selectedDimension != null)
			{
				return true;
			}
			return IsDefaultDimension;
		}
		private void OnCommitChanges(object parameter)
		{
			if (IsValid() && (_selectedDimension != null || IsDefaultDimension))
			{
				Close(closeResult: true);
			}
		}
		/// <summary>
		/// Disabled for new instances; otherwise it follows the same rule as OK.
		/// </summary>
		private bool CanExecuteSaveAs(object parameter)
		{
			if (!_isNewDimension)
			{
				return CanCommitChanges(parameter);
			}
			return false;
		}
		private void OnSaveAs(object parameter)
		{
			// Unlike OK and Apply, this requires a definition even for the default instance.
			if (IsValid() && _selectedDimension != null)
			{
				_editedDimension.SaveAs();
				Close(closeResult: true);
			}
		}
		/// <summary>
		/// Apply is offered only when the dialog affects the preview, and then under the same rule
		/// as OK.
		/// </summary>
		private bool CanExecuteApply(object parameter)
		{
			if (_affectsPreview)
			{
				return CanCommitChanges(parameter);
			}
			return false;
		}
		private void OnApply(object parameter)
		{
			if (IsValid() && (_selectedDimension != null || IsDefaultDimension))
			{
				// Reading EditedDimensionInstance flushes the edits first. The first Apply on a
				// new instance sends Create. The flag is then cleared, so later Applies send Save
				// and the title and help context switch to edit mode.
				_parentUpdater.SaveLiveChanges(EditedDimensionInstance, _isNewDimension ? LiveUpdateAction.Create : LiveUpdateAction.Save);
				_isNewDimension = false;
				_hasAppliedUpdates = true;
				OnNonEntityPropertyChanged("HasAppliedUpdates");
				OnNonEntityPropertyChanged("WindowTitle");
				OnNonEntityPropertyChanged("CancelButtonText");
				OnNonEntityPropertyChanged("HelpContext");
			}
		}
		/// <summary>
		/// Old errors are cleared first, so only the rules broken now are reported. For the default
		/// instance, rights depend on the default DiagramStyle existing and being editable by the
		/// current user, and the label check is skipped. For other instances, rights come from the
		/// parent updater, and a label passes if it is blank or not in the used set.
		/// </summary>
		private bool IsValid()
		{
			Errors.Clear();
			bool flag;
			bool flag2;
			if (_editedDimension.Id == DimensionInstance.DefaultInstanceId)
			{
				flag = (_owner.TryGetEntity(typeof(DiagramStyle), DiagramStyle.DefaultId, out SettingEntity entity) && _owner.CanEditEntity(entity, SecurityContext.Instance.IsLormeNixUser));
				flag2 = true;
			}
			else
			{
				flag = _parentUpdater.CanParentUpdate;
				flag2 = (string.IsNullOrWhiteSpace(_editedDimension.DisplayName) || !_usedLabels.Contains(_editedDimension.DisplayName.ToUpperInvariant()));
			}
			if (!flag)
			{
				Errors.Add(FrameImageSettingsHelper.CreateLormeNixOwnershipViolation(Entity, typeof(DimensionInstance).Name, null));
			}
			if (!flag2)
			{
				Errors.Add(new BrokenRule(Entity, "DimensionLabel", "FrameImage_DimensionInstance_LabelInUse"));
			}
			// True only when neither rule was added.
			return Errors.Count < 1;
		}
		/// <summary>
		/// Cancelling is always allowed; closing with a result defers to the base class.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			if (!closeResult)
			{
				return true;
			}
			return base.CanClose(closeResult);
		}
	}
	/// <summary>Internal class representing a dimension point.</summary>
	internal class DimensionPointEntity : SettingEntity
	{
		/// <summary>
		/// Set once in the constructor; the display name is derived from its PointId.
		/// </summary>
		private DimensionPointStyle _pointStyle;
		/// <summary>Gets the dimension point settings object represented by this entity</summary>
		public DimensionPointStyle DimensionPoint
		{
			get
			{
				return _pointStyle;
			}
		}
		/// <summary>Initializes a new instance of the DimensionPointEntity</summary>
		/// <param name="pointStyle">The dimension point settings object represented by this entity</param>
		/// <param name="owner">The database the entity is associated with</param>
		public DimensionPointEntity(DimensionPointStyle pointStyle, ISettingsDatabase owner)
			: base(owner)
		{
			_pointStyle = pointStyle;
			base.DisplayName = pointStyle.PointId.ToString();
		}
		/// <summary>
		/// The entity exists only in memory, so XML writing and reading both throw.
		/// </summary>
		protected override void SerializeProperties(System.Xml.XmlWriter writer)
		{
			throw new NotSupportedException();
		}
		protected override bool DeserializeProperty(System.Xml.XmlReader reader)
		{
			throw new NotSupportedException();
		}
	}
	/// <summary>
	/// Edits a clone of a DimensionPointStyle. A point whose PointId is FramePoint.None is the
	/// default point; its position cannot change and it is never treated as new.
	/// </summary>
	public class DimensionPointViewModel : BaseViewModel<ReportingSettings>
	{
		/// <summary>
		/// Built once by the static constructor: every point except None, sorted by name.
		/// _defaultPoints holds only the None entry.
		/// </summary>
		private static readonly NamedSelectFromValue[] _availablePoints;
		private static readonly NamedSelectFromValue[] _defaultPoints;
		private static ReportingSettings _dummyEntity;
		private bool _isDefaultPoint;
		private bool _isNewPoint;
		private bool _savedAsCopy;
		private bool _hasAppliedUpdates;
		private bool _affectsPreview;
		private ILiveUpdater _parentUpdater;
		private ISettingsDatabase _database;
		private DimensionPointStyle _editedPoint;
		private PropertySetAdapter _pointProperties;
		private PropertySetAdapter _styleProperties;
		public bool CanSaveAs
		{
			get
			{
				if (!_isNewPoint)
				{
					return !_isDefaultPoint;
				}
				return false;
			}
		}
		public bool SavedAsCopy
		{
			get
			{
				return _savedAsCopy;
			}
		}
		public string WindowTitle
		{
			get
			{
				if (_isDefaultPoint)
				{
					return ReportingResourceHelper.GetResourceString("FrameImage_DimensionPoint_EditDefaultsTitle");
				}
				if (_isNewPoint)
				{
					return ReportingResourceHelper.GetResourceString("FrameImage_DimensionPoint_NewTitle");
				}
				return ReportingResourceHelper.GetResourceString("FrameImage_DimensionPoint_EditTitle");
			}
		}
		public NamedSelectFromValue[] AvailablePoints
		{
			get
			{
				if (!_isDefaultPoint)
				{
					return _availablePoints;
				}
				return _defaultPoints;
			}
		}
		public bool IsDefaultPoint
		{
			get
			{
				return _isDefaultPoint;
			}
		}
		/// <summary>
		/// Ignored for the default point. A real change moves the clone, then drops the cached
		/// point adapter so the next read of PointProperties wraps the new options.
		/// </summary>
		public FramePoint Position
		{
			get
			{
				return _editedPoint.PointId;
			}
			set
			{
				if (_editedPoint.PointId != value && !_isDefaultPoint)
				{
					_editedPoint.UpdatePosition(value);
					_pointProperties = null;
					OnNonEntityPropertyChanged("Position");
					OnNonEntityPropertyChanged("PointProperties");
				}
			}
		}
		/// <summary>
		/// Created lazily, and rebuilt after each position change.
		/// </summary>
		public PropertySetAdapter PointProperties
		{
			get
			{
				if (_pointProperties == null)
				{
					_pointProperties = new PropertySetAdapter(_editedPoint.PointOptions, _database);
				}
				return _pointProperties;
			}
		}
		public PropertySetAdapter StyleProperties
		{
			get
			{
				return _styleProperties;
			}
		}
		/// <summary>
		/// Flushes the point adapter only if it was created and this is not the default point. The
		/// style adapter is always flushed. Reading this property therefore commits pending edits
		/// to the clone.
		/// </summary>
		public DimensionPointStyle EditedDimensionPoint
		{
			get
			{
				if (!_isDefaultPoint && _pointProperties != null)
				{
					_pointProperties.SaveChanges();
				}
				_styleProperties.SaveChanges();
				return _editedPoint;
			}
		}
		public bool HasAppliedUpdates
		{
			get
			{
				return _hasAppliedUpdates;
			}
		}
		public string CancelButtonText
		{
			get
			{
				return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel");
			}
		}
		public string HelpContext
		{
			get
			{
				if (_isDefaultPoint)
				{
					return "Defaults";
				}
				if (_isNewPoint)
				{
					return "New";
				}
				return "Edit";
			}
		}
		public DelegateCommand OkCommand
		{
			get;
			private set;
		}
		public DelegateCommand SaveAsCopyCommand
		{
			get;
			private set;
		}
		public DelegateCommand ApplyCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// Sorts points by upper-cased display name; names differing only in case collapse, with
		/// the later one kept. If the metadata has no None point, _defaultPoints stays null.
		/// </summary>
		static DimensionPointViewModel()
		{
			_dummyEntity = new ReportingSettings();
			SortedDictionary<string, NamedSelectFromValue> sortedDictionary = new SortedDictionary<string, NamedSelectFromValue>();
			foreach (FramePointInfo point in FramePointMetadata.Points)
			{
				if (point.Id == FramePoint.None)
				{
					_defaultPoints = new NamedSelectFromValue[1]
					{
						new NamedSelectFromValue(point.DisplayName, (object)point.Id)
					};
					continue;
				}
				NamedSelectFromValue namedSelectFromValue = new NamedSelectFromValue(point.DisplayName, (object)point.Id);
				string key = namedSelectFromValue.Name.ToUpperInvariant();
				sortedDictionary[key] = namedSelectFromValue;
			}
			_availablePoints = new NamedSelectFromValue[sortedDictionary.Count];
			int num = 0;
			foreach (NamedSelectFromValue value in sortedDictionary.Values)
			{
				_availablePoints[num++] = value;
			}
		}
		public DimensionPointViewModel(DimensionPointStyle dimensionPoint, ISettingsDatabase database, ILiveUpdater parentUpdater, bool isNew, bool affectsPreview)
			: base(_dummyEntity, EditMode.None)
		{
			_database = database;
			_parentUpdater = parentUpdater;
			// Later edits go to this clone, made against the given database.
			_editedPoint = dimensionPoint.Clone(database);
			_affectsPreview = affectsPreview;
			// For a None point the isNew argument is ignored, so the default point always opens in
			// edit mode.
			if (dimensionPoint.PointId == FramePoint.None)
			{
				_isNewPoint = false;
				_isDefaultPoint = true;
			}
			else
			{
				_isNewPoint = isNew;
				_isDefaultPoint = false;
			}
			// The style adapter and the lazily built point adapter both wrap
			// _editedPoint.PointOptions, each with its own category settings.
			_styleProperties = new PropertySetAdapter(_editedPoint.PointOptions, _database);
			foreach (KeyValuePair<string, int> styleCategoryPriority in DimensionPointStyle.StyleCategoryPriorities)
			{
				_styleProperties.SetCategoryPriority(styleCategoryPriority.Key, styleCategoryPriority.Value);
			}
			// OK and Save As have no can-execute predicate; only Apply is gated.
			OkCommand = new DelegateCommand(OnCommitChanges);
			SaveAsCopyCommand = new DelegateCommand(OnSaveAs);
			ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
		}
		private void OnCommitChanges(object parameter)
		{
			if (IsValid())
			{
				_savedAsCopy = false;
				Close(closeResult: true);
			}
		}
		private void OnSaveAs(object parameter)
		{
			if (IsValid())
			{
				// Records that the result should be treated as a copy; OK and Apply reset it to
				// false.
				_savedAsCopy = true;
				Close(closeResult: true);
			}
		}
		public bool CanExecuteApply(object parameter)
		{
			return _affectsPreview;
		}
		private void OnApply(object parameter)
		{
			if (IsValid())
			{
				// EditedDimensionPoint flushes the adapters. A further clone of the result is
				// wrapped as a DimensionPointEntity before it is handed to the updater.
				DimensionPointEntity entity = new DimensionPointEntity(EditedDimensionPoint.Clone(_database), _database);
				_parentUpdater.SaveLiveChanges(entity, _isNewPoint ? LiveUpdateAction.Create : LiveUpdateAction.Save);
				// After the first Apply the point is no longer new, so CanSaveAs can become true;
				// that is why CanSaveAs is announced with the other properties.
				_isNewPoint = false;
				_hasAppliedUpdates = true;
				_savedAsCopy = false;
				OnNonEntityPropertyChanged("CanSaveAs");
				OnNonEntityPropertyChanged("SavedAsCopy");
				OnNonEntityPropertyChanged("WindowTitle");
				OnNonEntityPropertyChanged("HasAppliedUpdates");
				OnNonEntityPropertyChanged("CancelButtonText");
				OnNonEntityPropertyChanged("HelpContext");
			}
		}
		/// <summary>
		/// For the default point, a missing default DiagramStyle counts as editable; the instance
		/// dialog rejects that case. Other points take their rights from the parent updater. There
		/// is no label check.
		/// </summary>
		private bool IsValid()
		{
			bool flag;
			if (IsDefaultPoint)
			{
				if (_database.TryGetEntity(typeof(DiagramStyle), DiagramStyle.DefaultId, out SettingEntity entity))
				{
					flag = _database.CanEditEntity(entity, SecurityContext.Instance.IsLormeNixUser);
				}
				else
				{
					flag = true;
				}
			}
			else
			{
				flag = _parentUpdater.CanParentUpdate;
			}
			Errors.Clear();
			if (!flag)
			{
				Errors.Add(FrameImageSettingsHelper.CreateLormeNixOwnershipViolation(Entity, typeof(DimensionPointStyle).Name, null));
			}
			return Errors.Count < 1;
		}
		/// <summary>
		/// As in the instance dialog, only closing with a result is checked.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			if (!closeResult)
			{
				return true;
			}
			return base.CanClose(closeResult);
		}
	}
	/// <summary>Internal entity class representing a dimension set</summary>
	internal class DimensionSetEntity : SettingEntity
	{
		/// <summary>
		/// Holds the given set as is; unlike the point entity, no display name is assigned.
		/// </summary>
		private DimensionSet _dimensions;
		/// <summary>Gets the DimensionSet entity represented by this</summary>
		public DimensionSet Dimensions
		{
			get
			{
				return _dimensions;
			}
		}
		/// <summary>Initializes a new instance of the DimensionSetEntity</summary>
		/// <param name="dimensionSet">The dimension set represnted by this entity</param>
		/// <param name="owner">The database the entity is associated with</param>
		public DimensionSetEntity(DimensionSet dimensionSet, ISettingsDatabase owner)
			: base(owner)
		{
			_dimensions = dimensionSet;
		}
		/// <summary>
		/// In-memory wrapper only: XML writing and reading both throw NotSupportedException.
		/// </summary>
		protected override void SerializeProperties(System.Xml.XmlWriter writer)
		{
			throw new NotSupportedException();
		}
		protected override bool DeserializeProperty(System.Xml.XmlReader reader)
		{
			throw new NotSupportedException();
		}
	}
}
