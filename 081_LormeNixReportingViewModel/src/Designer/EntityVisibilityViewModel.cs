using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessExceptions;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.BusinessManagers.Utilities;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Viewer;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// View model for the Reporting Entity Visibility window.
	/// </summary>
	public class EntityVisibilityViewModel : BaseViewModel
	{
		#region Private fields.

		private ICommand _okCommand;
		private bool _isRunningAsLormeNixUser;
		private bool _displayLocalizedNames;
		private ItemTypeDescriptor _selectedEntityType;
		private List<ILormeNixOwnedWrapper> _selectedEntities;
		private Dictionary<string, List<ILormeNixOwnedWrapper>> _cachedEntities;
		private ItemTypeDescriptor[] _allowedEntityTypes;

		#endregion

		#region Properties.

		/// <summary>
		/// Gets whether this user has LormeNix privileges.
		/// </summary>
		public bool IsRunningAsLormeNixUser
		{
			get { return _isRunningAsLormeNixUser; }
		}

		/// <summary>
		/// Gets or sets whether entities should be displayed with localized names.
		/// </summary>
		public bool DisplayLocalizedNames
		{
			get { return _displayLocalizedNames; }
			set { UpdateNonEntityProperty("DisplayLocalizedNames", ref _displayLocalizedNames, value); }
		}

		/// <summary>
		/// Gets or sets the currently selected Entity Type.
		/// </summary>
		public ItemTypeDescriptor SelectedEntityType
		{
			get { return _selectedEntityType; }
			set
			{
				if (_selectedEntityType != value)
				{
					_selectedEntityType = value;
					OnNonEntityPropertyChanged("SelectedEntityType");

					OnEntityTypeUpdated();
				}
			}
		}

		/// <summary>
		/// Gets the list of Entity Types.
		/// </summary>
		public IEnumerable<ItemTypeDescriptor> EntityTypes
		{
			get { return _allowedEntityTypes; }
		}

		/// <summary>
		/// Gets the Entities for the selected Entity Type.
		/// </summary>
		public ICollection<ILormeNixOwnedWrapper> Entities
		{
			get { return _selectedEntities; }
		}

		/// <summary>
		/// Gets the command to accept the current options.
		/// </summary>
		public ICommand OkCommand
		{
			get
			{
				if (_okCommand == null)
				{
					_okCommand = new OkCmd(this);
				}

				return _okCommand;
			}
		}

		#endregion

		#region Constructors.

		/// <summary>
		/// The class constructor.
		/// </summary>
		public EntityVisibilityViewModel()
		{
			_isRunningAsLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

			// Update the cached Entity lists.
			_cachedEntities = new Dictionary<string, List<ILormeNixOwnedWrapper>>();

			// Show the Entity Types for the selected user's privilege level.
			_allowedEntityTypes = InitialiseEntityTypes();

			// Set a default value for the Selected Entity Type.
			SelectedEntityType = _allowedEntityTypes[0];
		}

		#endregion

		#region Public Methods.

		/// <summary>
		/// Commit any changes made.
		/// </summary>
		/// <returns>True if changes were made otherwise false if not.</returns>
		public bool CommitChanges()
		{
			bool forceStyleManagerRefresh = false;
			bool flushFrameImageSettingsCache = false;

			List<ChangedEntity> allChanges = new List<ChangedEntity>();

			// Properly handle the multiple frame image setting descriptors, they have to be processed as a group (context).
			FrameImageSettingEntityDescriptor allFrameImageSettingDescriptor = null;
			List<ILormeNixOwnedWrapper> allFrameImageSettings = null;
			foreach (ItemTypeDescriptor desc in _allowedEntityTypes)
			{
				List<ILormeNixOwnedWrapper> cacheEntities;
				// Only types the user actually opened are in the cache. Types never shown add no
				// changes.
				if (_cachedEntities.TryGetValue(desc.EntityTypeKey, out cacheEntities))
				{
					FrameImageSettingEntityDescriptor frameImageSettingDesc = desc as FrameImageSettingEntityDescriptor;
					if (frameImageSettingDesc != null)
					{
						// The first frame-image descriptor that has cached items becomes the one
						// that saves the group. It is guaranteed to hold the shared context,
						// because displaying it either created that context or received it.
						if (allFrameImageSettingDescriptor == null)
						{
							allFrameImageSettingDescriptor = frameImageSettingDesc;
							allFrameImageSettings = new List<ILormeNixOwnedWrapper>();
						}

						allFrameImageSettings.AddRange(cacheEntities);
					}
					else
					{
						allChanges.AddRange(desc.GetChanges(cacheEntities));
					}

					// Any opened type, not only a frame-image type, marks the frame-image cache
					// for flushing.
					if (!flushFrameImageSettingsCache)
					{
						flushFrameImageSettingsCache = true;
					}
				}

				// MemberDiagramStyleObject is only in the list for vendor users. When it is, the
				// flush flag is set even if that type was never opened.
				if (desc.EntityType == typeof(MemberDiagramStyleObject))
				{
					flushFrameImageSettingsCache = true;
				}

				// Check to see if Report styles has been changed.
				if (desc.EntityType == typeof(StyleInstance))
				{
					forceStyleManagerRefresh = true;
				}
			}

			// If no frame-image type was opened, or none had items, the group is skipped entirely.
			if ((allFrameImageSettings != null) && (allFrameImageSettings.Count > 0))
			{
				allChanges.AddRange(allFrameImageSettingDescriptor.GetChanges(allFrameImageSettings));
			}

			// With no changes at nothing is sent for validation, and the method still reports
			// success so the dialog can close.
			if (allChanges.Count > 0)
			{
				ChangedEntity[] changesArray = allChanges.ToArray();

				// Check whether there are any broken rules.
				if (BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog
					(ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().UpdateChanges(changesArray, null), "EntityVisibility_BrokenRulesTitle"))
				{
					return false;
				}

				// The notifications go out only after a successful save, so listeners reload the
				// saved state.
				if (forceStyleManagerRefresh)
				{
					// Inform the styles manager.
					DesignStyleManager.FireSharedStylesChanged();
				}

				if (flushFrameImageSettingsCache)
				{
					// Inform the frame and member image settings manager, they cached the original setting entities.
					FrameImageSettingsManager.FlushCache();
				}

				return true;
			}

			return true;
		}

		#endregion

		#region Private Methods.

		/// <summary>
		/// Intialise the available Entity Types, for the currently logged on user's privilege level.
		/// </summary>
		private ItemTypeDescriptor[] InitialiseEntityTypes()
		{
			// Order here defines the order in the initial combo. Reordering here is unusual as the value saved for the user is the index in the array.
			ItemTypeDescriptor[] allDescriptors = new ItemTypeDescriptor[]
                {
                    new EntityTypeDescriptor(typeof(OutputScheme), typeof(SchemeEntityWrapper), true),
                    new EntityTypeDescriptor(typeof(SchemeCategory), typeof(SchemeCategoryWrapper), true),
                    new EntityTypeDescriptor(typeof(ReportDefinition), typeof(ReportEntityWrapper), true),
                    new EntityTypeDescriptor(typeof(ReportDefinitionCategory), typeof(ReportCategoryWrapper), true),
                    new EntityTypeDescriptor(typeof(ReportBlock), typeof(ReportBlockWrapper), true),
                    new EntityTypeDescriptor(typeof(ReportBlockCategory), typeof(ReportBlockCategoryWrapper), true),
                    new EntityTypeDescriptor(typeof(ReportingOutputTaskGallery), typeof(LormeNixOwnedListEntityWrapper), false),
                    new SharedImageTypeDescriptor(),
					new EntityTypeDescriptor(typeof(SharedImageCategory), typeof(SharedImageCategoryWrapper), false),
                    new EntityTypeDescriptor(typeof(ReportingRequiredPageSize), typeof(LormeNixOwnedListEntityWrapper), false),
                    new EntityTypeDescriptor(typeof(ReportingUnitSet), typeof(LormeNixOwnedListEntityWrapper), false),
                    new ParameterDefinitionTypeDescriptor(true),
                    new ParameterDefinitionTypeDescriptor(false),
                    new StyleTypeDescriptor(),
                    new CriDefinitionTypeDescriptor(),
                    new EntityTypeDescriptor(typeof(ReportingLanguage), typeof(LormeNixOwnedListEntityWrapper), false),
                    new ReportTranslationDescriptor(),
					new BlockTranslationDescriptor(),
				};
			// The capacity is a sizing hint. Vendor users get 7 extra descriptors: 6 frame-image
			// descriptors and 1 member-image descriptor.
			int allowed = allDescriptors.Length;
			if (IsRunningAsLormeNixUser)
			{
				allowed += 7;
			}

			List<ItemTypeDescriptor> allowedDescriptors = new List<ItemTypeDescriptor>(allowed);
			foreach (ItemTypeDescriptor desc in allDescriptors)
			{
				// Other users see only the types that support activation. Every
				// EntityTypeDescriptor passes this test; custom report items and styles are
				// vendor-only.
				if (IsRunningAsLormeNixUser || desc.HasActivation)
				{
					allowedDescriptors.Add(desc);
				}
			}

			// LormeNix privileges only.
			if (IsRunningAsLormeNixUser)
			{
				// Order here defines the order in the initial combo. Reordering here is unusual as the value saved for the user is the index in the array.
				FrameImageSettingEntityDescriptor[] frameImageSettingDescriptors = new FrameImageSettingEntityDescriptor[]
					{ 
						new FrameImageSettingEntityDescriptor(typeof(DiagramStyleObject)),
						new FrameImageSettingEntityDescriptor(typeof(ViewportDefinitionObject)),
						new FrameImageSettingEntityDescriptor(typeof(DimensionDefinitionObject)),
						new FrameImageSettingEntityDescriptor(typeof(MemberTextStyleObject)),						
						new FrameImageSettingEntityDescriptor(typeof(ColourSchemeObject)),						
						new FrameImageSettingEntityDescriptor(typeof(NamedColourObject))						
					};
				foreach (FrameImageSettingEntityDescriptor desc in frameImageSettingDescriptors)
				{
					// Give the descriptor a reference to all relevant descriptors for a given context, so if it happens to be
					// the descriptor instance that creates the context it can complete the task.
					desc.RelatedDescriptors = frameImageSettingDescriptors;
					allowedDescriptors.Add(desc);
				}

				allowedDescriptors.Add(new MemberImageSettingEntityDescriptor(typeof(MemberDiagramStyleObject)));
			}

			return allowedDescriptors.ToArray();
		}

		/// <summary>
		/// Update the view when a new Entity Type has been selected.
		/// </summary>
		private void OnEntityTypeUpdated()
		{
			string key = _selectedEntityType.EntityTypeKey;

			// Update the displayed entities for the selected type.
			List<ILormeNixOwnedWrapper> entities;
			// EntityTypeKey must be unique among the allowed descriptors. A duplicate would make
			// two types share one cached list.
			if (!_cachedEntities.TryGetValue(key, out entities))
			{
				// Get the entities, initialising all values for the wrapper.
				entities = _selectedEntityType.GetItems();

				// A null result is replaced by an empty list, so the view always binds to a
				// collection.
				if (entities == null)
				{
					entities = new List<ILormeNixOwnedWrapper>();
				}
				else
				{
					// This sort uses the wrappers' CompareTo, which orders by Summary without
					// regard to case.
					entities.Sort();
				}

				// Cache for later retrieval.
				_cachedEntities.Add(key, entities);
			}

			// The change notification is raised only when a different list instance is shown.
			if (entities != _selectedEntities)
			{
				_selectedEntities = entities;
				OnNonEntityPropertyChanged("Entities");
			}
		}

		/// <summary>
		/// Called when a service locator wishes to verify if the WPF window is allowed to close.
		/// </summary>
		/// <param name="closeResult">A value indicating whether the user wishes to close the window when they click the OK button or if he cancels.</param>
		/// <returns>True if the window is allowed to close, false otherwise.</returns>
		public override bool CanClose(bool closeResult)
		{
			// Only update values if the user confirmed his intent
			if (closeResult == false)
			{
				return true;
			}

			return base.CanClose(closeResult);
		}

		#endregion

		#region Inner types.

		/// <summary>
		/// Base class for the Entity wrapper.
		/// </summary>
		public abstract class BaseWrapper : ILormeNixOwnedWrapper
		{
			#region Private fields.

			private bool _isVisible;
			private bool _isUserDefined;

			#endregion

			#region Properties.

			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			public abstract bool WasVisible { get; }

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			public abstract bool WasUserDefined { get; }

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public virtual SharedImage Image
			{
				get { return null; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public abstract string Summary { get; }

			/// <summary>
			/// Gets the Entity localized summary.
			/// </summary>
			public virtual string LocalizedSummary
			{
				get { return Summary; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public virtual string Description
			{
				get { return string.Empty; }
            }

			/// <summary>
			/// Gets the Entity localized description.
			/// </summary>
			public virtual string LocalizedDescription
			{
				get { return Description; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity has a description.
			/// </summary>
			public bool HasDescription
			{
				// A null description and an empty one both count as no description.
				get { return !string.IsNullOrEmpty(Description); }
			}

			/// <summary>
			/// Gets a value indicating whether this entity has a localized description.
			/// </summary>
			public virtual bool HasLocalizedDescription
			{
				get { return HasDescription; }
			}

			/// <summary>
			/// Gets or sets a value indicating whether this entity should be visible.
			/// </summary>
			public bool IsVisible
			{
				get
				{
					return _isVisible;
				}
				set
				{
					if (_isVisible != value)
					{
						_isVisible = value;
						OnPropertyChanged("IsVisible");
					}
				}
			}

			/// <summary>
			/// Gets or sets a value indicating whether this entity should be user defined.
			/// </summary>
			public bool IsUserDefined
			{
				get
				{
					return _isUserDefined;
				}
				set
				{
					if (_isUserDefined != value)
					{
						_isUserDefined = value;
						OnPropertyChanged("IsUserDefined");
					}
				}
			}

			/// <summary>
			/// Gets a value indicating whether this entity has been modified.
			/// </summary>
			public bool IsModified
			{
				// A wrapper counts as modified only while it differs from the entity's loaded
				// state. Toggling a value twice returns it to unmodified.
				get { return ((_isVisible != WasVisible) || (_isUserDefined != WasUserDefined)); }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public BaseWrapper()
			{
			}

			#endregion

			#region Public Methods.

			/// <summary>
			/// Initialise the properties of this instance from the wrapped entity.
			/// </summary>
			public virtual void Initialise()
			{
				// The current values start equal to the original ones, so nothing is modified
				// until the user changes something.
				_isVisible = WasVisible;
				_isUserDefined = WasUserDefined;
			}

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			public abstract object ApplyChanges();

			#endregion

			#region Private Methods.

			/// <summary>
			/// Called when a property is changed to fire its change event handler.
			/// </summary>
			/// <param name="propertyName">Name of the property changed.</param>
			protected void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
				}
			}

			#endregion

            #region Events

			/// <summary>
			/// Event that is fired when a property value changes.
			/// </summary>
			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

			#endregion

			#region IComparable<ViewModel.ILormeNixOwnedWrapper> Methods

			/// <summary>
			/// Ordering is case-insensitive in the current UI culture, and it is what List.Sort
			/// uses for the displayed lists.
			/// </summary>
			public int CompareTo(ILormeNixOwnedWrapper other)
			{
				return string.Compare(Summary, other.Summary, true, CultureInfo.CurrentUICulture);
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for LormeNix owned entities.
		/// </summary>
		public abstract class BaseLormeNixOwnedEntityWrapper : BaseWrapper
		{
			#region Private fields.

			private BaseEntity _entity;

			#endregion

			#region Properties.

			/// <summary>
			/// Gets the entity wrapped by this instance.
			/// </summary>
			public BaseEntity Entity
			{
				get { return _entity; }
			}

			#endregion

			#region Constructor.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public BaseLormeNixOwnedEntityWrapper(BaseEntity entity)
			{
				_entity = entity;
			}

			#endregion

			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets a value indicating whether this entity can be edited.
			/// </summary>
			public virtual bool IsAllowed
			{
				get { return true; }
			}

			/// <summary>
			/// Gets the Entity localized summary.
			/// </summary>
			public override string LocalizedSummary
			{
				get
				{
					ILocalizableEntity localizable = _entity as ILocalizableEntity;
					if (localizable != null)
					{
						return localizable.UiName;
					}

					return base.LocalizedSummary;
				}
			}

			/// <summary>
			/// Gets the Entity localized description.
			/// </summary>
			public override string LocalizedDescription
			{
				get
				{
					ILocalizableEntity localizable = _entity as ILocalizableEntity;
					if (localizable != null)
					{
						return localizable.UiDescription;
					}

					return base.LocalizedDescription;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this entity has a localized description.
			/// </summary>
			public override bool HasLocalizedDescription
			{
				get
				{
					ILocalizableEntity localizable = _entity as ILocalizableEntity;
					if (localizable != null)
					{
						// For localizable entities, the localized text decides this, not the plain
						// Description.
						return !string.IsNullOrEmpty(localizable.UiDescription);
					}

					return base.HasLocalizedDescription;
				}
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for LormeNix owned entities.
		/// </summary>
		private abstract class LormeNixOwnedEntityWrapper : BaseLormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			public override bool WasVisible
			{
				// The entity must be a BaseLormeNixOwnedEntity. The wrapper's constructor only
				// accepts that type.
				get { return (Entity as BaseLormeNixOwnedEntity).IsActive; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			public override bool WasUserDefined
			{
				get { return (Entity as BaseLormeNixOwnedEntity).IsUserDefined; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity can be edited.
			/// </summary>
			public override bool IsAllowed
			{
				get { return (Entity as BaseLormeNixOwnedEntity).IsAllowed; }
			}

			#endregion

			#region Constructor.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public LormeNixOwnedEntityWrapper(BaseLormeNixOwnedEntity entity)
				: base(entity)
			{
			}

			#endregion

			#region IWrapper Methods.

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			public override object ApplyChanges()
			{
				// A clone is returned, so the original stays available as the baseline for
				// computing the changes.
				BaseLormeNixOwnedEntity result = Entity.Clone() as BaseLormeNixOwnedEntity;
				result.IsActive = IsVisible;
				result.IsUserDefined = IsUserDefined;

				return result;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation that represents BaseLormeNixOwnedListEntity instances.
		/// </summary>
		private class LormeNixOwnedListEntityWrapper : BaseLormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			public override bool WasVisible
			{
				get { return (Entity as BaseLormeNixOwnedListEntity).IsActive; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			public override bool WasUserDefined
			{
				get { return (Entity as BaseLormeNixOwnedListEntity).IsUserDefined; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as BaseLormeNixOwnedListEntity).DisplayName; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as BaseLormeNixOwnedListEntity).Description; }
			}

			#endregion

			#region Constructor.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public LormeNixOwnedListEntityWrapper(BaseLormeNixOwnedListEntity entity)
				: base(entity)
			{
			}

			#endregion

			#region IWrapper Methods.

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			public override object ApplyChanges()
			{
				// As above, the clone keeps the original intact for the change comparison.
				BaseLormeNixOwnedListEntity result = Entity.Clone() as BaseLormeNixOwnedListEntity;
				result.IsActive = IsVisible;
				result.IsUserDefined = IsUserDefined;

				return result;
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for OutputScheme entities.
		/// </summary>
		private class SchemeEntityWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return (Entity as OutputScheme).SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as OutputScheme).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as OutputScheme).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public SchemeEntityWrapper(OutputScheme scheme)
				: base(scheme)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for SchemeCategory entities.
		/// </summary>
		private class SchemeCategoryWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return (Entity as SchemeCategory).SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as SchemeCategory).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as SchemeCategory).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public SchemeCategoryWrapper(SchemeCategory category)
				: base(category)
			{
            }

			#endregion
		}

		/// <summary>
		/// Wrapper for ReportDefinition entities.
		/// </summary>
		private class ReportEntityWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return (Entity as ReportDefinition).SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as ReportDefinition).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as ReportDefinition).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public ReportEntityWrapper(ReportDefinition report)
				: base(report)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for ReportDefinitionCategory entities.
		/// </summary>
		private class ReportCategoryWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return (Entity as ReportDefinitionCategory).SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as ReportDefinitionCategory).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as ReportDefinitionCategory).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public ReportCategoryWrapper(ReportDefinitionCategory category)
				: base(category)
			{
			}

			#endregion
		}


		/// <summary>
		/// Wrapper for ReportBlock entities.
		/// </summary>
		private class ReportBlockWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return (Entity as ReportBlock).SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as ReportBlock).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as ReportBlock).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public ReportBlockWrapper(ReportBlock reportBlock)
				: base(reportBlock)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for ReportBlockCategory entities.
		/// </summary>
		private class ReportBlockCategoryWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return (Entity as ReportBlockCategory).SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as ReportBlockCategory).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as ReportBlockCategory).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public ReportBlockCategoryWrapper(ReportBlockCategory category)
				: base(category)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for SharedImage entities.
		/// </summary>
		private class SharedImageWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return Entity as SharedImage; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as SharedImage).Name; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public SharedImageWrapper(SharedImage image)
				: base(image)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for SharedImageCategory entities.
		/// </summary>
		private class SharedImageCategoryWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as SharedImageCategory).Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return (Entity as SharedImageCategory).Description; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public SharedImageCategoryWrapper(SharedImageCategory category)
				: base(category)
			{
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for ParameterDefinition entities.
		/// </summary>
		private class ParameterDefinitionWrapper : LormeNixOwnedEntityWrapper
		{
			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return (Entity as ReportParameterDefinition).Name; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public ParameterDefinitionWrapper(ReportParameterDefinition parameterDef)
				: base(parameterDef)
			{
			}

			#endregion
		}

		/// <summary> Wrapper for CriDefinition entities.
		/// </summary>
		private class CriDefinitionWrapper : BaseWrapper
		{
			#region Private fields.

			private const double GalleryImageWidth = 24.0;
			private const double GalleryImageHeight = 24.0;

			private CustomReportItemEntry _criDefinition;
			private SharedImage _image;

			#endregion

			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			public override bool WasVisible
			{
				// CRI entries cannot be hidden here, so only a change of ownership marks one as
				// modified.
				get { return true; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			public override bool WasUserDefined
			{
				get { return !_criDefinition.IsLormeNix; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return _criDefinition.EntityDisplayName; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return _criDefinition.Description; }
			}


			/// <summary>
			/// Gets the Gallery Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return _image; }
			}

			#endregion

			#region Constructor.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public CriDefinitionWrapper(CustomReportItemEntry definition)
			{
				// The wrapper works on a clone. Loading the instance data and later applying
				// changes never touch the entry held by the CRI manager.
				_criDefinition = definition.CreateClone();
				// The gallery drawing is requested at 24 by 24. If loading fails, or no gallery
				// image is produced, the wrapper has no image.
				if (EntityCustomReportItemHelper.GetCriInstanceData(_criDefinition, GalleryImageWidth, GalleryImageHeight))
				{
					// Prepare the gallery image.
					if (_criDefinition.GalleryImage != null)
					{
						// Copy to a Visual so the Drawing may be scaled to the gallery image width and height.
						Drawing galleryImageDrawing = _criDefinition.GalleryImage;
						DrawingVisual visual = new DrawingVisual();
						using (DrawingContext drawingContext = visual.RenderOpen())
						{
							// A white 24 by 24 rectangle is drawn first. It fixes the bitmap
							// bounds and gives the drawing an opaque background.
							drawingContext.DrawRectangle(Brushes.White, null, new Rect(0, 0, GalleryImageWidth, GalleryImageHeight));
							drawingContext.DrawDrawing(galleryImageDrawing);
						}

						DrawingGroup drawing = visual.Drawing;

						// Any control with this drawing should share it.
						drawing.Freeze();
						byte[] bitmapData = WpfHelper.DrawingToBitmapData(drawing, (int)GalleryImageWidth, (int)GalleryImageHeight);
						_image = new SharedImage();
						_image.Name = _criDefinition.CriType;
						_image.ImageBytes = bitmapData;
						_image.ThumbnailBytes = bitmapData; // Use the same data since the image is already small.
						// The image only needs to exist in memory; it is never saved as a shared
						// image.
						_image.DataLocation = DataLocation.AbsolutePath;
					}
				}
				else
				{
					_image = null;
				}
			}

			#endregion

			#region BaseWrapper Method Overrides.

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			public override object ApplyChanges()
			{
				CustomReportItemEntry result = _criDefinition.CreateClone();

				// Only items that are not user defined count as LormeNix items.
				result.IsLormeNix = !IsUserDefined;

				return result;
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for StyleInstance entities.
		/// </summary>
		private class SharedStyleWrapper : BaseWrapper
		{
			#region Private fields.

			private StyleInstance _style;

			#endregion

			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return null; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get { return _style.Name; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return string.Empty; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			public override bool WasVisible
			{
				// Styles are always visible, so only a change of ownership counts as a
				// modification.
				get { return true; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			public override bool WasUserDefined
			{
				get { return _style.IsUserDefined; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public SharedStyleWrapper(StyleInstance style)
			{
				_style = style;
			}

			#endregion

			#region BaseWrapper Method Overrides.

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			public override object ApplyChanges()
			{
				// Only ownership is written back to the clone; visibility is not stored on styles.
				StyleInstance result = _style.Clone() as StyleInstance;
				result.IsUserDefined = this.IsUserDefined;

				return result;
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for Translation entities.
		/// </summary>
		private class TranslationWrapper : LormeNixOwnedEntityWrapper
		{
			#region Private fields.

			private ReportDefinition _report;
			private ReportBlock _block;

			#endregion

			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get 
				{
					if (_block != null)
					{
						return _block.SharedImage;
					}

					return _report.SharedImage;
				}
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				get 
				{  
					ReportTranslation translation = Entity as ReportTranslation;
					// The owner is the block when one was loaded, otherwise the report. For
					// example, report "Invoice" with locale "fr-FR" gives "Invoice (fr-FR)".
					string owner = (_block == null) ? _report.Name : _block.Name;
					return string.Format("{0} ({1})", owner, translation.Locale); 
				}
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get 
				{
					if (_block != null)
					{
						return _block.Description;
					}

					return _report.Description; 
				}
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public TranslationWrapper(ReportTranslation translation)
				: base(translation)
			{
				// A report id takes precedence over a block id. If both are null, neither the
				// report nor the block is loaded.
				if (translation.ReportDefinitionId != null)
				{
					_report = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(translation.ReportDefinitionId.Value);
				}
				else if (translation.ReportBlockId != null)
				{
					_block = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(translation.ReportBlockId.Value);
				}
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for TopXmlEntity entities.
		/// </summary>
		private class XmlSettingEntityWrapper : BaseWrapper
		{
			#region Private fields.

			private TopXmlEntity _entity;
			private string _cachedName;
			private string _cachedDesc;

			#endregion

			#region BaseWrapper Property Overrides

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			public override SharedImage Image
			{
				get { return null; }
			}

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			public override string Summary
			{
				// A name and description set by UpdateItemDescription replace the entity's own
				// text. Null means no override is in place.
				get { return _cachedName == null ? _entity.DisplayName : _cachedName; }
			}

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			public override string Description
			{
				get { return _cachedDesc == null ? _entity.DisplayDescription : _cachedDesc; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			public override bool WasVisible
			{
				// Drawing settings are always visible, so only ownership can change.
				get { return true; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			public override bool WasUserDefined
			{
				get { return _entity.IsUserDefined; }
			}

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public XmlSettingEntityWrapper(TopXmlEntity entity)
			{
				_entity = entity;
			}

			#endregion

            #region Protected Methods

			/// <summary>
			/// Update the description of the item.
			/// </summary>
			/// <param name="summary"></param>
			/// <param name="description"></param>
			protected void UpdateItemDescription(string summary, string description)
			{
				_cachedName = summary;
				_cachedDesc = description;
			}

			#endregion

			#region BaseWrapper Method Overrides.

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			public override object ApplyChanges()
			{
				// The setting is cloned, so the entity held in the shared context stays unchanged
				// until the context is saved.
				TopXmlEntity result = _entity.Clone() as TopXmlEntity;
				result.IsUserDefined = IsUserDefined;

				return result;
			}

			#endregion
		}

		/// <summary>
		/// Wrapper for FrameImageSetting entities.
		/// </summary>
		private class FrameImageSettingEntityWrapper : XmlSettingEntityWrapper
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public FrameImageSettingEntityWrapper(TopXmlEntity entity)
				: base(entity)
			{
				// The DimensionDefinition may have a string we can use for it's name.
				DimensionDefinitionObject dimDef = entity as DimensionDefinitionObject;
				// Only the default dimension definition gets resource-based text. All other
				// entries keep their own display name.
				if ((dimDef != null) && (dimDef.Id == FrameImageConstants.DefaultDimensionDefinitionId))
				{
					UpdateItemDescription(ReportingResourceHelper.GetResourceString("FrameImage_DimensionDefinition_DefaultName"),
														   ReportingResourceHelper.GetResourceString("FrameImage_DimensionDefinition_DefaultDescription"));
				}				
			}

			#endregion
		}

		internal class OkCmd : BaseCommand<EntityVisibilityViewModel>
		{
			#region Constructors.

			public OkCmd(EntityVisibilityViewModel viewModel)
				: base(viewModel)
			{
			}

			#endregion

			#region BaseCommand Method Overrides.

			/// <summary>
			/// Commit any changes and close.
			/// </summary>
			/// <param name="parameter">Ignored.</param>
			public override void Execute(object parameter)
			{
				if (ViewModel.CommitChanges())
				{
					ViewModel.Close(true);
				}
			}
			#endregion

		}

		/// <summary>
		/// Base class for describing an Entity Types.
		/// </summary>
		public abstract class ItemTypeDescriptor
		{
			#region Private fields.

			private string _entityTypeKey;
			private Type _entityType;
			private Type _wrapperType;
			private string _displayName;
			private bool _hasImage;
			private bool _hasActivation;

			#endregion

			#region Abstract Methods.

			/// <summary>
			/// Get the changes for the specified entities.
			/// </summary>
			/// <param name="wrappedItems">Entities to process.</param>
			/// <returns>Changes to entities.</returns>
			public abstract ICollection<ChangedEntity> GetChanges(List<ILormeNixOwnedWrapper> wrappedItems);

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public abstract List<ILormeNixOwnedWrapper> GetItems();

			#endregion

			#region Properties.

			/// <summary>
			/// Gets the key used to identify the entities for the selector.
			/// </summary>
			public string EntityTypeKey
			{
				get { return _entityTypeKey; }
                protected set { _entityTypeKey = value; }
			}

			/// <summary>
			/// Gets the type of entity.
			/// </summary>
			public Type EntityType
			{
				get { return _entityType; }
			}

			/// <summary>
			/// Gets the type of wrapper for the entity type.
			/// </summary>
			public Type WrapperType
			{
				get { return _wrapperType; }
			}

			/// <summary>
			/// Gets the display name for the entity type.
			/// </summary>
			public string DisplayName
			{
				get { return _displayName; }
                protected set { _displayName = value; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity type has an image that should be displayed.
			/// </summary>
			public bool HasImage
			{
				get { return _hasImage; }
			}

			/// <summary>
			/// Gets a value indicating whether this entity type can be activated/deactivated.
			/// </summary>
			public bool HasActivation
			{
				get { return _hasActivation; }
			}

			#endregion

            #region Constructor.

			/// <summary>
			/// The class constructor.
			/// </summary>
			/// <param name="entityType">Type of entity that the wrappers manage.</param>
			/// <param name="wrapperType">Type of wrapper managing the entities.</param>
			/// <param name="hasImage">Whether this entity type has an image.</param>
			/// <param name="hasActivation">Whether this entity type has activation control.</param>
			public ItemTypeDescriptor(Type entityType, Type wrapperType, bool hasImage, bool hasActivation)
			{
				// The key and the resource key are both built from the short type name. For
				// example, OutputScheme gives the key "OutputScheme" and the display name resource
				// "LormeNixOwnedEntity_EntityType_OutputScheme".
				string resKey = "LormeNixOwnedEntity_EntityType_" + entityType.Name;
				_entityType = entityType;
				_entityTypeKey = entityType.Name;
				_wrapperType = wrapperType;
				_displayName = ReportingResourceHelper.GetResourceString(resKey);
				_hasImage = hasImage;
				_hasActivation = hasActivation;
			}

			#endregion
		}

		/// <summary>
		/// Extension of ItemTypeDescriptor that describes items whose wrappers are a normal BaseLormeNixOwnedEntityWrapper.
		/// </summary>
		public class EntityTypeDescriptor : ItemTypeDescriptor
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			/// <param name="entityType">Type of entity that the wrappers manage.</param>
			/// <param name="wrapperType">Type of wrapper managing the entities.</param>
			/// <param name="hasImage">Whether this entity type has an image.</param>
			public EntityTypeDescriptor(Type entityType, Type wrapperType, bool hasImage)
				: base(entityType, wrapperType, hasImage, true)
			{
			}

			#endregion

			#region ItemTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the changes for the specified entities.
			/// </summary>
			/// <param name="wrappedItems">Entities to process.</param>
			/// <returns>Changes to entities.</returns>
			public override ICollection<ChangedEntity> GetChanges(List<ILormeNixOwnedWrapper> wrappedItems)
			{
				List<ChangedEntity> result = new List<ChangedEntity>();

				foreach (var wrapper in wrappedItems)
				{
					BaseLormeNixOwnedEntityWrapper lormeNixOwnedWrapper = wrapper as BaseLormeNixOwnedEntityWrapper;
					if ((lormeNixOwnedWrapper != null) && (lormeNixOwnedWrapper.IsModified))
					{
						BaseEntity original = lormeNixOwnedWrapper.Entity;
						BaseEntity update = lormeNixOwnedWrapper.ApplyChanges() as BaseEntity;
						// The type for the change lookup comes from whichever of the original or
						// the update is non-null.
						if ((original != null) || (update != null))
						{
							Type type = (original ?? update).GetType();
							// Reports, output schemes and report blocks have templates realised on
							// both the original and the updated copy before the two are compared.
							// The diff then compares like with like.
							if (type == typeof(ReportDefinition))
							{
								ReportDefinitionManagerBC.RealiseTemplatesForEntities<ReportDefinition>(null, new ReportDefinition[] { original as ReportDefinition, update as ReportDefinition }, false);
							}
							else if (type == typeof(OutputScheme))
							{
								ReportDefinitionManagerBC.RealiseTemplatesForEntities<OutputScheme>(null, new OutputScheme[] { original as OutputScheme, update as OutputScheme }, false);
							}
							else if (type == typeof(ReportBlock))
							{
								ReportDefinitionManagerBC.RealiseTemplatesForEntities<ReportBlock>(null, new ReportBlock[] { original as ReportBlock, update as ReportBlock }, false);
							}

							// Changes are computed from the difference between the original and
							// the update, using the entity cache for that type.
							result.AddRange(ManagerBCHelper.GetChanges(original, update, EntityCacheFactory.Instance.GetCache(type)));
						}
					}
				}

				return result;
			}

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				List<ILormeNixOwnedWrapper> displayItems = new List<ILormeNixOwnedWrapper>();

				// Get the constructor of the wrapper that manages instances of the entity type.
				ConstructorInfo wrapperConstructor = WrapperType.GetConstructor(new Type[] { EntityType });
				// One parameter array is reused for each call, because Invoke does not keep it.
				object[] wrapperParams = new object[1];
				foreach (object entity in GetEntities())
				{
					wrapperParams[0] = entity;
					BaseLormeNixOwnedEntityWrapper wrapper = wrapperConstructor.Invoke(wrapperParams) as BaseLormeNixOwnedEntityWrapper;
					// Entities whose IsAllowed is false are never shown, so they can never be
					// changed here.
					if ((wrapper != null) && (wrapper.IsAllowed))
					{
						// Initialise copies the current state, so a new wrapper starts unmodified.
						wrapper.Initialise();
						displayItems.Add(wrapper);
					}
				}

				return displayItems;
			}

			#endregion

            #region Protected Methods.

			/// <summary>
			/// Get the entities of the described type.
			/// </summary>
			/// <returns>List of entities.</returns>
			protected virtual IList<object> GetEntities()
			{
				IRootEntityManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC(EntityType.Name) as IRootEntityManagerBC;
				if (managerBC != null)
				{
					// Passing a null parent with Guid.Empty fetches the root entities. Ids that
					// resolve to null are skipped.
					Guid[] entityIds = managerBC.GetIdsByParent(null, Guid.Empty);
					List<object> entities = new List<object>(entityIds.Length);

					foreach (var entityId in entityIds)
					{
						object entity = managerBC.Get(entityId);
						if (entity != null)
						{
							entities.Add(entity);
						}
					}

					return entities;
				}

				// A type with no root manager shows an empty list.
				return new object[0];
			}

			#endregion
		}

		/// <summary>
		/// Specialisation for handling ReportParameterDefinition instances.
		/// </summary>
		public class ParameterDefinitionTypeDescriptor : EntityTypeDescriptor
		{
			#region Private Fields.

			private bool _isParameterDefinitions;

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			/// <param name="isParameters">Whether the parameter definitions are report parameters or report settings.</param>
			public ParameterDefinitionTypeDescriptor(bool isParameters)
				: base(typeof(ReportParameterDefinition), typeof(ParameterDefinitionWrapper), false)
			{
				_isParameterDefinitions = isParameters;
				if (!_isParameterDefinitions)
				{
					DisplayName = ReportingResourceHelper.GetResourceString("LormeNixOwnedEntity_EntityType_ReportSettingDefinition");
					EntityTypeKey += " (Settings)";
				}
			}

			#endregion

			#region EntityTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the entities of the described type.
			/// </summary>
			/// <returns>List of entities.</returns>
			protected override IList<object> GetEntities()
			{
				var entities = base.GetEntities();
				List<object> parameterDefinitions = new List<object>(entities.Count);
				foreach (object entity in entities)
				{
					ReportParameterDefinition parameterDef = entity as ReportParameterDefinition;
					// Parameters and settings are separated by IsParameterDefinition. A null or
					// non-parameter entity is dropped.
					if ((parameterDef != null) && (parameterDef.IsParameterDefinition == _isParameterDefinitions))
					{
						parameterDefinitions.Add(entity);
					}
				}

				return parameterDefinitions;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation for handling SharedImage instances.
		/// </summary>
		public class SharedImageTypeDescriptor : EntityTypeDescriptor
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public SharedImageTypeDescriptor()
				: base(typeof(SharedImage), typeof(SharedImageWrapper), true)
			{
			}

			#endregion

			#region ItemTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				// Images are not filtered by IsAllowed, unlike the reflection-based path in the
				// base class.
				IList images = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().GetAllItems();
				List<ILormeNixOwnedWrapper> allWrappers = new List<ILormeNixOwnedWrapper>(images.Count);
				foreach (object image in images)
				{
					SharedImageWrapper wrapper = new SharedImageWrapper((SharedImage)image);
					wrapper.Initialise();
					allWrappers.Add(wrapper);
				}

				allWrappers.Sort();
				return allWrappers;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation for handling CustomReportItemEntry instances.
		/// </summary>
		public class CriDefinitionTypeDescriptor : ItemTypeDescriptor
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public CriDefinitionTypeDescriptor()
				: base(typeof(CustomReportItemEntry), typeof(CriDefinitionWrapper), true, false)
			{
			}

			#endregion

			#region ItemTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the changes for the specified entities.
			/// </summary>
			/// <param name="wrappedItems">Entities to process.</param>
			/// <returns>Changes to entities.</returns>
			public override ICollection<ChangedEntity> GetChanges(List<ILormeNixOwnedWrapper> wrappedItems)
			{
				// Every custom report item is passed on, not only the modified ones. The CRI
				// manager then decides from its own state what actually changed.
				List<CustomReportItemEntry> updated = new List<CustomReportItemEntry>(wrappedItems.Count);
				foreach (var wrapper in wrappedItems)
				{
					CustomReportItemEntry criDef = wrapper.ApplyChanges() as CustomReportItemEntry;
					if (criDef != null)
					{
						updated.Add(criDef);
					}
				}

				CriDefinitionManager criManager = EntityCustomReportItemHelper.CriManager;
				// The CRI manager has to receive the updates before it is asked for its changes.
				criManager.UpdateAll(updated);

				return new List<ChangedEntity>(criManager.GetChanges());
			}

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				// Get the cris.
				IList<CustomReportItemEntry> criDefinitions = EntityCustomReportItemHelper.CriManager.SortedCriDefinitions;
				List<ILormeNixOwnedWrapper> allWrappers = new List<ILormeNixOwnedWrapper>(criDefinitions.Count);
				foreach (CustomReportItemEntry criDef in criDefinitions)
				{
					CriDefinitionWrapper wrapper = new CriDefinitionWrapper(criDef);
					wrapper.Initialise();
					allWrappers.Add(wrapper);
				}

				return allWrappers;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation for handling StyleInstance instances.
		/// </summary>
		public class StyleTypeDescriptor : ItemTypeDescriptor
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public StyleTypeDescriptor()
				: base(typeof(StyleInstance), typeof(SharedStyleWrapper), false, false)
			{
			}
			#endregion

			#region ItemTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				// Only global styles are offered. The dictionary keys are not used here.
				Dictionary<string, StyleInstance> globalStyles = ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().GetGlobalStyles();
				List<ILormeNixOwnedWrapper> styleWrappers = new List<ILormeNixOwnedWrapper>(globalStyles.Count);
				foreach (var style in globalStyles.Values)
				{
					SharedStyleWrapper wrapper = new SharedStyleWrapper(style);
					wrapper.Initialise();

					styleWrappers.Add(wrapper);
				}

				styleWrappers.Sort();
				return styleWrappers;
			}

			/// <summary>
			/// Get the changes for the specified entities.
			/// </summary>
			/// <param name="wrappedItems">Entities to process.</param>
			/// <returns>Changes to entities.</returns>
			public override ICollection<ChangedEntity> GetChanges(List<ILormeNixOwnedWrapper> wrappedItems)
			{
				List<StyleInstance> changedStyles = new List<StyleInstance>();
				foreach (var wrapper in wrappedItems)
				{
					SharedStyleWrapper styleWrapper = wrapper as SharedStyleWrapper;
					if (styleWrapper != null)
					{
						// Every style is re-imported, modified or not, and the style sheet manager
						// returns the resulting changes.
						StyleInstance style = styleWrapper.ApplyChanges() as StyleInstance;
						changedStyles.Add(style);
					}
				}

				return new List<ChangedEntity>(ManagerBCMapper.Instance.GetManagerBC<ReportStyleSheetManagerBC, ReportStyleSheet>().ImportStylesIntoStyleSheet(changedStyles));
			}

            #endregion
		}

		/// <summary>
		/// Specialisation for handling BlockTranslation instances.
		/// </summary>
		public class BlockTranslationDescriptor : EntityTypeDescriptor
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public BlockTranslationDescriptor()
				: base(typeof(BlockTranslation), typeof(TranslationWrapper), true)
			{
			}

			#endregion

			#region EntityTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				List<ILormeNixOwnedWrapper> blockTranslations = new List<ILormeNixOwnedWrapper>();

				// This override bypasses the reflection path, because TranslationWrapper takes a
				// ReportTranslation rather than the descriptor's BlockTranslation type.
				foreach (ReportTranslation translation in ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>().GetBlockTranslations())
				{
					TranslationWrapper wrapper = new TranslationWrapper(translation);
					wrapper.Initialise();
					blockTranslations.Add(wrapper);
				}

				return blockTranslations;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation for handling ReportTranslation instances.
		/// </summary>
		public class ReportTranslationDescriptor : EntityTypeDescriptor
		{
			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public ReportTranslationDescriptor()
				: base(typeof(ReportTranslation), typeof(TranslationWrapper), true)
			{
			}

			#endregion

			#region EntityTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				List<ILormeNixOwnedWrapper> reportTranslations = new List<ILormeNixOwnedWrapper>();

				// The report translations are loaded explicitly, for the same reason as the block
				// translations.
				foreach (ReportTranslation translation in ManagerBCMapper.Instance.GetManagerBC<ReportTranslationManagerBC, ReportTranslation>().GetReportTranslations())
				{
					TranslationWrapper wrapper = new TranslationWrapper(translation);
					wrapper.Initialise();
					reportTranslations.Add(wrapper);
				}

				return reportTranslations;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation that represents TopXmlEntity instances.
		/// The TopXmlEntity type has to be displayed as a group, so a set of descriptors are used that share a context.
		/// </summary>
		public class FrameImageSettingEntityDescriptor : ItemTypeDescriptor
		{
			#region Private Fields.

			private IList<FrameImageSettingEntityDescriptor> _relatedDescriptors;
			private FrameImageSettingsContext _context;

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public FrameImageSettingEntityDescriptor(Type entityType)
				: base(entityType, typeof(FrameImageSettingEntityWrapper), false, false)
			{
			}

			#endregion

			#region Properties.

			/// <summary>
			/// Gets/sets the related descriptors that share the context.
			/// </summary>
			public IList<FrameImageSettingEntityDescriptor> RelatedDescriptors
			{
				get { return _relatedDescriptors; }
				set { _relatedDescriptors = value; }
			}

			/// <summary>
			/// Gets/sets the shared context of a set of descriptors.
			/// </summary>
			public FrameImageSettingsContext Context
			{
				get { return _context; }
				set { _context = value; }
			}

			#endregion

			#region ItemTypeDescriptor Method Overrides.

			/// <summary>
			/// Get the changes for the specified entities.
			/// </summary>
			/// <param name="wrappedItems">Entities to process.</param>
			/// <returns>Changes to entities.</returns>
			public override ICollection<ChangedEntity> GetChanges(List<ILormeNixOwnedWrapper> wrappedItems)
			{
				List<XmlEntity> updatedSettings = new List<XmlEntity>();
				foreach (var wrapper in wrappedItems)
				{
					// Only wrappers whose visibility or ownership differs from the loaded values
					// are written back. The others are skipped, so an untouched group produces no
					// save.
					if (wrapper.IsModified)
					{
						TopXmlEntity frameImageSetting = wrapper.ApplyChanges() as TopXmlEntity;
						if (frameImageSetting != null)
						{
							updatedSettings.Add(frameImageSetting);
						}
					}
				}

				// The shared context is saved and asked for changes only when something was
				// updated. Because every frame-image type shares one context, one call here
				// returns the changes for the whole group.
				if (updatedSettings.Count > 0)
				{
					// The updated settings have to go into the shared context before the settings
					// manager is asked for the changes. Reversing these two steps would return
					// changes that leave out this edit.
					Context.SaveEntities(updatedSettings);
					return ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetFrameImageSettingsChanges(Context);
				}

				return new List<ChangedEntity>(0);
			}

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				// The context is shared amongst all types, so just ask one descriptor to initialise it.
				if (_context == null)
				{
					ReportingSettingsManagerBC settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
					_context = new FrameImageSettingsContext(settingsManager.LoadFrameImageSettings());

					// Make sure all relevant descriptors share the context.
					foreach (FrameImageSettingEntityDescriptor relatedDesc in _relatedDescriptors)
					{
						relatedDesc.Context = _context;
					}
				}

				// GetByType returns only the entries of this descriptor's entity type. Each of the
				// six descriptors therefore lists its own slice of the shared settings.
				IList<XmlEntity> entities = _context.GetByType(EntityType);
				List<ILormeNixOwnedWrapper> displayItems = new List<ILormeNixOwnedWrapper>(entities.Count);
				foreach (var entity in entities)
				{
					// Only TopXmlEntity entries get a wrapper. Other XmlEntity instances returned
					// for the type are left out of the list.
					TopXmlEntity topXml = entity as TopXmlEntity;
					if (topXml != null)
					{
						FrameImageSettingEntityWrapper wrapper = new FrameImageSettingEntityWrapper(topXml);
						wrapper.Initialise();
						displayItems.Add(wrapper);
					}
				}

				return displayItems;
			}

			#endregion
		}

		/// <summary>
		/// Specialisation that represents MemberDiagramStyleObject instances.
		/// The MemberDiagramStyleObject type has to be displayed as a group, so a set of descriptors are used that share a context.
		/// </summary>
		public class MemberImageSettingEntityDescriptor : ItemTypeDescriptor
		{
			#region Private Fields.

			private MemberImageSettingsContext _context;

			#endregion

			#region Constructors.

			/// <summary>
			/// The class constructor.
			/// </summary>
			public MemberImageSettingEntityDescriptor(Type entityType)
				: base(entityType, typeof(XmlSettingEntityWrapper), false, false)
			{
			}

			#endregion

			#region Properties.

			/// <summary>
			/// Gets/sets the shared context of a set of descriptors.
			/// </summary>
			public MemberImageSettingsContext Context
			{
				get { return _context; }
				set { _context = value; }
			}

			#endregion

			#region ItemTypeDescriptor Method Overrides
			/// <summary>
			/// Get the changes for the specified entities.
			/// </summary>
			/// <param name="wrappedItems">Entities to process.</param>
			/// <returns>Changes to entities.</returns>
			public override ICollection<ChangedEntity> GetChanges(List<ILormeNixOwnedWrapper> wrappedItems)
			{
				List<XmlEntity> updatedSettings = new List<XmlEntity>();
				foreach (var wrapper in wrappedItems)
				{
					if (wrapper.IsModified)
					{
						TopXmlEntity memberImageSetting = wrapper.ApplyChanges() as TopXmlEntity;
						if (memberImageSetting != null)
						{
							updatedSettings.Add(memberImageSetting);
						}
					}
				}

				if (updatedSettings.Count > 0)
				{
					// As with the frame-image settings, the edits go into the context first, and
					// the change set is then read from the context as a whole.
					Context.SaveEntities(updatedSettings);
					return ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetMemberImageSettingsChanges(Context);
				}

				return new List<ChangedEntity>(0);
			}

			/// <summary>
			/// Get the items to display.
			/// </summary>
			/// <returns>Items to display.</returns>
			public override List<ILormeNixOwnedWrapper> GetItems()
			{
				// The context is shared amongst all types, so just ask one descriptor to initialise it.
				if (_context == null)
				{
					ReportingSettingsManagerBC settingsManager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
					_context = new MemberImageSettingsContext(settingsManager.LoadMemberImageSettings());
				}

				IList<XmlEntity> entities = _context.GetByType(EntityType);
				List<ILormeNixOwnedWrapper> displayItems = new List<ILormeNixOwnedWrapper>(entities.Count);
				foreach (var entity in entities)
				{
					TopXmlEntity topXml = entity as TopXmlEntity;
					if (topXml != null)
					{
						XmlSettingEntityWrapper wrapper = new XmlSettingEntityWrapper(topXml);
						wrapper.Initialise();
						displayItems.Add(wrapper);
					}
				}

				return displayItems;
			}

			#endregion
		}

		/// <summary>
		/// Interface for all wrappers.
		/// </summary>
		public interface ILormeNixOwnedWrapper : System.ComponentModel.INotifyPropertyChanged, IComparable<ILormeNixOwnedWrapper>
		{
			/// <summary>
			/// Gets a value indicating whether this entity was initially visible.
			/// </summary>
			bool WasVisible { get; }

			/// <summary>
			/// Gets a value indicating whether this entity was initially not Lormenix owned.
			/// </summary>
			bool WasUserDefined { get; }

			/// <summary>
			/// Gets the Image wrapped by this entity.
			/// </summary>
			SharedImage Image { get; }

			/// <summary>
			/// Gets the entity summary.
			/// </summary>
			string Summary { get; }

			/// <summary>
			/// Gets the Entity description.
			/// </summary>
			string Description { get; }

			/// <summary>
			/// Gets a value indicating whether this entity has a description.
			/// </summary>
			bool HasDescription { get; }

			/// <summary>
			/// Gets or sets a value indicating whether this entity should be visible.
			/// </summary>
			bool IsVisible { get; set; }

			/// <summary>
			/// Gets or sets a value indicating whether this entity should be user defined.
			/// </summary>
			bool IsUserDefined { get; set; }

			/// <summary>
			/// Gets a value indicating whether this entity has been modified.
			/// </summary>
			bool IsModified { get; }

			/// <summary>
			/// Initialise the properties of this instance from the wrapped entity.
			/// </summary>
			void Initialise();

			/// <summary>
			/// Apply the updated properties to the entity.
			/// </summary>
			/// <returns>If changes have been made, the updated entity otherwise null.</returns>
			object ApplyChanges();
		}

		#endregion
	}
}
