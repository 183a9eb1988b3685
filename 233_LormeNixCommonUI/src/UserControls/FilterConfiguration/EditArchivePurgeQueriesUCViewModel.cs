/*
 * Edits the current user's Tract filter queries in a name-sorted list, editing a clone of the
 * selected query so the cached original stays untouched until save. Selecting a query clones it
 * and parses its XML content into WorkingQueryPacket, which validation rules read through
 * GetQueryPacket. Saving writes the packet back as XML and hands the clone to QueryModelManagerBC.
 * New and copied queries are added to the local list and flagged by _addingNewQuery; after a
 * successful save they are swapped for the cached saved instance, and when changes are discarded
 * they are removed again. Command availability is re-queried whenever the selection or HasChanges
 * changes.
 */
using Microsoft.Win32;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.Resources;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
	public class EditArchivePurgeQueriesUCViewModel : DeletableBaseViewModel, IViewAware<EditArchivePurgeQueriesUC>, IQueryPacketProvider, ICleanupable
	{
		private readonly ICommonDialogService _commonDialogService;
		/// <summary>
		/// Source for QueriesView; holds the loaded models plus any unsaved new or copied ones,
		/// which are added here before they exist in the entity cache.
		/// </summary>
		private readonly ObservableCollection<QueryModel> _cachedQueries = new ObservableCollection<QueryModel>();
		private readonly ListCollectionView _queriesView;
		private readonly DelegateCommand<QueryModel> _querySelectionChangedCommand;
		private readonly DelegateCommand _newQueryCommand;
		private readonly DelegateCommand _copyQueryCommand;
		private readonly DelegateCommand _saveQueryCommand;
		private readonly DelegateCommand _cancelQueryChangesCommand;
		private readonly EditArchivePurgeQueriesUC _view;
		private readonly QueryModelManagerBC _queryModelManagerBC;
		private QueryModel _selectedQuery;
		/// <summary>
		/// Editable copy of _selectedQuery; because edits land here, DiscardChanges can rebuild it
		/// from the untouched selection.
		/// </summary>
		private QueryModel _clonedSelectedQuery;
		/// <summary>
		/// Parsed form of the clone's XML Content; GetModel and DoSave serialise it back into
		/// Content.
		/// </summary>
		private QueryPacket _workingQueryPacket = new QueryPacket();
		private bool _isQueryNameFocused;
		/// <summary>
		/// True while the selection is a new or copied query that has not been saved; it decides
		/// whether discarding removes the item from the list and whether PostSave swaps in the
		/// cached instance.
		/// </summary>
		private bool _addingNewQuery;
		private bool _isCancelling;

		public EditArchivePurgeQueriesUCViewModel(ICommonDialogService commonDialogService, SavableViewModelDependencies dependencies, EditArchivePurgeQueriesUC view)
			: base(dependencies)
		{
			if (commonDialogService == null)
			{
				throw new ArgumentNullException(nameof(commonDialogService));
			}

			if (view == null)
			{
				throw new ArgumentNullException(nameof(view));
			}

			_view = view;
			_view.ViewModel = this;
			_commonDialogService = commonDialogService;

			_queryModelManagerBC = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>();

			// Init our commands
			_querySelectionChangedCommand = new DelegateCommand<QueryModel>(QuerySelectionChanged);
			_newQueryCommand = new DelegateCommand(OnNewQuery);
			_copyQueryCommand = new DelegateCommand(OnCopyQuery, CanCopyQuery);
			_saveQueryCommand = new DelegateCommand(OnSaveQuery, CanSaveQuery);
			_cancelQueryChangesCommand = new DelegateCommand(OnCancelQueryChanges, CanCancelQueryChanges);

			// Query the models for the current user
			foreach (QueryModel queryModel in _queryModelManagerBC.GetModelsByUser(LogonAPI.Instance.CurrentlyLoggedInUserId, FilterType.Tract))
			{
				_cachedQueries.Add(queryModel);
			}

			// Create the view
			_queriesView = new ListCollectionView(_cachedQueries);
			// Sorting by Name makes view positions differ from insertion order in _cachedQueries,
			// so RemoveSelectedQueryFromList works with view indexes.
			_queriesView.SortDescriptions.Add(new SortDescription(nameof(Query.Name), ListSortDirection.Ascending));
			// Selects the first loaded model; with none loaded the selection is null, which leaves
			// the view in AddNew mode.
			SelectedQuery = _cachedQueries.FirstOrDefault();
		}

		#region Properties

		public ICommonDialogService CommonDialogService
		{
			get { return _commonDialogService; }
		}

		public ICommand QuerySelectionChangedCommand
		{
			get { return _querySelectionChangedCommand; }
		}

		public ICommand NewQueryCommand
		{
			get { return _newQueryCommand; }
		}

		public ICommand CopyQueryCommand
		{
			get { return _copyQueryCommand; }
		}

		public ICommand SaveQueryCommand
		{
			get { return _saveQueryCommand; }
		}

		public ICommand CancelQueryChangesCommand
		{
			get { return _cancelQueryChangesCommand; }
		}



		public ListCollectionView QueriesView
		{
			get { return _queriesView; }
		}

		public QueryModel SelectedQuery
		{
			get { return _selectedQuery; }
			set
			{
				// Side effects run only when the selection really changes: a non-null query is
				// cloned and edited in Edit mode, null switches to AddNew, and the view's current
				// item is moved to match.
				if (Set(ref _selectedQuery, value, nameof(SelectedQuery)))
				{
					if (_selectedQuery != null)
					{
						ClonedSelectedQuery = (QueryModel)_selectedQuery.Clone();
						Mode = Mode.Edit;
					}
					else
					{
						ClonedSelectedQuery = null;
						Mode = Mode.AddNew;
					}
					_queriesView.MoveCurrentTo(_selectedQuery);
					UpdateCommands();
				}
			}
		}

		public QueryModel ClonedSelectedQuery
		{
			get { return _clonedSelectedQuery; }
			private set
			{
				if (Set(ref _clonedSelectedQuery, value, nameof(ClonedSelectedQuery)))
				{
					if (_clonedSelectedQuery != null)
					{
						// Each new clone rebuilds the packet from its stored XML and calculated
						// values, which throws away any edits held in the previous packet.
						WorkingQueryPacket = MetadataParser.GetPacketFromXML(_clonedSelectedQuery.Content, calculatedValues: _clonedSelectedQuery.CalculatedValues);
					}
					else
					{
						WorkingQueryPacket = new QueryPacket();
					}
				}
			}
		}

		public QueryPacket WorkingQueryPacket
		{
			get { return _workingQueryPacket; }
			private set { Set(ref _workingQueryPacket, value, nameof(WorkingQueryPacket)); }
		}

		public bool IsQueryNameFocused
		{
			get { return _isQueryNameFocused; }
			set { Set(ref _isQueryNameFocused, value, nameof(IsQueryNameFocused)); }
		}

		public EditArchivePurgeQueriesUC View
		{
			get { return _view; }
		}

		#endregion

		public void Cleanup()
		{
			Validator.RemoveAllErrors();
		}

		#region IQueryPacketProvider member functions
		public QueryPacket GetQueryPacket()
		{
			// Returns the live working packet rather than a copy, so validation sees the edits in
			// progress.
			return _workingQueryPacket;
		}
		#endregion 

		#region DeletableBaseViewModel overrides

		public override bool HasChanges
		{
			get
			{
				return base.HasChanges;
			}
			set
			{
				base.HasChanges = value;
				// Save, copy and cancel availability all depend on HasChanges, so the commands are
				// re-queried on every set.
				UpdateCommands();
			}
		}

		protected override bool CanDelete()
		{
			return _selectedQuery != null && base.CanDelete();
		}

		protected override object GetModel()
		{
			if (_clonedSelectedQuery != null)
			{
				// Serialises pending packet edits into the clone before the base class uses the
				// model; when nothing is selected the result is null.
				_clonedSelectedQuery.Content = _workingQueryPacket.BuildXML();
			}
			return _clonedSelectedQuery;
		}

		public override bool CancelChanges()
		{
			bool wasCancelled = false;

			// A nested call while a cancel is already in progress returns false immediately
			// instead of prompting again.
			if (!_isCancelling)
			{
				_isCancelling = true;
				wasCancelled = base.CancelChanges();
				_isCancelling = false;
			}

			return wasCancelled;
		}

		public override void DiscardChanges()
		{
			Validator.RemoveAllErrors();
			// A never-saved query is dropped from the list; an existing query gets a fresh clone,
			// which also re-parses WorkingQueryPacket.
			if (_addingNewQuery)
			{
				// Remove the added query from the list since this was a new one
				RemoveSelectedQueryFromList();
				_addingNewQuery = false;
			}
			else
			{
				// Reset back to the original value
				ClonedSelectedQuery = (QueryModel)_selectedQuery.Clone();
			}
			HasChanges = false;
		}

		public override IList<BrokenRule> Validate()
		{
			IList<BrokenRule> brokenRules = base.Validate();
			// All duplicated names go into one broken rule, joined with ", "; for example, two
			// properties named Status yield a single message containing "Status".
			IEnumerable<string> duplicatedPropertyNames = MetadataParser.GetDuplicatedProperyNames(WorkingQueryPacket.QueryProperties);

			if (duplicatedPropertyNames.Any())
			{
				brokenRules.Add(new BrokenRule(string.Format(Resource.InvalidSyntax_DuplicatedPropertyNames, string.Join(", ", duplicatedPropertyNames))));
			}

			return brokenRules;
		}

		protected override Foundation.Validation.ResultInfo DoSave()
		{
			// The clone is what gets persisted, not the original selection, so packet edits are
			// copied into its Content first.
			_clonedSelectedQuery.Content = WorkingQueryPacket.BuildXML();
			return new Foundation.Validation.ResultInfo(_queryModelManagerBC.AddOrUpdateQueryModel(_clonedSelectedQuery));
		}

		protected override void PostSave(Foundation.Validation.ResultInfo resultInfo)
		{
			base.PostSave(resultInfo);
			if (resultInfo != null && !resultInfo.HasError)
			{
				// The unsaved placeholder is replaced by the instance fetched from the entity
				// cache by the clone's Id, then selected, so later clones come from the cached
				// object.
				if (_addingNewQuery)
				{
					// Remove the existing one and add it back in
					QueryModel savedQueryModel = EntityCacheFactory.Instance.GetCache<QueryModel>().GetValue(_clonedSelectedQuery.Id);
					_cachedQueries.Remove(_selectedQuery);
					_cachedQueries.Add(savedQueryModel);
					_addingNewQuery = false;
					SelectedQuery = savedQueryModel;
				}

				// Force the mode back since it is using the cached copies
				Mode = Mode.Edit;
			}
		}

		protected override void PostDelete(Foundation.Validation.ResultInfo resultInfo)
		{
			if (!resultInfo.HasError)
			{
				// Remove the item to avoid reloading data and losing our current spot in the list.
				RemoveSelectedQueryFromList();

				// Force the mode back since it is using the cached copies
				Mode = Mode.Edit;
			}

			base.PostDelete(resultInfo);
		}

		#endregion DeletableBaseViewModel overrides


		#region Private helper functions

		private void UpdateCommands()
		{
			_newQueryCommand.RaiseCanExecuteChanged();
			_copyQueryCommand.RaiseCanExecuteChanged();
			_saveQueryCommand.RaiseCanExecuteChanged();
			_cancelQueryChangesCommand.RaiseCanExecuteChanged();
			// _deleteCommand comes from the base class, and its CanDelete depends on the selection
			// held here.
			_deleteCommand.RaiseCanExecuteChanged();
		}

		private void QuerySelectionChanged(QueryModel newSelectedQuery)
		{
			// Re-selecting the current item does nothing. When nothing is selected yet, the new
			// item is taken without calling CancelChanges.
			if (newSelectedQuery != _selectedQuery)
			{
				if (_selectedQuery != null && CancelChanges())
				{
					// If the user did not cancel out of their changes, just switch the selection back
					_queriesView.MoveCurrentTo(_selectedQuery);
					UpdateCommands();
				}
				else
				{
					SelectedQuery = newSelectedQuery;
				}
			}
		}

		private void RemoveSelectedQueryFromList()
		{
			// The position is read from the sorted view before removal, so the neighbour that
			// slides into that index becomes the selection. For example, removing index 2 of 5
			// selects the item that was at index 3; removing index 4 of 5 leaves a count of 4 and
			// falls through to MoveCurrentToLast.
			int currentPosition = _queriesView.IndexOf(_selectedQuery);
			_cachedQueries.Remove(_selectedQuery);

			int count = _queriesView.Count;
			// A view Count of -1 falls back to the source collection's count.
			if (count == -1)
			{
				count = _cachedQueries.Count;
			}

			if (count > 0)
			{
				// -1 means the removed item was not found in the view, so the selection restarts
				// at the first item.
				if (currentPosition == -1)
				{
					_queriesView.MoveCurrentToFirst();
				}
				else if (count > currentPosition)
				{
					_queriesView.MoveCurrentToPosition(currentPosition);
				}
				else
				{
					_queriesView.MoveCurrentToLast();
				}

				SelectedQuery = _queriesView.CurrentItem as QueryModel;
			}
			else
			{
				SelectedQuery = null;
			}
		}

		#endregion

		#region Command execution functions

		private void OnNewQuery()
		{
			// Proceeds only when CancelChanges returns false; a true result leaves the current
			// edits in place.
			if (!CancelChanges())
			{
				QueryModel newQuery = new QueryModel(LogonAPI.Instance.CurrentlyLoggedInUserId, FilterType.Tract, BusinessObjectProject)
				{

					BusinessObjectMetadata = GetBusinessObjectMetadata(BusinessObjectProject),
					PortalType = PortalType.None,
					IsPublic = true,
					IsSecure = false,
					IncludeHistory = false,
					RefreshRate = RefreshRate.NoRefresh,
					RefreshOnFocus = false,
					AllowPerUserRefreshRates = false,			
					NumberOfResultsSelectionListId = null
				};

				// Add it to the cached items list to show in list, but DO NOT set the cache item yet.. it must be saved first
				_cachedQueries.Add(newQuery);
				_addingNewQuery = true;
				// Marks the unsaved query as dirty so Save and Cancel are enabled before any field
				// is edited.
				HasChanges = true;

				SelectedQuery = newQuery;
				// Asks the view, through the bound IsQueryNameFocused property, to focus the name
				// field.
				IsQueryNameFocused = true;
			}
		}

		private bool CanCopyQuery()
		{
			// Copying is blocked while edits are pending, so the copy carries no unsaved changes.
			return _selectedQuery != null && !HasChanges;
		}

		private void OnCopyQuery()
		{
			if (!CancelChanges())
			{
				// The copy is named with the General_Prefix_CopyOf format and saved at once, so it
				// stays in the unsaved state only if that save fails.
				QueryModel copiedQuery = _clonedSelectedQuery.CreateCopy();
				copiedQuery.Name = string.Format(Resource.General_Prefix_CopyOf, _clonedSelectedQuery.Name);

				// Add it to the cached items list to show in list, but DO NOT set the cache item yet.. it must be saved first
				_cachedQueries.Add(copiedQuery);
				_addingNewQuery = true;
				SelectedQuery = copiedQuery;

				// Save the changes
				Save();
				IsQueryNameFocused = true;
			}
		}

		private bool CanSaveQuery()
		{
			// Needs a selection, pending changes and the base CanSave check.
			return _selectedQuery != null && HasChanges && CanSave();
		}

		private void OnSaveQuery()
		{
			Save();
		}

		private bool CanCancelQueryChanges()
		{
			return _selectedQuery != null && HasChanges;
		}

		private void OnCancelQueryChanges()
		{
			// Discards without a prompt, unlike selection changes and New/Copy, which go through
			// CancelChanges.
			DiscardChanges();
		}

		#endregion
	}
}
