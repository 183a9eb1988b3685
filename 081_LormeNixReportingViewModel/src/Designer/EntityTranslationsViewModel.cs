/*
 * Backs a dialog for editing per-language names and descriptions of reporting entities, grouped by
 * entity type. The view model builds the language lists and one TypeDescriptor per entity type.
 * Each type loads its entities lazily into EntityDescriptor rows, and each row keeps one
 * TranslationDescriptor per locale that reads and writes the current owner's layer of an
 * EntityTranslations record. Selected and reference language changes flow down from the view model
 * to the selected type and its rows, and every type's view filter reads the shared filter text
 * back. On OK, names are checked for duplicates per locale, changed translations are committed and
 * saved, and all types revert if saving reports broken rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.RawDataAccess.EntityTranslations;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Viewer;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// Owns the languages, entity types and filter state that the nested descriptor classes share.
	/// Those classes hold a reference back to it to read the selected languages, the filter text
	/// and the owner type.
	/// </summary>
	public class EntityTranslationsViewModel : BaseViewModel
	{
		#region Member Variables

		/// <summary>
		/// Read once at construction. It chooses whether edits and saves go to the LormeNix layer
		/// or the OperatingCompany layer of each translation record.
		/// </summary>
		private readonly bool _isRunningAsLormeNixUser;
		private EntityTranslationsViewModel.TranslationLanguage _selectedLanguage;
		/// <summary>
		/// Active languages that pass IsTranslatableLanguage, sorted by display name. Validation
		/// checks for duplicate names in each of these.
		/// </summary>
		private System.Collections.Generic.List<EntityTranslationsViewModel.TranslationLanguage> _availableLanguages;
		private EntityTranslationsViewModel.TranslationLanguage _selectedReferenceLanguage;
		/// <summary>
		/// Holds the same TranslationLanguage objects as the available list, preceded by a
		/// no-reference entry with an empty locale. Conflict flags set on an available language
		/// therefore also show here.
		/// </summary>
		private System.Collections.Generic.List<EntityTranslationsViewModel.TranslationLanguage> _referenceLanguages;
		private EntityTranslationsViewModel.TypeDescriptor _selectedEntityType;
		private EntityTranslationsViewModel.TypeDescriptor[] _entityTypes;
		private string _filterText;
		private string _filterTextUpper;
		private bool _showLormeNixTranslations;
		private bool _canTabToReference;

		#endregion // Member Variables


		#region Constructor

		/// <summary>
		/// Languages must be set up before entity types, because each TypeDescriptor copies
		/// SelectedLanguage in its constructor. Selecting the first type (OutputScheme) runs the
		/// SelectedEntityType setter while no type has loaded its entities, so rows load later on
		/// the first access to Entities.
		/// </summary>
		public EntityTranslationsViewModel()
		{
			_isRunningAsLormeNixUser = SecurityContext.Instance.IsLormeNixUser;

			InitialiseLanguageLists();

			_entityTypes = InitialiseEntityTypes();
			SelectedEntityType = _entityTypes[0];

			OkCommand = new DelegateCommand(OnOk);
		}

		#endregion // Constructor


		#region Public Properties

		public bool IsRunningAsLormeNixUser { get { return _isRunningAsLormeNixUser; } }

		public List<TranslationLanguage> AvailableLanguages { get { return _availableLanguages; } }

		public TranslationLanguage SelectedLanguage
		{
			get { return _selectedLanguage; }
			set
			{
				// Every type gets the new language so its conflict flag and tooltip follow it.
				// Only the selected type also pushes the locale into its rows; the other types
				// catch up when they are selected.
				if (UpdateNonEntityProperty("SelectedLanguage", ref _selectedLanguage, value))
				{
					foreach (var entityType in _entityTypes)
					{
						entityType.UpdateSelectedLanguage(_selectedLanguage);
					}
				}
			}
		}

		public List<TranslationLanguage> ReferenceLanguages { get { return _referenceLanguages; } }
		public TranslationLanguage SelectedReferenceLanguage
		{
			get { return _selectedReferenceLanguage; }
			set
			{
				// Only the selected type's rows get the new reference locale; switching types
				// pushes it again in the SelectedEntityType setter. HasSelectedReferenceLanguage
				// depends on this value, so its change is announced here.
				if (UpdateNonEntityProperty("SelectedReferenceLanguage", ref _selectedReferenceLanguage, value))
				{
					_selectedEntityType?.UpdateSelectedReferenceLanguage(_selectedReferenceLanguage);
					OnNonEntityPropertyChanged("HasSelectedReferenceLanguage");
				}
			}
		}
		/// <summary>
		/// False for the no-reference entry, whose locale is empty.
		/// </summary>
		public bool HasSelectedReferenceLanguage
		{
			get
			{
				return (_selectedReferenceLanguage != null) &&
				       !string.IsNullOrEmpty(_selectedReferenceLanguage.Locale);
			}
		}

		public IEnumerable<TypeDescriptor> EntityTypes { get { return _entityTypes; } }
		public TypeDescriptor SelectedEntityType
		{
			get { return _selectedEntityType; }
			set
			{
				// A type may have missed language changes while it was unselected, so both
				// languages are pushed again and its view is re-filtered against the current
				// filter text.
				if (UpdateNonEntityProperty("SelectedEntityType", ref _selectedEntityType, value))
				{
					_selectedEntityType?.UpdateSelectedLanguage(_selectedLanguage);
					_selectedEntityType?.UpdateSelectedReferenceLanguage(_selectedReferenceLanguage);
					_selectedEntityType?.RefreshFilter();
				}
			}
		}

		public bool ShowLormeNixTranslations { get { return _showLormeNixTranslations; } set { UpdateNonEntityProperty("ShowLormeNixTranslations", ref _showLormeNixTranslations, value); } }

		public bool CanTabToReference { get { return _canTabToReference; } set { UpdateNonEntityProperty("CanTabToReference", ref _canTabToReference, value); } }

		public string FilterText
		{
			get { return _filterText; }
			set
			{
				// Only the selected type's view is refreshed; the others refresh in the
				// SelectedEntityType setter. Reading Entities here loads the selected type's rows
				// if they aren't loaded yet.
				if (UpdateNonEntityProperty("FilterText", ref _filterText, value))
				{
					FilterTextUpper = _filterText?.ToUpperInvariant();
					SelectedEntityType.Entities.Refresh();
				}
			}
		}

		/// <summary>
		/// Private, but the nested TypeDescriptor filter reads it through its view model reference.
		/// </summary>
		private string FilterTextUpper { get { return _filterTextUpper; } set { _filterTextUpper = value; } }

		public ICommand OkCommand { get; private set; }

		#endregion // Public Properties


		#region Methods

		/// <summary>
		/// Closing without a positive result is always allowed; otherwise the base class decides.
		/// OK commits before it calls Close(true).
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			if (closeResult == false)
			{ return true; }
			return base.CanClose(closeResult);
		}

		/// <summary>
		/// Languages come from the language manager; inactive ones and those that
		/// IsTranslatableLanguage rejects are dropped. If no languages remain, the selected
		/// language stays null and the reference list holds only the no-reference entry.
		/// </summary>
		private void InitialiseLanguageLists()
		{
			var reportingLanguages = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().GetReportingLanguages();
			_availableLanguages = new List<TranslationLanguage>();
			foreach (var reportingLanguage in reportingLanguages)
			{
				if (reportingLanguage.IsActive && ReportingLanguageBC.IsTranslatableLanguage(reportingLanguage))
					_availableLanguages.Add(new TranslationLanguage(reportingLanguage));
			}
			if (_availableLanguages.Count > 0)
			{
				_availableLanguages.Sort(CompareByDisplayName.Instance);
				_selectedLanguage = _availableLanguages[0];
			}

			// Create "special" TranslationLanguage entry for no reference language.
			var noReferenceLanguage = new ReportingLanguage(Guid.NewGuid(), ReportingResourceHelper.GetResourceString("No_Reference_Language_Name"), string.Empty, string.Empty, null, true, true);
			// Copied after sorting, so the reference choices share the same order and the same
			// objects. The special entry is put first and selected by default.
			_referenceLanguages = new List<TranslationLanguage>(_availableLanguages);
			_referenceLanguages.Insert(0, new TranslationLanguage(noReferenceLanguage));
			_selectedReferenceLanguage = _referenceLanguages[0];
		}

		/// <summary>
		/// One descriptor per editable type, in the order of the type list; the second argument
		/// becomes HasImage. Each type here needs a loader in TypeDescriptor's static map, or its
		/// list stays empty.
		/// </summary>
		private TypeDescriptor[] InitialiseEntityTypes()
		{
			return new TypeDescriptor[]
			{
				new TypeDescriptor(typeof(OutputScheme), true, this),
				new TypeDescriptor(typeof(SchemeCategory), true, this),
				new TypeDescriptor(typeof(ReportDefinition), true, this),
				new TypeDescriptor(typeof(ReportDefinitionCategory), true, this),
				new TypeDescriptor(typeof(ReportBlock), true, this),
				new TypeDescriptor(typeof(ReportBlockCategory), true, this),
				new TypeDescriptor(typeof(OutputTask), true, this),
				new TypeDescriptor(typeof(ReportingOutputTaskGallery), false, this),
				new TypeDescriptor(typeof(SharedImage), true, this),
				new TypeDescriptor(typeof(SharedImageCategory), false, this),
				new TypeDescriptor(typeof(ReportingRequiredPageSize), false, this),
				new TypeDescriptor(typeof(OutputLogicalPrinter), false, this),
				new TypeDescriptor(typeof(OutputLogicalProgram), false, this)
			};
		}

		/// <summary>
		/// The steps run in a fixed order: validate names, write changed translations into each
		/// entity through its descriptors, then save for the current owner type. If the save
		/// returns broken rules, every type reverts its changed records and the dialog stays open.
		/// On success, recent documents and shared images are refreshed. A validation failure only
		/// shows the conflicting-names message and returns false before anything is committed.
		/// </summary>
		private bool CommitChanges()
		{
			if (Validate())
			{
				// Commit changes to entities.
				foreach (var entityType in _entityTypes)
				{
					entityType.CommitChanges();
				}

				// Commit changes to database.
				var brokenRules = EntityTranslationHelper.SaveTranslations(IsRunningAsLormeNixUser ? TranslationOwnerType.LormeNix : TranslationOwnerType.OperatingCompany);
				// A null or empty result is treated as success.
				if (brokenRules != null && brokenRules.Count > 0)
				{
					// If broken rules were found, rollback changes.
					foreach (var entityType in _entityTypes)
					{
						entityType.RevertChanges();
					}
					BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, ReportingResourceHelper.GetResourceString("EntityTranslationsViewModel_BrokenRulesHeading"));
					return false;
				}

				// Refresh entities to take into account translation changes.
				ReportingRecentDocumentManager.RefreshRecentDocuments();
				SharedImageManagerBC.NotifySharedImagesChanged();

				return true;
			}

			ReportingMessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("EntityTranslationsViewModel_ConflictingNamesError"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
			return false;
		}

		/// <summary>
		/// Conflict flags from a previous run are cleared first. The &amp;= keeps going after a
		/// failing type, so every loaded type marks its conflicts in one pass.
		/// </summary>
		private bool Validate()
		{
			ClearNameConflicts();
			var valid = true;
			foreach (var entityType in _entityTypes)
			{
				valid &= entityType.Validate();
			}
			return valid;
		}

		private void ClearNameConflicts()
		{
			// Clearing through the reference list also clears each available language, since both
			// lists hold the same objects.
			foreach (var referenceLanguage in _referenceLanguages)
			{
				referenceLanguage.HasNameConflicts = false;
			}

			foreach (var entityType in _entityTypes)
			{
				entityType.ClearNameConflicts();
			}
		}

		/// <summary>
		/// Every descriptor writes to the layer that matches the current user, which is the same
		/// owner type that CommitChanges saves under.
		/// </summary>
		private TranslationDescriptor CreateTranslationDescriptor(EntityTranslations entityTranslations)
		{
			var ownerType = IsRunningAsLormeNixUser ? TranslationOwnerType.LormeNix : TranslationOwnerType.OperatingCompany;
			return new TranslationDescriptor(entityTranslations, ownerType);
		}

		private void OnOk(object parameter)
		{
			// The dialog closes only when validation and saving both succeed; otherwise it stays
			// open with the conflicts or errors shown.
			if (CommitChanges())
			{
				Close(true);
			}
		}

		#endregion // Methods


		#region TranslationLanguage Class

		/// <summary>
		/// Wraps a language for the selectors and carries the flag that Validate sets when any type
		/// has duplicate names in that language.
		/// </summary>
		public class TranslationLanguage : BaseObservable
		{
			#region Member Variables

			private ReportingLanguage _language;
			private bool _hasNameConflicts;

			#endregion // Member Variables


			#region Constructor

			internal TranslationLanguage(ReportingLanguage language)
			{
				_language = language;
				_hasNameConflicts = false;
			}

			#endregion // Constructor


			#region Public Properties

			public string DisplayName { get { return _language.DisplayName; } }
			public string Locale { get { return _language.Locale; } }
			/// <summary>
			/// Changing the flag also announces ToolTip, which is non-null only while conflicts
			/// exist.
			/// </summary>
			public bool HasNameConflicts { get { return _hasNameConflicts; } set { if (UpdateProperty("HasNameConflicts", ref _hasNameConflicts, value)) { OnPropertyChanged("ToolTip"); } } }
			public string ToolTip { get { return _hasNameConflicts ? ReportingResourceHelper.GetResourceString("EntityTranslationsViewModel_LanguageNameConflictsToolTip") : null; } }

			#endregion // Public Properties
		}

		#endregion // TranslationLanguage Class


		#region TypeDescriptor Class

		/// <summary>
		/// One entry in the type list. It loads its entities on first access, keeps the row
		/// descriptors and a sorted, filtered view over them, and tracks the locales that have
		/// duplicate names. Validation, commit and revert are forwarded to its rows; until the rows
		/// are loaded, those calls do nothing and Validate reports success.
		/// </summary>
		public class TypeDescriptor : BaseObservable
		{
			#region Member Variables

			/// <summary>
			/// A loader for each entity type, shared by all instances. Most loaders use the type's
			/// root manager; tasks and galleries are read through the gallery manager instead.
			/// </summary>
			private static Dictionary<Type, Func<IList>> _getEntitiesMethods;
			private readonly Type _entityType;
			private readonly string _displayName;
			private readonly bool _hasImage;
			private List<EntityDescriptor> _entities;
			private ListCollectionView _sortedEntities;
			private readonly EntityTranslationsViewModel _viewModel;
			private TranslationLanguage _selectedLanguage;
			/// <summary>
			/// Locales in which Validate found duplicate names for this type; HasNameConflicts
			/// checks the selected language against this set.
			/// </summary>
			private HashSet<string> _localesWithNameConflicts;

			#endregion // Member Variables


			#region Constructor

			static TypeDescriptor()
			{
				#region Get Entities Method Dictionary

				_getEntitiesMethods = new Dictionary<Type, Func<IList>>
				                      {
					                      { typeof(OutputScheme), () => GetEntities<OutputScheme>() },
					                      { typeof(SchemeCategory), () => GetEntities<SchemeCategory>() },
					                      { typeof(ReportDefinition), () => GetEntities<ReportDefinition>() },
					                      { typeof(ReportDefinitionCategory), () => GetEntities<ReportDefinitionCategory>() },
					                      { typeof(ReportBlock), () => GetEntities<ReportBlock>() },
					                      { typeof(ReportBlockCategory), () => GetEntities<ReportBlockCategory>() },
					                      { typeof(OutputTask), () => GetPublicTasks() },
					                      { typeof(ReportingOutputTaskGallery), () => GetPublicTaskGalleries() },
					                      { typeof(SharedImage), () => GetEntities<SharedImage>() },
					                      { typeof(SharedImageCategory), () => GetEntities<SharedImageCategory>() },
					                      { typeof(ReportingRequiredPageSize), () => GetEntities<ReportingRequiredPageSize>() },
					                      { typeof(OutputLogicalPrinter), () => GetEntities<OutputLogicalPrinter>() },
					                      { typeof(OutputLogicalProgram), () => GetEntities<OutputLogicalProgram>() }
				                      };

				#endregion // Get Entities Method Dictionary
			}

			/// <summary>
			/// The display name comes from a resource key built from the type name. For
			/// typeof(OutputScheme) the key is LormeNixOwnedEntity_EntityType_OutputScheme.
			/// </summary>
			internal TypeDescriptor(Type entityType, bool hasImage, EntityTranslationsViewModel viewModel)
			{
				_viewModel = viewModel;

				_entityType = entityType;
				_hasImage = hasImage;

				var resourceKey = string.Format("LormeNixOwnedEntity_EntityType_{0}", entityType.Name);
				_displayName = ReportingResourceHelper.GetResourceString(resourceKey);

				_selectedLanguage = _viewModel.SelectedLanguage;
				_localesWithNameConflicts = new HashSet<string>();
			}

			#endregion // Constructor


			#region Public Properties

			public string DisplayName { get { return _displayName; } }
			public bool HasImage { get { return _hasImage; } }
			/// <summary>
			/// Evaluated for the selected language: if duplicates were found only in de, the flag
			/// is set only while de is selected.
			/// </summary>
			public bool HasNameConflicts { get { return (_selectedLanguage != null) && _localesWithNameConflicts.Contains(_selectedLanguage.Locale); } }

			/// <summary>
			/// Rows are loaded on the first read rather than in the constructor, so a type that is
			/// never opened never queries its manager.
			/// </summary>
			public ListCollectionView Entities
			{
				get
				{
					if (_sortedEntities == null)
					{
						InitialiseEntities();
					}
					return _sortedEntities;
				}
			}
			public string ToolTip { get { return HasNameConflicts ? ReportingResourceHelper.GetResourceString("EntityTranslationsViewModel_EntityTypeNameConflictsToolTip") : null; } }

			#endregion // Public Properties


			#region Methods

			/// <summary>
			/// A null language is ignored and the previous one is kept. Rows are updated only while
			/// this type is the selected one; the SelectedEntityType setter calls this again on
			/// selection.
			/// </summary>
			internal void UpdateSelectedLanguage(TranslationLanguage language)
			{
				if (language != null)
				{
					_selectedLanguage = language;
					OnPropertyChanged("HasNameConflicts");
					OnPropertyChanged("ToolTip");

					if (_entities != null && _viewModel.SelectedEntityType == this)
					{
						foreach (var entity in _entities)
						{
							entity.UpdateSelectedLanguage(language.Locale);
						}
					}
				}
			}

			/// <summary>
			/// Unlike UpdateSelectedLanguage, this doesn't check selection; callers pass it only to
			/// the selected type or during loading. The no-reference entry has an empty locale, so
			/// rows create a descriptor under the empty key.
			/// </summary>
			internal void UpdateSelectedReferenceLanguage(TranslationLanguage language)
			{
				if (_entities != null && language != null)
				{
					foreach (var entity in _entities)
					{
						entity.UpdateSelectedReferenceLanguage(language.Locale);
					}
				}
			}

			internal void RefreshFilter()
			{
				_sortedEntities?.Refresh();
			}

			internal void ClearNameConflicts()
			{
				_localesWithNameConflicts.Clear();
				if (_entities != null)
				{
					foreach (var entity in _entities)
					{
						entity.ClearNameConflicts();
					}
				}
			}

			/// <summary>
			/// For each available language, effective names are collected into a multimap, and any
			/// repeat marks the language, this type's locale set and the rows involved. The map is
			/// cleared for each language, so names only clash within one locale.
			/// </summary>
			internal bool Validate()
			{
				if (_entities == null)
				{ return true; }

				var checkParentGallery = (_entityType == typeof(OutputTask));

				var localizedEntities = new MultiMap<string, EntityDescriptor>();
				IEnumerable<EntityDescriptor> otherEntities = null;
				foreach (var translationLanguage in _viewModel.AvailableLanguages)
				{
					foreach (var entity in _entities)
					{
						// The effective name falls back from this owner's translation to the
						// LormeNix translation and then to the entity's base name. For example, an
						// empty de name and an empty LormeNix de name both use Name, so two
						// untranslated items with the same base name conflict.
						var localizedName = entity.GetLocalizedName(translationLanguage.Locale);
						// A hit means earlier rows in this language already use the name. The
						// current row is still added below, so later repeats see all of them.
						if (localizedEntities.TryGetValues(localizedName, ref otherEntities))
						{
							// With three tasks named Print in one gallery, the second marks itself
							// and the first, and the third marks itself and one earlier match, so
							// all three end up marked. A Print task in another gallery stays
							// unmarked.
							if (checkParentGallery)
							{
								// Tasks only conflict when they share the same parent gallery. We assume they're both tasks.
								var task = (OutputTask)entity.Entity;
								foreach (var otherEntity in otherEntities)
								{
									var otherTask = (OutputTask)otherEntity.Entity;
									if (task.ParentGalleryId == otherTask.ParentGalleryId)
									{
										translationLanguage.HasNameConflicts = true;
										_localesWithNameConflicts.Add(translationLanguage.Locale);
										// MarkNameConflict flags a row only if it already holds a
										// descriptor for this locale; the language and type flags
										// are set either way.
										entity.MarkNameConflict(translationLanguage.Locale);
										otherEntity.MarkNameConflict(translationLanguage.Locale);
										break;
									}
								}
							}
							else
							{
								translationLanguage.HasNameConflicts = true;
								_localesWithNameConflicts.Add(translationLanguage.Locale);
								entity.MarkNameConflict(translationLanguage.Locale);
								foreach (var otherEntity in otherEntities)
								{
									otherEntity.MarkNameConflict(translationLanguage.Locale);
								}
							}
						}
						localizedEntities.Add(localizedName, entity);
					}
					localizedEntities.Clear();
				}

				// Raised once after all languages have been checked, since the conflict state for
				// the selected language may have changed.
				OnPropertyChanged("HasNameConflicts");
				OnPropertyChanged("ToolTip");

				return (_localesWithNameConflicts.Count == 0);
			}

			/// <summary>
			/// Each row writes its changed translations and re-localizes its entity; an unloaded
			/// type has nothing to write.
			/// </summary>
			internal void CommitChanges()
			{
				if (_entities != null)
				{
					foreach (var entity in _entities)
					{
						entity.CommitChanges();
					}
				}
			}

			internal void RevertChanges()
			{
				if (_entities != null)
				{
					foreach (var entity in _entities)
					{
						entity.RevertChanges();
					}
				}
			}

			/// <summary>
			/// An unknown type or a null loader result leaves an empty list, and objects that
			/// aren't ILocalizableEntity are skipped. The new rows then get both current languages;
			/// the selected language reaches them only if this type is already the selected one.
			/// </summary>
			private void InitialiseEntities()
			{
				_entities = new List<EntityDescriptor>();
				Func<IList> getEntitiesMethod;
				if (_getEntitiesMethods.TryGetValue(_entityType, out getEntitiesMethod))
				{
					var entities = getEntitiesMethod.Invoke();
					if (entities != null)
					{
						foreach (var entityObject in entities)
						{
							var entity = entityObject as ILocalizableEntity;
							if (entity != null)
							{
								_entities.Add(new EntityDescriptor(entity, _viewModel));
							}
						}
						UpdateSelectedLanguage(_viewModel.SelectedLanguage);
						UpdateSelectedReferenceLanguage(_viewModel.SelectedReferenceLanguage);
					}
				}

				// Live filtering re-tests a row when one of these properties reports a change,
				// such as LormeNixLocalizedName after the selected language changes. Live sorting
				// keeps the Name order in the same way.
				_sortedEntities = new ListCollectionView(_entities);
				_sortedEntities.IsLiveFiltering = true;
				_sortedEntities.LiveFilteringProperties.Add("Name");
				_sortedEntities.LiveFilteringProperties.Add("Description");
				_sortedEntities.LiveFilteringProperties.Add("LormeNixLocalizedName");
				_sortedEntities.LiveFilteringProperties.Add("LormeNixLocalizedDescription");
				_sortedEntities.Filter = FilterByName;
				_sortedEntities.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
				_sortedEntities.IsLiveSorting = true;
				_sortedEntities.LiveSortingProperties.Add("Name");
			}

			private bool FilterByName(object item)
			{
				var entity = item as EntityDescriptor;
				if (entity != null)
				{
					// FilterTextUpper is already upper-cased invariantly, so the match is a
					// case-insensitive substring search across name, description and the LormeNix
					// fallbacks. An empty filter shows everything.
					if (!string.IsNullOrEmpty(_viewModel.FilterTextUpper))
					{
						// For example, the filter inv is stored as INV and matches the name
						// Monthly Invoice once that name is upper-cased to MONTHLY INVOICE.
						var name = entity.Name.ToUpperInvariant();
						var description = entity.Description?.ToUpperInvariant();
						var lormeNixName = entity.LormeNixLocalizedName?.ToUpperInvariant();
						var lormeNixDescription = entity.LormeNixLocalizedDescription?.ToUpperInvariant();
						return (name.Contains(_viewModel.FilterTextUpper) ||
						        ((description != null) && description.Contains(_viewModel.FilterTextUpper)) ||
						        ((lormeNixName != null) && lormeNixName.Contains(_viewModel.FilterTextUpper)) ||
						        ((lormeNixDescription != null) && lormeNixDescription.Contains(_viewModel.FilterTextUpper)));
					}
					return true;
				}
				// Anything that isn't an EntityDescriptor is filtered out.
				return false;
			}

			/// <summary>
			/// Returns null when the type's manager isn't an IRootEntityManagerBC, which
			/// InitialiseEntities treats as having no entities.
			/// </summary>
			private static IList GetEntities<TEntity>() where TEntity: BaseEntity, ILocalizableEntity
			{
				var managerBC = ManagerBCMapper.Instance.GetManagerBC<TEntity>() as IRootEntityManagerBC<TEntity>;
				if (managerBC != null)
				{
					return managerBC.GetAllItems(null, Guid.Empty, null);
				}
				return null;
			}

			/// <summary>
			/// Copies the galleries that the gallery manager returns into a new list.
			/// </summary>
			private static List<ReportingOutputTaskGallery> GetPublicTaskGalleries()
			{
				return new List<ReportingOutputTaskGallery>(ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>().GetByUser(Guid.Empty));
			}

			/// <summary>
			/// Flattens the tasks of each gallery into one list in gallery order. The task rows
			/// keep the ParentGalleryId that Validate compares.
			/// </summary>
			private static List<OutputTask> GetPublicTasks()
			{
				var tasks = new List<OutputTask>();
				var taskGalleries = GetPublicTaskGalleries();
				if (taskGalleries != null)
				{
					foreach (var taskGallery in taskGalleries)
					{
						tasks.AddRange(taskGallery.Tasks);
					}
				}
				return tasks;
			}

			#endregion // Methods
		}

		#endregion // TypeDescriptor Class


		#region EntityDescriptor Class

		/// <summary>
		/// One row: the entity, its display data captured once, and a descriptor for each locale.
		/// Localization and ReferenceLocalization point into that dictionary for the selected and
		/// reference languages.
		/// </summary>
		public class EntityDescriptor : BaseObservable
		{
			#region Member Variables

			private ILocalizableEntity _entity;
			private SharedImage _image;
			private string _name;
			private string _description;
			private TranslationDescriptor _localization;
			private TranslationDescriptor _referenceLocalization;
			private Dictionary<string, TranslationDescriptor> _localizations;
			private EntityTranslationsViewModel _viewModel;

			#endregion // Member Variables


			#region Constructor

			/// <summary>
			/// Display data and the existing translation records are read here; the owning type
			/// assigns the selected and reference localizations later.
			/// </summary>
			internal EntityDescriptor(ILocalizableEntity entity, EntityTranslationsViewModel viewModel)
			{
				_viewModel = viewModel;

				_entity = entity;
				InitialiseDisplayData();
				InitialiseLocalizations();
			}

			#endregion // Constructor


			#region Public Properties

			public ILocalizableEntity Entity { get { return _entity; } }
			public SharedImage Image { get { return _image; } }
			public string Name { get { return _name; } }
			public string Description { get { return _description; } }
			/// <summary>
			/// When no LormeNix translation exists, this shows the untranslated base name, which is
			/// also what the filter matches.
			/// </summary>
			public string LormeNixLocalizedName { get { return string.IsNullOrEmpty(_localization.LormeNixName) ? _name : _localization.LormeNixName; } }
			public string LormeNixLocalizedDescription { get { return string.IsNullOrEmpty(_localization.LormeNixDescription) ? _description : _localization.LormeNixDescription; } }
			/// <summary>
			/// The tooltip is shown only when a LormeNix translation exists, with the base name and
			/// that translation on separate lines.
			/// </summary>
			public string NameToolTip { get { return string.IsNullOrEmpty(_localization.LormeNixName) ? null : string.Format("{0}{1}{2}", _name, Environment.NewLine, _localization.LormeNixName); } }
			public string DescriptionToolTip { get { return string.IsNullOrEmpty(_localization.LormeNixDescription) ? null : string.Format("{0}{1}{2}", _description, Environment.NewLine, _localization.LormeNixDescription); } }

			public TranslationDescriptor Localization
			{
				get { return _localization; }
				private set
				{
					// A new descriptor also announces the derived LormeNix name, description and
					// tooltips, which is what makes live filtering re-test them.
					if (UpdateProperty("Localization", ref _localization, value))
					{
						OnPropertyChanged("LormeNixLocalizedName");
						OnPropertyChanged("NameToolTip");
						OnPropertyChanged("LormeNixLocalizedDescription");
						OnPropertyChanged("DescriptionToolTip");
					}
				}
			}

			public TranslationDescriptor ReferenceLocalization
			{
				get { return _referenceLocalization; }
				private set { UpdateProperty("ReferenceLocalization", ref _referenceLocalization, value); }
			}

			#endregion // Public Properties


			#region Public Methods

			/// <summary>
			/// Returns the runtime type name of the entity, for example OutputTask.
			/// </summary>
			public override string ToString()
			{
				return _entity.GetType().Name;
			}

			#endregion // Public Methods


			#region Internal Methods

			internal void UpdateSelectedLanguage(string locale)
			{
				Localization = GetLocalization(locale);
			}

			internal void UpdateSelectedReferenceLanguage(string locale)
			{
				ReferenceLocalization = GetLocalization(locale);
			}

			internal string GetLocalizedName(string locale)
			{
				TranslationDescriptor translationDescriptor;
				// A locale with no descriptor yet skips straight to the base name. Unlike
				// GetLocalization, nothing is added to the dictionary here.
				if (_localizations.TryGetValue(locale, out translationDescriptor))
				{
					if (!string.IsNullOrEmpty(translationDescriptor.Name))
					{ return translationDescriptor.Name; }
					if (!string.IsNullOrEmpty(translationDescriptor.LormeNixName))
					{ return translationDescriptor.LormeNixName; }
				}
				return _name;
			}

			internal void MarkNameConflict(string locale)
			{
				TranslationDescriptor translationDescriptor;
				if (_localizations.TryGetValue(locale, out translationDescriptor))
				{
					translationDescriptor.HasNameConflict = true;
				}
			}

			internal void ClearNameConflicts()
			{
				foreach (var translationDescriptor in _localizations.Values)
				{
					translationDescriptor.HasNameConflict = false;
				}
			}

			/// <summary>
			/// Runs each descriptor's commit, which writes only changed records, then
			/// LocalizeEntity on the entity; RevertChanges follows the same pattern.
			/// </summary>
			internal void CommitChanges()
			{
				foreach (var translationDescriptor in _localizations.Values)
				{
					translationDescriptor.CommitChanges();
				}
				EntityTranslationHelper.LocalizeEntity(_entity);
			}

			internal void RevertChanges()
			{
				foreach (var translationDescriptor in _localizations.Values)
				{
					translationDescriptor.RevertChanges();
				}
				EntityTranslationHelper.LocalizeEntity(_entity);
			}

			#endregion // Internal Methods


			#region Private Methods

			/// <summary>
			/// Each type exposes its name, description and image under its own members, so they are
			/// read by pattern match. Galleries and page sizes use DisplayName, a shared image is
			/// its own image and has no description, and an unmatched type leaves all three null.
			/// </summary>
			private void InitialiseDisplayData()
			{
				_image = null;
				_name = null;
				_description = null;

				switch (_entity)
				{
					case OutputScheme outputScheme:
						_image = outputScheme.SharedImage;
						_name = outputScheme.Name;
						_description = outputScheme.Description;
						break;

					case SchemeCategory schemeCategory:
						_image = schemeCategory.SharedImage;
						_name = schemeCategory.Name;
						_description = schemeCategory.Description;
						break;

					case ReportDefinition reportDefinition:
						_image = reportDefinition.SharedImage;
						_name = reportDefinition.Name;
						_description = reportDefinition.Description;
						break;

					case ReportDefinitionCategory reportDefinitionCategory:
						_image = reportDefinitionCategory.SharedImage;
						_name = reportDefinitionCategory.Name;
						_description = reportDefinitionCategory.Description;
						break;

					case ReportBlock reportBlock:
						_image = reportBlock.SharedImage;
						_name = reportBlock.Name;
						_description = reportBlock.Description;
						break;

					case ReportBlockCategory reportBlockCategory:
						_image = reportBlockCategory.SharedImage;
						_name = reportBlockCategory.Name;
						_description = reportBlockCategory.Description;
						break;

					case OutputTask outputTask:
						_image = outputTask.SharedImage;
						_name = outputTask.Name;
						_description = outputTask.Description;
						break;

					case ReportingOutputTaskGallery reportingOutputTaskGallery:
						_name = reportingOutputTaskGallery.DisplayName;
						_description = reportingOutputTaskGallery.Description;
						break;

					case SharedImage sharedImage:
						_image = sharedImage;
						_name = sharedImage.Name;
						break;

					case SharedImageCategory sharedImageCategory:
						_name = sharedImageCategory.Name;
						_description = sharedImageCategory.Description;
						break;

					case ReportingRequiredPageSize reportingRequiredPageSize:
						_name = reportingRequiredPageSize.DisplayName;
						_description = reportingRequiredPageSize.Description;
						break;

					case OutputLogicalPrinter outputLogicalPrinter:
						_name = outputLogicalPrinter.Name;
						_description = outputLogicalPrinter.Description;
						break;

					case OutputLogicalProgram outputLogicalProgram:
						_name = outputLogicalProgram.Name;
						_description = outputLogicalProgram.Description;
						break;
				}
			}

			/// <summary>
			/// Creates one descriptor for each existing record, keyed by locale; Dictionary.Add
			/// throws if two records share a locale.
			/// </summary>
			private void InitialiseLocalizations()
			{
				_localizations = new Dictionary<string, TranslationDescriptor>();
				var entityTranslations = EntityTranslationHelper.GetEntityTranslations(_entity);
				foreach (var translation in entityTranslations)
				{
					_localizations.Add(translation.Locale, _viewModel.CreateTranslationDescriptor(translation));
				}
			}

			/// <summary>
			/// A locale without a record gets a new one from CreateEntityTranslations. It is cached
			/// so that later edits to it are committed with the rest.
			/// </summary>
			private TranslationDescriptor GetLocalization(string locale)
			{
				TranslationDescriptor translationDescriptor;
				if (!_localizations.TryGetValue(locale, out translationDescriptor))
				{
					var entityTranslations = EntityTranslationHelper.CreateEntityTranslations(locale, _entity);
					translationDescriptor = _viewModel.CreateTranslationDescriptor(entityTranslations);
					_localizations.Add(locale, translationDescriptor);
				}
				return translationDescriptor;
			}

			#endregion // Private Methods
		}

		#endregion // EntityDescriptor Class


		#region TranslationDescriptor Class

		/// <summary>
		/// Edits one owner's layer of a translation record for one locale. The name and description
		/// at construction are kept to detect changes at commit and to restore them at revert.
		/// </summary>
		public class TranslationDescriptor : BaseObservable
		{
			#region Member Variables

			private EntityTranslations _entityTranslations;
			private readonly TranslationOwnerType _ownerType;

			private bool _hasNameConflict;

			private readonly string _originalName;
			private readonly string _originalDescription;

			#endregion // Member Variables


			#region Constructor

			public TranslationDescriptor(EntityTranslations entityTranslations, TranslationOwnerType ownerType)
			{
				_entityTranslations = entityTranslations;
				_ownerType = ownerType;

				_originalName = _entityTranslations.GetName(_ownerType);
				_originalDescription = _entityTranslations.GetDescription(_ownerType);
			}

			#endregion // Constructor


			#region Public Properties

			public string Locale { get { return _entityTranslations.Locale; } }
			/// <summary>
			/// Writes go straight to the record, and Name is raised only when the value differs.
			/// </summary>
			public string Name { get { return _entityTranslations.GetName(_ownerType); } set { if (_entityTranslations.GetName(_ownerType) != value) { _entityTranslations.SetName(_ownerType, value); OnPropertyChanged("Name"); } } }
			public string Description { get { return _entityTranslations.GetDescription(_ownerType); } set { if (_entityTranslations.GetDescription(_ownerType) != value) { _entityTranslations.SetDescription(_ownerType, value); OnPropertyChanged("Description"); } } }
			public string LormeNixName
			{
				get
				{
					// Only a YourCompanyUser sees the LormeNixUser layer as a read-only fallback.
					// For a LormeNixUser this returns null, so the LormeNix columns fall back to
					// the entity's own name and description.
					if (_ownerType == TranslationOwnerType.OperatingCompany)
					{ return _entityTranslations.GetName(TranslationOwnerType.LormeNix); }
					return null;
				}
			}
			/// <summary>
			/// Follows the same rule as LormeNixName: only the OperatingCompany layer sees the
			/// LormeNix description.
			/// </summary>
			public string LormeNixDescription
			{
				get
				{
					if (_ownerType == TranslationOwnerType.OperatingCompany)
					{ return _entityTranslations.GetDescription(TranslationOwnerType.LormeNix); }
					return null;
				}
			}
			public bool HasNameConflict { get { return _hasNameConflict; } set { UpdateProperty("HasNameConflict", ref _hasNameConflict, value); } }

			#endregion // Public Properties


			#region Internal Methods

			/// <summary>
			/// Only records whose owner name or description differ from the construction values are
			/// passed to UpdateTranslations.
			/// </summary>
			internal void CommitChanges()
			{
				if (_originalName != _entityTranslations.GetName(_ownerType) || _originalDescription != _entityTranslations.GetDescription(_ownerType))
				{
					EntityTranslationHelper.UpdateTranslations(_entityTranslations);
				}
			}

			/// <summary>
			/// Pushes the original values through UpdateTranslations, then puts the edited values
			/// back on the record, so the dialog keeps showing the user's edits after a failed
			/// save. For example, if Rechnung was edited to Faktura, UpdateTranslations gets
			/// Rechnung and the field shows Faktura again.
			/// </summary>
			internal void RevertChanges()
			{
				var newName = _entityTranslations.GetName(_ownerType);
				var newDescription = _entityTranslations.GetDescription(_ownerType);
				if (_originalName != newName || _originalDescription != newDescription)
				{
					_entityTranslations.SetName(_ownerType, _originalName);
					_entityTranslations.SetDescription(_ownerType, _originalDescription);

					EntityTranslationHelper.UpdateTranslations(_entityTranslations);

					_entityTranslations.SetName(_ownerType, newName);
					_entityTranslations.SetDescription(_ownerType, newDescription);
				}
			}

			#endregion // Internal Methods
		}

		#endregion // TranslationDescriptor Class


		#region CompareByDisplayName

		/// <summary>
		/// The comparison is ordinal and case-sensitive: Zulu sorts before afrikaans because
		/// uppercase letters have lower code points. Nulls sort first.
		/// </summary>
		private class CompareByDisplayName : IComparer<TranslationLanguage>
		{
			#region Member Variables

			private static CompareByDisplayName _instance;

			#endregion // Member Variables


			#region Constructor

			private CompareByDisplayName()
			{
			}

			#endregion // Constructor


			#region Public Properties

			/// <summary>
			/// Created on first use and reused after that.
			/// </summary>
			internal static CompareByDisplayName Instance { get { if (_instance == null) { _instance = new CompareByDisplayName(); } return _instance; } }

			#endregion // Public Properties


			#region IComparer Methods

			public int Compare(TranslationLanguage lhs, TranslationLanguage rhs)
			{
				if ((lhs == null) && (rhs == null))
				{ return 0; }
				if (lhs == null)
				{ return -1; }
				if (rhs == null)
				{ return 1; }

				return string.CompareOrdinal(lhs.DisplayName, rhs.DisplayName);
			}

			#endregion // IComparer Methods
		}

		#endregion // CompareByDisplayName
	}
}
