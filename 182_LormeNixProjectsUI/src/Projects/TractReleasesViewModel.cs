/*
 * Lists projects in the tract release category that are linked to structures of the controller's
 * cached current project. The constructor collects that project's structure ids as masters and
 * expands them through the tract quote manager into linked structure ids. ResetReleaseFilters
 * later turns those ids into query filters. A RefreshTractReleasesEvent is relayed as
 * RequestRefresh so a view can reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm.Native;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Projects.UI.Services;
using LormeNix.Projects.UI.Services.ImportSync;
using Prism.Events;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Projects.UI.Projects
{
	public sealed class TractReleasesViewModel : BaseTractReleasesViewModel
	{
		public TractReleasesViewModel(
			SavableViewModelDependencies dependencies,
			IProjectsController controller,
			IEventAggregator eventAggregator,
			ImportSyncService importSyncService,
			QueryPropertiesTemplateHelper templateHelper,
			IEditableQueryResultsManager resultsManager,
			ICommonDialogService commonDialogService,
			IProjectsDialogService projectsDialogService,
			IApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC) : base(
				dependencies,
				controller,
				eventAggregator,
				importSyncService,
				templateHelper,
				resultsManager,
				commonDialogService,
				projectsDialogService)
		{
			// Read once here and used as the category value in each filter reset; if Get returns
			// null, the category filter receives a null value.
			_projectCategoryTractRelease = applicationSelectionListItemManagerBC.Get(SystemSelectionListItemIds.ProjectCategoryTractRelease);

			// Get the structures that are in the tract quote
			controller.CachedCurrentProject.OrderTransactions.ForEach(x => x.Structures.ForEach(s => _masterStructureDbIds.Add(s.DatabaseId)));

			// Get all of the structures that have the any link type to the master structures
			foreach (long? structureId in _masterStructureDbIds)
			{
				IEnumerable<long?> linkedStructureIds = _tqmbc.GetStructureIdsFromLinkedStructureId(structureId, StructureLinkType.All);
				foreach (long? linkedStructureId in linkedStructureIds)
				{
					_linkedStructureDbIds.Add(linkedStructureId);

					// Is the linked structure a dependent linked structure to a master structure?
					long? linkadStructureLinkedStructureId = _tqmbc.GetLinkedStructureIdFromStructureId(linkedStructureId, StructureLinkType.DependentPrimary);
					// The dependent-primary parent is added only when it is itself a master, so
					// masters with dependents also appear in the linked set.
					if (linkadStructureLinkedStructureId.HasValue && _masterStructureDbIds.Contains(linkadStructureLinkedStructureId.GetValueOrDefault()))
					{
						_linkedStructureDbIds.Add(linkadStructureLinkedStructureId);
					}
				}
			}
			// The event payload is ignored; RequestRefresh handlers receive this view model as
			// sender and empty arguments.
			eventAggregator.GetEvent<RefreshTractReleasesEvent>().Subscribe(_ => RequestRefresh?.Invoke(this, EventArgs.Empty));
		}

		public override bool ShowIsLinkedColumn => true;

		public event EventHandler RequestRefresh;

		/// <summary>
		/// Returns the same fixed id for every instance, identifying this view's query settings.
		/// </summary>
		protected override Guid GetQuerySettingsId()
		{
			return _tractReleaseViewModelSettingsId;
		}

		/// <summary>
		/// Rebuilds the release filters each time: an IN filter on linked structure id followed by
		/// a project category filter, or a single filter that matches nothing when no links were
		/// found.
		/// </summary>
		protected override void ResetReleaseFilters(QueryPacket queryPacket)
		{
			BusinessPropertyMetadata metadataLinkedStructure = MetadataHelper.GetBusinessPropertyMetadata(Metadata.StructureBusinessPropertyLinkedStructureId);

			// Need to reset the query filter to be filter by the linked structure ids and the project category
			queryPacket.Filters.Clear();
			if (_linkedStructureDbIds.Any())
			{
				StringBuilder sb = new StringBuilder();
				// Skips repeated ids so each appears only once in the list.
				HashSet<long> added = new HashSet<long>();
				foreach (long linkedStructureDbId in _linkedStructureDbIds)
				{
					if (!added.Contains(linkedStructureDbId))
					{
						added.Add(linkedStructureDbId);
						// Each id is quoted and followed by a comma, so ids 12 and 40 give
						// '12','40', which the TrimEnd below turns into '12','40'.
						sb.Append($"'{linkedStructureDbId}',");
					}
				}

				string filter = sb.ToString();
				filter = filter.TrimEnd(',');

				queryPacket.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.Yes, metadataLinkedStructure, QueryFilterCriterion.In, filter, QueryFilterCloseParenthesis.Yes, QueryFilterOperand.Or, false, false));
			}
			else
			{
				// If the list is empty use -1 to make sure that no rows come back if there are no linked structures
				queryPacket.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.No, metadataLinkedStructure, QueryFilterCriterion.EqualTo, "-1", QueryFilterCloseParenthesis.No, QueryFilterOperand.And, false, false));
				// Returning here leaves out the category filter.
				return;
			}

			// Only show projects in the tract release category
			queryPacket.QueryFilters.Add(new QueryFilter(QueryFilterOpenParenthesis.No, MetadataHelper.GetBusinessPropertyMetadata(Metadata.ProjectBusinessPropertyProjectCategory), QueryFilterCriterion.EqualTo, _projectCategoryTractRelease?.Value, QueryFilterCloseParenthesis.No, QueryFilterOperand.And, false, false));
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this manager is ready when the
		/// constructor queries structure links.
		/// </summary>
		private readonly TractQuoteManagerBC _tqmbc = ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();

		private readonly ApplicationSelectionListItem _projectCategoryTractRelease;
		/// <summary>
		/// Masters are the structure ids from the current project's order transactions; linked ids
		/// are the structures found from them, plus masters that are dependent-primary targets.
		/// </summary>
		private readonly HashSet<long?> _masterStructureDbIds = new HashSet<long?>();
		private readonly HashSet<long?> _linkedStructureDbIds = new HashSet<long?>();

		private static readonly Guid _tractReleaseViewModelSettingsId = new Guid("94226CF5-D1D2-4794-9EA0-FE489FB8B3A8");
	}
}
