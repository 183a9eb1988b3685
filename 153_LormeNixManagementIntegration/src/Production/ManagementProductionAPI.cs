/*
 * Serves production integration from the management side. It builds production job data by calling
 * a production business component, then adds pricing, part codes, delivery notes, job categories,
 * customer accounting ids and model file paths to the returned groups. It also reads and writes
 * tracking points on items, production groups, design input groups and structures, adds priced
 * manual items to order transactions, overrides calendar units, stores third-party credentials and
 * references, and forwards jobs and delivery-date changes to a production message sender. Two
 * instance fields, _calledFromProduction and _selectionListItems, are set while tracking points
 * are processed and read back through GetCurrentPersonnelId, GetPersonnelUserName and
 * ResolveAssociateName, which the audit manager and tracking point updater call back into. The
 * callbacks therefore report whatever the most recent tracking point call left behind.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Integration.Metadata;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.FacilityData;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Materials.API;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MessengerService.DataTransferObjects;
using LormeNix.ProductionIntegration.JobConversionAPI.Interfaces;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints.Update;
using LormeNix.ProjectManagement.BusinessLogic;
using LormeNix.ProjectManagement.BusinessLogic.Integration;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.BusinessManagers.Services.StaticHandlers.EntityInitializers;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Fusion.AppServices;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Unity;
using Unity.Resolution;
using LormeNix.Projects.UI.Shared.Tracking;
using Infra = LormeNix.Infrastructure.ManagerBC;
using BizMgr = LormeNix.Administration.BusinessManagers;
using BizEntity = LormeNix.Administration.BusinessEntities;
using Fusion = LormeNix.Fusion.Model;
using InfraEntity = LormeNix.Infrastructure.Entity;
using GroupType = LormeNix.ManagementApp.Interfaces.Production.GroupType;

namespace LormeNix.Management.Integration.Production
{
	using FacilityData = LormeNix.ManagementApp.Interfaces.FacilityData.FacilityData;
	using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;
	using Fusion = LormeNix.Fusion.Model;

	/// <summary>
	/// The class passes itself as "this" to the tracking point updater, so its ResolveAssociateName
	/// implementation answers associate-name lookups with the selection list loaded by the current
	/// tracking point call.
	/// </summary>
	public class ManagementProductionAPI : BaseManagementAPI, IManagementProductionAPI, ITrackingPointAssociateNameResolver
	{
		/// <summary>
		/// Fixed personnel id that GetCurrentPersonnelId returns when the current tracking point
		/// call was not flagged as coming from production.
		/// </summary>
		private static readonly Guid _3rdPartyPersonnelId = Guid.Parse( "6D3316AD-DECA-4713-ABD7-5CB6BF460DFD" );
		/// <summary>
		/// Fixed personnel id that GetCurrentPersonnelId returns when _calledFromProduction is
		/// true.
		/// </summary>
		private static readonly Guid _productionPersonnelId = Guid.Parse( "86D41E53-22F8-4B54-895C-5AAF4E74508F" );

		/// <summary>
		/// Static, so every instance shares it. It is filled lazily the first time
		/// ProcessProductionTrackingPoint clears with an empty id, using the ids of the
		/// ProductionTrackingPointStatus selection list items. Nothing here reloads it afterwards,
		/// so list changes made later in the process lifetime are not picked up.
		/// </summary>
		private static List<Guid> _productionTrackingPointIds = null;

		private readonly IJobConversionAPI _jobConversionAPI;
		private readonly IProductionBusMessageSender _productionBusMessageSender;
		private readonly LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi _reportingHeadlessApi;
		private readonly BizMgr.InquiriesQuotesOrders.ICompanyProfileBlockRelationManagerBC _companyProfileBlockRelationManagerBC;
		private readonly BizMgr.InquiriesQuotesOrders.ICompanyProfileManagerBC _companyProfileManagerBC;
		private readonly BizMgr.BusinessOrganizationConfiguration.IFacilityManagerBC _facilityManagerBC;
		private readonly ICommonDialogService _dialogService;
		private readonly ITrackingPointManagerBC _trackingPointManagerBC;
		private readonly IGroupManagerBC _groupManagerBC;
		private readonly IQueryManagerBC _queryManagerBC;
		private readonly IProjectManagerBC _projectManagerBC;
		private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
		private readonly IStructureManagerBC _structureManagerBC;
		private readonly IItemManagerBC _itemManagerBC;
		private readonly BizMgr.Scheduling.ICalendarManagerBC _calendarManagerBC;
        private readonly IApplicationSelectionListCategoryManagerBC _applicationSelectionListCategoryManagerBC;
        private readonly BizMgr.TrackingPoints.ITrackingPointDefinitionManagerBC _trackingPointDefinitionManagerBC;
		private readonly ITrackingPointUpdater _trackingPointUpdater;

		/// <summary>
		/// Set at the start of each tracking point call and read by GetCurrentPersonnelId. That
		/// method is also installed as the audit manager's user id resolver, so audit entries and
		/// stamped PersonnelId values follow the flag of the latest call.
		/// </summary>
		private bool _calledFromProduction = false;
		private readonly LormeNix.Infrastructure.AuditTracking.IAuditManager _auditManager;
		/// <summary>
		/// Holds the active items of the selection list category last resolved by
		/// GetSelectionListIdFromName, ordered by ItemOrder. It stays null until that method has
		/// run.
		/// </summary>
		private IReadOnlyList<ApplicationSelectionListItem> _selectionListItems;

		/// <summary>
		/// Resolves every collaborator itself, from the plugins folder, ManagerBCMapper and the
		/// application's Unity container. The reporting API is initialised before the tracking
		/// point updater is built, so the updater receives a ready instance.
		/// </summary>
		public ManagementProductionAPI() : base ( false )
		{
			// First() throws if the job conversion assembly yields no IJobConversionAPI plugin, so
			// the object cannot be built without it.
			_jobConversionAPI = PluginsManager.GetPluginsFromAssembly<IJobConversionAPI>( "LormeNix.ProductionIntegration.JobConversionAPI.dll", PluginsManager.SearchFolder.Programs ).First( );
			_productionBusMessageSender = new ProductionBusMessageSender( );

			_reportingHeadlessApi = new LormeNix.Reporting.UI.SelectionAPI.ReportingHeadlessProcessingApi( );
            _reportingHeadlessApi.InitialiseHeadlessProcessing();

			_companyProfileBlockRelationManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<BizMgr.InquiriesQuotesOrders.CompanyProfileBlockRelationManagerBC, BizEntity.InquiriesQuotesOrders.CompanyProfileBlockRelation>();
			_companyProfileManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<BizMgr.InquiriesQuotesOrders.CompanyProfileManagerBC, BizEntity.InquiriesQuotesOrders.CompanyProfile>();
			_facilityManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<BizMgr.BusinessOrganizationConfiguration.FacilityManagerBC, BizEntity.BusinessOrganizationConfiguration.Facility>();
			_trackingPointManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
			_dialogService = Fusion.ApplicationModel.UnityContainer.Resolve<ICommonDialogService>();
			_groupManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
			_queryManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();
			_projectManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
			_orderTransactionManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
			_structureManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
			_itemManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
			_calendarManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<BizMgr.Scheduling.CalendarManagerBC, BizEntity.Scheduling.Calendar>();
			_applicationSelectionListCategoryManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>();
            _trackingPointDefinitionManagerBC = Infra.ManagerBCMapper.Instance.GetManagerBC<BizMgr.TrackingPoints.TrackingPointDefinitionManagerBC, BizEntity.TrackingPoints.TrackingPointDefinition>();
			_auditManager = Fusion.ApplicationModel.UnityContainer.Resolve<LormeNix.Infrastructure.AuditTracking.IAuditManager>( );
            LormeNix.Projects.UI.Shared.Tracking.SilentTrackingPointMessenger trackingPointMessenger = Fusion.ApplicationModel.UnityContainer.Resolve<LormeNix.Projects.UI.Shared.Tracking.SilentTrackingPointMessenger>();

            // The ParameterOverride names must match the updater constructor's parameter names.
            // This way the updater shares this object's audit manager and the silent messenger
            // rather than getting fresh ones from the container.
            _trackingPointUpdater = Fusion.ApplicationModel.UnityContainer.Resolve<ITrackingPointUpdater>(new ParameterOverride( "auditManager", _auditManager ), new ParameterOverride( "messenger", trackingPointMessenger ));
			// The updater gets the same reporting instance that ProcessProductionTrackingPoint
			// passes as toolInterface.
			_trackingPointUpdater.SetReportingHeadlessProcessingApi( _reportingHeadlessApi );
		}

		/// <summary>
		/// Stores the supplied collaborators as given. Unlike the parameterless constructor, it
		/// neither calls InitialiseHeadlessProcessing nor calls SetReportingHeadlessProcessingApi
		/// on the updater.
		/// </summary>
		public ManagementProductionAPI( IJobConversionAPI jobConversionAPI, IProductionBusMessageSender productionBusMessageSender, LormeNix.Reporting.UI.SelectionAPI.IReportingHeadlessProcessingApi reportingHeadlessProcessingApi, BizMgr.InquiriesQuotesOrders.ICompanyProfileBlockRelationManagerBC companyProfileBlockRelationManagerBC, BizMgr.InquiriesQuotesOrders.ICompanyProfileManagerBC companyProfileManagerBC, BizMgr.BusinessOrganizationConfiguration.IFacilityManagerBC facilityManagerBC, ITrackingPointManagerBC trackingPointManagerBC, ICommonDialogService dialogService, IGroupManagerBC groupManagerBC, IQueryManagerBC queryManagerBC, IProjectManagerBC projectManagerBC, IOrderTransactionManagerBC orderTransactionManagerBC, IStructureManagerBC structureManagerBC, IItemManagerBC itemManagerBC, BizMgr.Scheduling.ICalendarManagerBC calendarManagerBC, IApplicationSelectionListCategoryManagerBC applicationSelectionListCategoryManagerBC, BizMgr.TrackingPoints.ITrackingPointDefinitionManagerBC trackingPointDefinitionManagerBC, ITrackingPointUpdater trackingPointUpdater, LormeNix.Infrastructure.AuditTracking.IAuditManager auditManager ) : base( false )
		{
			_jobConversionAPI = jobConversionAPI;
			_productionBusMessageSender = productionBusMessageSender;
			_reportingHeadlessApi = reportingHeadlessProcessingApi;
			_companyProfileBlockRelationManagerBC = companyProfileBlockRelationManagerBC;
			_companyProfileManagerBC = companyProfileManagerBC;
			_facilityManagerBC = facilityManagerBC;
			_trackingPointManagerBC = trackingPointManagerBC;
			_dialogService = dialogService;
			_groupManagerBC = groupManagerBC;
			_queryManagerBC = queryManagerBC;
			_projectManagerBC = projectManagerBC;
			_orderTransactionManagerBC = orderTransactionManagerBC;
			_structureManagerBC = structureManagerBC;
			_itemManagerBC = itemManagerBC;
			_calendarManagerBC = calendarManagerBC;
			_applicationSelectionListCategoryManagerBC = applicationSelectionListCategoryManagerBC;
			_trackingPointDefinitionManagerBC = trackingPointDefinitionManagerBC;
			_trackingPointUpdater = trackingPointUpdater;
			_auditManager = auditManager;

		}

		/// <summary>
		/// Returns the saved searches registered for the production group business object type.
		/// </summary>
		public IEnumerable<Search> GetProductionJobSearches()
		{
			return ManagementMetadataAPI.GetTypeSearches( Guid.Empty, BusinessObjectProductionGroup );
		}

		/// <summary>
		/// Loads the saved query by id, refreshes it, parses its XML content into a search
		/// expression against its business object metadata, and runs the search. The resulting
		/// table is named "Production".
		/// </summary>
		public DataTable GetAvailableProductionJobs( Guid searchId )
		{
			Query query = _queryManagerBC.Get( searchId );
			
			// The query is refreshed before its Content and BusinessObjectMetadata are read, so
			// the parse works on the refreshed query.
			_queryManagerBC.RefreshQuery( query, new AdminSyncManager( ) );

			ParseXmlOutParameters parseResults;
			// The parse results produced here are handed on to ExecuteSearchAndProcessResults
			// along with the expression, so both calls must use the same parse.
			string expression = MetadataParser.ParseXML( query.Content, query.BusinessObjectMetadata, true, out parseResults, includeParenthesisAroundExpressions:true );
			DataTable dt = _queryManagerBC.ExecuteSearchAndProcessResults( expression, parseResults );

			dt.TableName = "Production";

			return dt;
		}

		/// <summary>
		/// Gets the job list from the ProductionBC custom function, then orders it by Reference
		/// using IntelligentStringComparer. The ordering is lazy, so it runs when the caller
		/// enumerates the result.
		/// </summary>
		public IEnumerable<JobData> GetAvailableProductionJobs( string reference, GroupType groupType, bool includeAllGroups = false )
		{
			IEnumerable<JobData> jobs = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<JobData>, ProductionBC>(
				ProductionBC.CustomFunction.GetAvailableProductionJobs, reference, groupType, includeAllGroups );
			return jobs.OrderBy( j => j.Reference, new IntelligentStringComparer( ) );
		}

		/// <summary>
		/// Maps the structure to its groups and passes only the group database ids (the dictionary
		/// values) to the group-id overload. The Guid keys are not used.
		/// </summary>
		public virtual IEnumerable<GroupData> GetProductionJobDetails( long structureId, GroupType groupType, bool includeAllItems = false, bool includePieces = false, bool includeCalendars = false, ExportDataType exportType = ExportDataType.Design, bool useModelFilePath = false )
		{
			Dictionary<Guid, long> groupMap = _groupManagerBC.GetGroupIdsFromStructureId( structureId );
			return GetProductionJobDetails( groupType, groupMap.Values, includeAllItems, includePieces, includeCalendars, exportType, useModelFilePath );
		}

		/// <summary>
		/// Gets a JobContainer from ProductionBC and, for each group, fills delivery notes,
		/// customer accounting id, job category, prices, part codes and file paths, and prices its
		/// pieces (RealizeDesignPacks). For the two actuals export types, the packs are then
		/// replaced. Note that exportType is passed to ProductionBC, but useModelFilePath only
		/// affects the model path root used here.
		/// </summary>
		public virtual IEnumerable<GroupData> GetProductionJobDetails( GroupType groupType, IEnumerable<long> groupIds, bool includeAllItems = false, bool includePieces = false, bool includeCalendars = false, ExportDataType exportType = ExportDataType.Design, bool useModelFilePath = false )
		{
			JobContainer jobContainer = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<JobContainer, ProductionBC>(
				ProductionBC.CustomFunction.GetProductionJobDetails, groupType, groupIds, includeAllItems, includePieces, includeCalendars, exportType );

			// Loaded once, before the loop, so each group only does an in-memory lookup by
			// JobCategoryId.
			var jobCategories = 
				ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory( ApplicationSelectionListCategoryType.JobCategory ).OrderBy( x => x.ItemOrder ).ToList();

			foreach ( GroupData group in jobContainer.Groups )
			{
				ExtendedGroupInformation extendedGroupInformation = jobContainer.GetExtendedGroupInformation( group.Id );
				StringBuilder deliveryNotes = new StringBuilder();

				// Order transaction notes come first, then group notes, appended with no separator
				// between them. A note that fails to parse as a flow document contributes nothing.
				if ( TryConvertFlowDocumentToPlainText( extendedGroupInformation.OrderTransactionDeliveryNotes, out string otDeliveryNotes ) )
				{
					deliveryNotes.Append( otDeliveryNotes );
				}

				if ( TryConvertFlowDocumentToPlainText( group.DeliveryNotes, out string groupDeliveryNotes ) )
				{
					deliveryNotes.Append( groupDeliveryNotes );
				}

				// The facility comes from the structure's manufacturing facility. It supplies both
				// the accounting id lookup below and the alternate model root path.
				BizEntity.BusinessOrganizationConfiguration.Facility facility = _facilityManagerBC.Get( group.StructureManufacturingFacilityId );
				BizEntity.InquiriesQuotesOrders.CompanyProfile companyProfile = _companyProfileManagerBC.GetShallowIfNotFromCache( extendedGroupInformation.CompanyProfilesId );

				// CustomerAccountingId is only overwritten when the profile, the facility, a block
				// relation between them and its details all exist. Otherwise the value from
				// ProductionBC is kept.
				if ( companyProfile != null && facility != null )
				{
					BizEntity.InquiriesQuotesOrders.CompanyProfileBlockDetails companyProfileBlockDetails = _companyProfileBlockRelationManagerBC.GetCompanyProfileBlockRelation( companyProfile, facility )?.CompanyProfileBlockDetails;

					if ( companyProfileBlockDetails != null )
					{
						group.CustomerAccountingId = companyProfileBlockDetails.AccountingSystemId;
					}
				}

				// If no category id matches, jobCategory is null and JobCategory becomes null.
				ApplicationSelectionListItem jobCategory = jobCategories.FirstOrDefault( asl => asl.Id == extendedGroupInformation.JobCategoryId );

				group.JobCategory = jobCategory?.Value;
				// DeliveryNotes is replaced by the plain-text combination. If neither source
				// parses, it becomes an empty string.
				group.DeliveryNotes = deliveryNotes.ToString();

				// With no facility, the alternate root is null, so RealizeDesignPacks keeps the
				// model path's own root.
				RealizeDesignPacks( jobContainer, group, useModelFilePath, facility?.MvpAlternateRootPath );
			}

			// Runs after every group has been realised as design data, because both actuals modes
			// reorganise the packs that RealizeDesignPacks has already priced.
			// ExportDataType.Design leaves the packs as they are.
			switch ( exportType )
			{
			case ExportDataType.ActualsByBatch:
				RealizeActualsByBatch( groupIds, jobContainer );
				break;
			case ExportDataType.ActualsByTruss:
				RealizeActualsByTruss( groupIds, jobContainer );
				break;
			}

			// Sorted by Reference with IntelligentStringComparer and materialised, so callers get
			// a fixed list.
			return jobContainer.Groups.OrderBy( g => g.Reference, new IntelligentStringComparer( ) ).ToList( );
		}

		/// <summary>
		/// Each group in the actuals container has been collapsed into one synthetic pack, so this
		/// returns one pack per group. The result is a List, which RealizeActualsByBatch relies on
		/// when it casts.
		/// </summary>
		public IEnumerable<PackData> GetProductionJobActuals( GroupType groupType, IEnumerable<long> groupIds )
		{
			return GetProductionJobActualsContainer( groupType, groupIds ).Groups.SelectMany(g => g.Packs).ToList();
		}

		/// <summary>
		/// Returns one detail per tracking point found for each requested configuration id on the
		/// single owner jobId. Each detail carries its configuration, facility and user name where
		/// they can be resolved. Invalid input does not throw: it returns an empty result with one
		/// message in errors.
		/// </summary>
		public IEnumerable<TrackingPointDetail> GetTrackingPointDetails ( long jobId, TrackingPointLevel trackingPointLevel, IEnumerable<Guid> trackingPointConfigurationIds, out string[] errors )
		{
			// Starts as an empty array, so callers can test errors.Length on success.
			errors = new string[ ] { };

			// A null or empty id list gives exactly one error and no details.
			if ( trackingPointConfigurationIds == null || !trackingPointConfigurationIds.Any( ) )
			{
				errors = new[] { "Error, trackingPointConfigurationIds cannot be null or empty." };
				return Array.Empty<TrackingPointDetail>();
			}

			// Only the OrderTransaction and Structure levels are supported. Any other level gives
			// one error and an empty result.
			BizEntity.TrackingPoints.BusinessObjectType businessObjectType;
			if ( trackingPointLevel == TrackingPointLevel.OrderTransaction )
			{
				businessObjectType = BizEntity.TrackingPoints.BusinessObjectType.OrderTransaction;
			}
			else if ( trackingPointLevel == TrackingPointLevel.Structure )
			{
				businessObjectType = BizEntity.TrackingPoints.BusinessObjectType.Structure;
			}
			else
			{
				errors = new[] { "Error, trackingPointLevel should be either TrackingPointLevel.OrderTransaction or TrackingPointLevel.Structure." };
				return Array.Empty<TrackingPointDetail>();
			}

			List<long> ownerIds = new List<long>() { jobId };
			// Only active facilities are mapped. A tracking point at an inactive facility gets
			// neither Facility nor TrackingPointConfigurationData.
			Dictionary<Guid, FacilityData> facilities = GetFacilityMap( );

			Dictionary<Guid, Dictionary<Guid, TrackingPointConfigurationData>> trackingPointConfigurations = new Dictionary<Guid, Dictionary<Guid, TrackingPointConfigurationData>>( );

			// Builds a configuration map for every active facility up front, including facilities
			// none of the found tracking points belong to.
			foreach ( Guid facilityId in facilities.Keys )
			{
				trackingPointConfigurations[facilityId] = GetTrackingPointConfigurationMap( facilityId, trackingPointLevel );
			}

			List<TrackingPointDetail> trackingPointDetails = new List<TrackingPointDetail>( );

			foreach ( Guid trackingPointConfigurationId in trackingPointConfigurationIds )
			{
				// One query per configuration id. A tracking point is therefore reported once for
				// each requested id it matches.
				var trackingPoints = _trackingPointManagerBC.GetTrackingPointsByConfigureTrackingPointId( ownerIds, businessObjectType, trackingPointConfigurationId );

				if ( trackingPoints != null && trackingPoints.Any( ) )
				{
					foreach ( var trackingPoint in trackingPoints )
					{
						TrackingPointDetail trackingPointDetail = new TrackingPointDetail( )
						{
							TrackingPointDetailId = trackingPoint.Id,
							OwnerId = trackingPoint.OwnerDbId,
							IsCompleted = trackingPoint.IsCompleted,
							TrackingPointsDate = trackingPoint.TrackingPointDate,
							TextEntry = trackingPoint.TextEntry
						};

						// Configuration data is attached only when the point's facility is active
						// and that facility defines this configuration id for the requested level.
						if ( trackingPointConfigurations.ContainsKey(trackingPoint.FacilityId ) && trackingPointConfigurations[trackingPoint.FacilityId].ContainsKey(trackingPointConfigurationId) )
						{
							trackingPointDetail.TrackingPointConfigurationData = trackingPointConfigurations[trackingPoint.FacilityId][trackingPointConfigurationId];
						}

						if ( facilities.ContainsKey(trackingPoint. FacilityId ) )
						{
							trackingPointDetail.Facility = facilities[trackingPoint.FacilityId];
						}

						// UserId is copied whenever a personnel id exists. UserName is set only
						// when the name lookup returns a non-empty string, so it can stay unset
						// while UserId is filled.
						if ( trackingPoint.PersonnelId != null )
						{
							trackingPointDetail.UserId = trackingPoint.PersonnelId;
							string userName = _trackingPointManagerBC.GetPersonnelNameById( trackingPoint.PersonnelId.Value );
							if ( !string.IsNullOrEmpty( userName ) )
							{
								trackingPointDetail.UserName = userName;
							}
						}

						trackingPointDetails.Add( trackingPointDetail );
					}
				}
			}

			return trackingPointDetails;
		}

		/// <summary>
		/// Marks the item's tracking points for this production id as completed. An empty id does
		/// nothing and returns false. Only this item overload empties the OrderTransaction entity
		/// cache before processing.
		/// </summary>
		public bool SetProductionTrackingPoint( long itemId, Guid productionTrackingPointId, string userName, int quantityCompleted, DateTime dateTimeCompleted, bool fromProduction = false )
		{
			bool setTrackingPointSucceeded = false;

			if ( productionTrackingPointId != Guid.Empty )
			{
				EntityCacheFactory.Instance.GetCache<OrderTransaction>( )?.Clear( );

				setTrackingPointSucceeded = ProcessProductionTrackingPoint( true, itemId, productionTrackingPointId, userName, quantityCompleted, dateTimeCompleted, BizEntity.TrackingPoints.BusinessObjectType.Item, fromProduction );
			}

			return setTrackingPointSucceeded;
		}

		/// <summary>
		/// Same as the item variant, but targets tracking points owned by a production group, and
		/// the order transaction cache is left as it is.
		/// </summary>
		public bool SetProductionGroupTrackingPoint( long groupId, Guid productionTrackingPointId, string userName, int quantityCompleted, DateTime dateTimeCompleted, bool fromProduction = false )
		{
			bool setTrackingPointSucceeded = false;

			if ( productionTrackingPointId != Guid.Empty )
			{
				setTrackingPointSucceeded = ProcessProductionTrackingPoint( true, groupId, productionTrackingPointId, userName, quantityCompleted, dateTimeCompleted, BizEntity.TrackingPoints.BusinessObjectType.ProductionGroup, fromProduction );
			}

			return setTrackingPointSucceeded;
		}

		/// <summary>
		/// Item-level set with no quantity. TextName is stored as the tracking point's TextEntry,
		/// and fromProduction keeps its default of false, so the third-party personnel id is
		/// recorded.
		/// </summary>
		public bool SetProductionTrackingPoint ( Guid productionTrackingPointId, string TextName, long owner_ID, DateTime dateTimeCompleted )
		{
			bool setTrackingPointSucceeded = false;

			if ( productionTrackingPointId != Guid.Empty )
			{
				setTrackingPointSucceeded = ProcessProductionTrackingPoint ( true, owner_ID, productionTrackingPointId, TextName, 0, dateTimeCompleted, BizEntity.TrackingPoints.BusinessObjectType.Item );
			}

			return setTrackingPointSucceeded;
		}

		/// <summary>
		/// With the default empty id, ProcessProductionTrackingPoint expands the request to every
		/// id in the ProductionTrackingPointStatus list and clears them all on the item. With a
		/// specific id, only that one is cleared.
		/// </summary>
		public bool ClearProductionTrackingPoint( long itemId, Guid productionTrackingPointId = new Guid(), bool fromProduction = false )
		{
			return ProcessProductionTrackingPoint( false, itemId, productionTrackingPointId, null, 0, new DateTime(), BizEntity.TrackingPoints.BusinessObjectType.Item, true );
		}

		/// <summary>
		/// Adds a manual-entry item under the structure with database id parentId and saves the
		/// order transaction. It returns the new item's database id, or null if the job is locked,
		/// the update breaks rules, or anything throws. isJobLocked reports the lock state found
		/// when the order transaction was cloned.
		/// </summary>
		public long? AddItem( long parentId, string itemDescription, int itemQuantity, decimal itemUnitPrice, out bool isJobLocked )
		{
			OrderTransaction orderTransactionClone = null;
			long? newItemDatabaseId = null;

			isJobLocked = false;

			try
			{
				// Value on the nullable lookup throws when no order transaction owns the
				// structure. The catch below turns that into a null return.
				KeyValuePair<Guid, long> orderTransactionIds = OrderTransactionManagerBC.GetOrderTransactionIdByEntity( parentId, typeof( Structure ).Name ).Value;			
				// The clone is edited and saved, and the same call reports whether the job is
				// locked. When it is locked, nothing is changed.
				orderTransactionClone = _orderTransactionManagerBC.GetClonedOrderTransaction( orderTransactionIds.Value, out isJobLocked, orderTransactionIds.Key );

				if ( !isJobLocked )
				{
					ItemCreatorUpdater itemCreatorUpdater = new ItemCreatorUpdater( );

					IPricingEngine pricingEngine = PricingEngineFactory.Create( orderTransactionClone );

					Structure parentAsStructure = orderTransactionClone.Structures.FirstOrDefault( s => s.DatabaseId == parentId );

					Project project = _projectManagerBC.GetProjectByOrderTransaction( orderTransactionClone );

					Guid transactionId;
					Guid structureId;
					// Supplies the transaction and structure Guids that the new item is created
					// with.
					ItemBC.GetTransactionAndStructureIdsForItem( parentAsStructure, out transactionId, out structureId );

					Item item = itemCreatorUpdater.CreateManualEntryItem( itemDescription, transactionId: transactionId, structureId: structureId );

					item.UserQuantity = itemQuantity;
					item.PriceItems( pricingEngine, orderTransactionClone, itemUnitPrice );

					ItemBC.AddItemToParent( item, parentAsStructure );

					// Tracking points are seeded using the owning project's facility.
					_itemManagerBC.SetTrackingPointsForItem( item, project.Facility );

					// Runs after the item is attached, so the order transaction's totals include
					// the new item's pricing before the update.
					pricingEngine.SumPricingToOT( orderTransactionClone );

					IList<BrokenRule> brokenRules = _orderTransactionManagerBC.Update( orderTransactionClone );
					
					// The database id is only looked up when the update returned no broken rules.
					// Otherwise null is returned.
					if ( !brokenRules.Any( ) )
					{
						// The saved order transaction is read back from the entity cache. The new
						// item is found by its Guid inside the parent structure, because its
						// DatabaseId is only known after the update.
						OrderTransaction refreshedOrderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>( ).GetValue( orderTransactionClone.Id );
						newItemDatabaseId = refreshedOrderTransaction.Structures.FirstOrDefault( s => s.DatabaseId == parentId ).Items.FirstOrDefault( i => i.Id == item.Id ).DatabaseId;
					}

					// Sort info is created for the project whether or not the update succeeded.
					SortInfoManager sortInfoManager = new SortInfoManager( new TreeLabelHelper( ) );

					sortInfoManager.CreateMissingSortInfoForProject( project );
				}
			}
			catch ( Exception ex )
			{
				ExceptionHelper.Instance.ProcessException( ex );
			}
			finally
			{
				// Runs on success, lock, failure or exception whenever a clone was obtained. It
				// evicts the project and order transaction from the entity caches, so later reads
				// reload them.
				if ( orderTransactionClone != null )
				{
					EntityCacheFactory.Instance.GetCache<Project>().Remove( orderTransactionClone.ProjectId );
					EntityCacheFactory.Instance.GetCache<OrderTransaction>().Remove( orderTransactionClone.Id );
				}
			}

			return newItemDatabaseId;
		}

		/// <summary>
		/// Delegates to ProductionBC and returns its success flag for storing the structure's
		/// third-party reference.
		/// </summary>
		public bool SetThirdPartyReference( long structureId, string referenceValue )
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<bool, ProductionBC>(
				ProductionBC.CustomFunction.InsertThirdPartyReference, structureId, referenceValue );
		}

		/// <summary>
		/// Returns an empty string when the facility is not found or has no credentials path.
		/// </summary>
		public string GetThirdPartyCredentialsPath( Guid facilityId )
		{
			BizEntity.BusinessOrganizationConfiguration.Facility facility = _facilityManagerBC.Get(facilityId);

			return facility?.ThirdPartyCredentialsPath ?? String.Empty;
		}

		/// <summary>
		/// Returns null when the facility is not found or has no key.
		/// </summary>
		public Guid? GetThirdPartyCredentialsKey( Guid facilityId )
		{
			BizEntity.BusinessOrganizationConfiguration.Facility facility = _facilityManagerBC.Get(facilityId);

			return facility?.ThirdPartyCredentialsKey ?? ( Guid? )null;
		}

		/// <summary>
		/// Edits a clone of the facility rather than the instance returned by Get, and saves it
		/// with an empty history list. Success means no broken rules. An unknown facility returns
		/// false.
		/// </summary>
		public bool SetThirdPartyCredentialsKey ( Guid facilityId, Guid key )
		{
			bool setSucceeded = false;

			BizEntity.BusinessOrganizationConfiguration.Facility facility = _facilityManagerBC.Get(facilityId);

			if ( facility != null )
			{
				BizEntity.BusinessOrganizationConfiguration.Facility cloned = facility.Clone() as BizEntity.BusinessOrganizationConfiguration.Facility;

				cloned.ThirdPartyCredentialsKey = key;

				IList<BrokenRule> brokenRules = _facilityManagerBC.Update ( cloned, new List<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> ( ) );

				setSucceeded = !brokenRules.Any ();
			}

			return setSucceeded;
		}

		/// <summary>
		/// Asks TrackingPointFacilityBC which inputs this production tracking point accepts, and
		/// uses those flags to decide which values are applied. validIsComplete is passed in the
		/// useDateTimeSetting position, so it is what turns on the date step. An empty id does
		/// nothing and returns false.
		/// </summary>
		public bool UpdateProductionJobTrackingPoint( GroupType groupType, long groupId, Guid productionTrackingPointId, bool? isComplete, DateTime? dateTimeSetting, string selectionText, string textEntry, bool fromProduction = false )
		{
			bool setTrackingPointSucceeded = false;

			if ( productionTrackingPointId != Guid.Empty )
			{
				TrackingPointFacilityBC.GetValidOptionsForProductionTrackingPointId( productionTrackingPointId, out bool validateAgainstIsComplete, out bool validIsComplete, out bool validateAgainstSelectionText, out bool validateAgainstTextEntry );

				setTrackingPointSucceeded = ProcessProductionJobTrackingPoint( ConvertGroupTypeToBusinessObjectType( groupType ), groupId, productionTrackingPointId, validateAgainstIsComplete, isComplete, validIsComplete, dateTimeSetting, validateAgainstSelectionText, selectionText, validateAgainstTextEntry, textEntry, fromProduction );
			}

			return setTrackingPointSucceeded;
		}

		/// <summary>
		/// Finds the calendar whose production mapping names productionCalendarName for the
		/// entity's group type or category, and overrides that calendar's scheduling unit on the
		/// entity with calendarUnits. It stops at the first match and then saves the clone. Returns
		/// false with no errors when no mapping and scheduling unit match, and false with messages
		/// on broken rules or exceptions.
		/// </summary>
		public bool SetProductionJobCalendarUnits(GroupType groupType, long groupId, string productionCalendarName, decimal calendarUnits, out IEnumerable<string> errors)
		{
			var clientErrors = new List<string>();
			bool setCalendarUnitsSucceeded = false;

			try
			{
				StructureGroup structureGroup = null;
				StructureGroup structureGroupClone = null;
				Structure structure = null;
				Structure structureClone = null;
				long transactionId = 0L;
				var designInputApplicationSelectionListItems = new List<ApplicationSelectionListItem>();
				var designInputPackingSelectionListItems = new List<ApplicationSelectionListItem>();
				string parentOrderTransactionReference;

				// Each supported type loads the entity, takes a clone to edit, and records the
				// database id that is later used to look up the owning facility.
				if (groupType == GroupType.DesignInputPackingGroup)
				{
					structureGroup = _groupManagerBC.GetGroupByIdAndType(groupId, ProjectManagement.BusinessEntities.Groups.GroupType.DesignInputPackingGroup) as StructureGroup;

					if (structureGroup != null)
					{
						structureGroupClone = structureGroup.Clone() as StructureGroup;

						// For design input and packing groups, the id used for the facility lookup
						// is the group's parent database id.
						transactionId = structureGroupClone.ParentDbId;

						designInputPackingSelectionListItems.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Manufacturing_DesignInputPackingCalendar));
					}
				}
				else
				{
					if (groupType == GroupType.DesignInputGroup)
					{
						structureGroup = _groupManagerBC.GetGroupByIdAndType(groupId, ProjectManagement.BusinessEntities.Groups.GroupType.DesignInputGroup) as StructureGroup;

						if (structureGroup != null)
						{
							structureGroupClone = structureGroup.Clone() as StructureGroup;

							transactionId = structureGroupClone.ParentDbId;

							designInputApplicationSelectionListItems.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Manufacturing_DesignInputCalendar));
						}
					}
					else
					{
						if (groupType == GroupType.Structure)
						{
							structure = GetStructure( groupId, out parentOrderTransactionReference );

							if ( structure != null )
							{
								structureClone = structure.Clone() as Structure;

								long? dbId = structureClone.DatabaseId;

								// For a structure, its own database id is used for the facility
								// lookup.
								transactionId = dbId.Value;

								designInputPackingSelectionListItems.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Manufacturing_WorkOrderCalendar));
							}
						}
						else
						{
							// Unsupported types throw. The catch below turns this into an error
							// message and a false result.
							throw new NotSupportedException( $"Setting Calendar Units for entities with GroupType={groupType.ToString( )} is not supported." );
						}
					}
				}

				// A missing group or structure throws here. The catch reports it as an error
				// string rather than letting it escape.
				if ( ( ( groupType == GroupType.DesignInputGroup || groupType == GroupType.DesignInputPackingGroup ) && structureGroupClone == null ) || ( groupType == GroupType.Structure && structureClone == null ) )
				{
					throw new InvalidOperationException( $"Cannot find the {groupType.ToString( )} group with Id {groupId}." );
				}

				ITrackableEntity entityToUpdate;
				Guid? groupTypeOrCategoryId;

				// Groups are matched against calendar mappings by SelectionListsId, and structures
				// by CategoryId.
				if ( structureGroupClone != null )
				{
					entityToUpdate = structureGroupClone;
					groupTypeOrCategoryId = structureGroupClone.SelectionListsId;
				}
				else
				{
					entityToUpdate = structureClone;
					groupTypeOrCategoryId = structureClone.CategoryId;
				}

				// Every calendar considered below is filtered to this owner facility.
				Guid facilityId = ( Guid )TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.GetOwnerFacilityId, typeof( Structure ), new object[]{ transactionId } );

				// Caches each mapping list's items by list id, so a list shared by several
				// facility calendars is only loaded once.
				Dictionary<Guid, List<ApplicationSelectionListItem>> productionCalendarMappingLists = new Dictionary<Guid, List<ApplicationSelectionListItem>>( );

				System.Collections.IEnumerable allCalendars = _calendarManagerBC.GetAllItems();

				// The success flag is checked at every loop level, so the first override ends the
				// search across all calendars.
				foreach ( BizEntity.Scheduling.Calendar calendar in allCalendars )
				{
					if ( setCalendarUnitsSucceeded )
					{
						break;
					}

					// The calendar is fully realised before FacilityCalendarsCollection and
					// ProductionCalendarMappings are read.
					_calendarManagerBC.FullyRealizeCalendar( calendar );

					// Only facility calendars of the owner facility that have a mapping list are
					// considered. Within them, only those with AllowOverride are used.
					IEnumerable<BizEntity.Scheduling.FacilityCalendar> facilityCalendars = calendar.FacilityCalendarsCollection.Where( fc => fc.FacilitiesId == facilityId && fc.ProductionCalendarMappingListId != null );

					foreach ( BizEntity.Scheduling.FacilityCalendar facilityCalendar in facilityCalendars )
					{
						if ( setCalendarUnitsSucceeded )
						{
							break;
						}

						if ( facilityCalendar.AllowOverride )
						{
							Guid productionCalendarMappingListId = facilityCalendar.ProductionCalendarMappingListId.Value;

							if ( !productionCalendarMappingLists.ContainsKey( productionCalendarMappingListId ) )
							{
								productionCalendarMappingLists.Add( productionCalendarMappingListId, new List<ApplicationSelectionListItem>(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory( productionCalendarMappingListId ) ) );
							}

							foreach ( ApplicationSelectionListItem asli in productionCalendarMappingLists[productionCalendarMappingListId] )
							{
								// The name comparison is case-sensitive (ignoreCase is false), so
								// "Panels" does not match "panels". The facility calendar must
								// also hold a mapping that pairs this calendar-type item with the
								// entity's group type or category id.
								if ( string.Compare( asli.Value, productionCalendarName, false ) == 0 && facilityCalendar.ProductionCalendarMappings.FirstOrDefault( pcm => pcm.CalendarTypeSelectionListId == asli.Id && pcm.GroupTypeSelectionListId == groupTypeOrCategoryId ) != null )
								{
									LormeNix.ProjectManagement.BusinessEntities.Scheduling.SchedulingUnit schedulingUnit = entityToUpdate.SchedulingUnitsCollection.FirstOrDefault( su => su.CalendarID == calendar.Id );

									// If the entity has no scheduling unit for this calendar, the
									// search goes on to the next list item and calendar.
									if ( schedulingUnit != null )
									{
										// Writes an override: the unit size becomes calendarUnits,
										// the estimate is zeroed, and the calculation type is
										// marked Override.
										schedulingUnit.UnitSize = calendarUnits;
										schedulingUnit.EstimatedUnitSize = 0.0M;
										schedulingUnit.UnitSizeCalculationType = BizEntity.Scheduling.SchedulingUnitSizeCalculationType.Override;

										setCalendarUnitsSucceeded = true;
										break;
									}
								}
							}
						}
					}
				}

				// The entity is only saved when a unit was actually changed.
				if ( setCalendarUnitsSucceeded )
				{
					IList<BrokenRule> brokenRules;

					if ( structureGroupClone != null )
					{
						brokenRules = _groupManagerBC.Update( structureGroupClone );
					}
					else
					{
						brokenRules = _structureManagerBC.Update( structureClone );
					}

					// Each broken rule is written to the event log and returned to the caller, and
					// the result becomes false even though the in-memory clone was changed.
					if ( brokenRules.Any( ) )
					{
						foreach ( BrokenRule brokenRule in brokenRules )
						{
							EventLogUtils.WriteLormeNixEntry( brokenRule.ErrorMessage, EventLogEntryType.Error, EventLogUtils.LormeNixEventId.General, EventLogUtils.LormeNixEventCategory.General, null );
							clientErrors.Add( brokenRule.ErrorMessage );
						}

						setCalendarUnitsSucceeded = false;
					}
				}
			}
			catch ( Exception ex )
			{
				// The full exception text is both logged and returned in errors.
				EventLogUtils.WriteLormeNixEntry( ex.ToString( ), EventLogEntryType.Error, EventLogUtils.LormeNixEventId.General, EventLogUtils.LormeNixEventCategory.General, null );
				clientErrors.Add( ex.ToString( ) );
				setCalendarUnitsSucceeded = false;
			}

			errors = clientErrors;

			return setCalendarUnitsSucceeded;
		}

		/// <summary>
		/// Returns an empty string when the facility is not found.
		/// </summary>
		public string GetFacilityName ( Guid facilityId )
		{
			string facilityName = String.Empty;

			BizEntity.BusinessOrganizationConfiguration.Facility facility = _facilityManagerBC.Get(facilityId);

			if ( facility != null )
			{
				facilityName = facility.Name;
			}

			return facilityName;
		}

		/// <summary>
		/// Builds one ItemData per part code configured for the facility. Only PartCode is filled.
		/// </summary>
		public ItemData[] GetMaterialsItemData(Guid facilityId)
		{
			IEnumerable<FacilityPartCodeModel> facilityPartCodes = MaterialApi.PartCode.GetAllPartCodesForFacility(facilityId);
			// The array is sized from Count(), and the sequence is then enumerated again to fill
			// it.
			ItemData[] items = new ItemData[facilityPartCodes.Count()];
			int i = 0;

			foreach (FacilityPartCodeModel facilityPartCode in facilityPartCodes)
			{
				var newItemData = new ItemData( )
				{
					PartCode = facilityPartCode.PartCode.Text
				};

				items[i] = newItemData;

				i++;
			}

			return items;
		}

		/// <summary>
		/// Builds full design data (all items, pieces and calendars) for the packing groups, adds
		/// model information through the job conversion plugin, and sends the result to the given
		/// production queue. An empty result, or one whose first group is not a packing group,
		/// sends nothing and returns a new Response.
		/// </summary>
		public Response SendProductionGroupsToProductionApplication ( string productionQueue, IEnumerable<long> productionGroupIds, bool autoCreateProductionProject )
		{
			Response response = new Response();
			const bool includePieces = true;
			const bool includeCalendars = true;

			// useModelFilePath is true here, so any facility alternate root path is not applied to
			// the paths built for these groups.
			IEnumerable<GroupData> designInputs = GetProductionJobDetails ( GroupType.DesignInputPackingGroup, productionGroupIds, true, includePieces, includeCalendars, ExportDataType.Design, true );

			if ( designInputs.Any() && designInputs.First().Type == GroupType.DesignInputPackingGroup )
			{
				// The model path is taken from the first group's parent order transaction and used
				// for every converted group.
				long otId = designInputs.First().ParentId;
				DirectoryPath modelFilePath = ModelRetrievalAPI.GetModelPathByOwnerId(otId);
				IEnumerable<GroupDTO> convertedDesignInputs = _jobConversionAPI.EnhanceProductionMetaDataWithModelInfo ( designInputs, modelFilePath.FilePath, LormeNix.ProductionShared.DataTransferObjects.SenderApplication.Management );

				// Each iteration writes a different DTO, so the parallel loop only sets one
				// property per object.
				Parallel.ForEach ( convertedDesignInputs, groupDTO => groupDTO.JobFilesPath = modelFilePath.FullPath );

				response = _productionBusMessageSender.TransferToProduction(productionQueue, convertedDesignInputs, autoCreateProductionProject);
			}

			return response;
		}

		public bool SetProductionReferences(Dictionary<long, string> productionReferences, string productionProjectReference, long? productionProjectId)
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<bool, ProductionBC>(
				ProductionBC.CustomFunction.InsertProductionReferences, productionReferences, productionProjectReference, productionProjectId);
		}

		public bool SetProductionStatus(IEnumerable<long> groupIds, ProductionStatus productionStatus)
		{
			return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<bool, ProductionBC>(
				ProductionBC.CustomFunction.SetProductionStatus, groupIds, productionStatus);
		}

		/// <summary>
		/// Passes the dictionary of group ids to requested delivery dates straight to the message
		/// sender.
		/// </summary>
		public async Task<Response> UpdateRequestedDeliveryDate ( string productionQueue, IDictionary<long, DateTime> updatedRequestedDeliveryDates )
		{
			return await _productionBusMessageSender.UpdateRequestedDeliveryDate ( productionQueue, updatedRequestedDeliveryDates );
		}

		/// <summary>
		/// Passes the dictionary of group ids to scheduled delivery dates straight to the message
		/// sender.
		/// </summary>
		public async Task<Response> UpdateScheduledDeliveryDate ( string productionQueue, IDictionary<long, DateTime> updatedScheduledDeliveryDates )
		{
			return await _productionBusMessageSender.UpdateScheduledDeliveryDate ( productionQueue, updatedScheduledDeliveryDates );
		}

		/// <summary>
		/// Looks up the name in the list cached by the last GetSelectionListIdFromName call.
		/// Returns null if that list has not been loaded or holds no item with this id.
		/// </summary>
		public string ResolveAssociateName( Guid associateId )
		{
			return _selectionListItems?.FirstOrDefault(i => i.Id == associateId)?.Value;
		}

		/// <summary>
		/// Installed as the audit manager's user name resolver during tracking point processing.
		/// </summary>
		public string GetPersonnelUserName ( Guid personnelId )
		{
			return _trackingPointManagerBC.GetPersonnelNameById( personnelId );
		}

		/// <summary>
		/// Installed as the audit manager's user id resolver. It also supplies PersonnelId for
		/// tracking points, choosing between the two fixed ids according to the latest call's
		/// fromProduction flag.
		/// </summary>
		public Guid GetCurrentPersonnelId()
		{
			return !_calledFromProduction 
				? _3rdPartyPersonnelId
				: _productionPersonnelId;
		}

		/// <summary>
		/// Gets actuals from ProductionBC and collapses each group into one pack. The pack holds a
		/// single synthetic ConvertedMergedMaterial item (Id -1, quantity 1) that contains all of
		/// the group's pieces after they are priced. Example: pieces with unit costs 2.50 and 4.00
		/// give the item a UnitPrice of 6.50. The pack takes the group's Id and ParentId, which the
		/// batch and truss steps use to match packs.
		/// </summary>
		private JobContainer GetProductionJobActualsContainer ( GroupType groupType, IEnumerable<long> groupIds )
		{
			JobContainer actualsContainer = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<JobContainer, ProductionBC>(
				ProductionBC.CustomFunction.GetProductionJobActuals, groupType, groupIds );

			if ( actualsContainer != null )
			{
				foreach ( GroupData groupData in actualsContainer.Groups )
				{
					PackData newPackData = new PackData();

					newPackData.Id = groupData.Id;
					newPackData.ParentId = groupData.ParentId;
					newPackData.Reference = groupData.Reference;
					List<PieceData> pieces = new List<PieceData>();

					// Single() requires each actuals group to arrive with exactly one pack holding
					// exactly one item. Otherwise it throws.
					foreach ( PieceData piece in groupData.Packs.Single().Items.Single().Pieces )
					{
						// No facility is passed, so part codes come from each piece's own
						// manufacturing facility.
						AssignPieceDataProperties( actualsContainer, piece );
						pieces.Add( piece );
					}

					ItemData newItemData = new ItemData
					{
						Id = -1,
						Quantity = 1,
						ItemType = ItemType.ConvertedMergedMaterial,
						UnitPrice = pieces.Sum(piece => piece.UnitCost),
						Pieces = pieces.ToArray()
					};

					newPackData.Items = new List<ItemData> { newItemData }.ToArray();

					groupData.Packs = new List<PackData> { newPackData }.ToArray();
				}
			}

			return actualsContainer;
		}

		/// <summary>
		/// Fills pricing and part data on one piece from the container's extended information. The
		/// piece gets ply 1 and a unit base, then a unit cost from the piece's cost category and
		/// material. With a stock length, the cost comes from a matched stock-length entry; without
		/// one, the flat product cost is used. Last come the part code for the facility and the
		/// nominal dimensions.
		/// </summary>
		private void AssignPieceDataProperties( JobContainer jobContainer, PieceData piece, Guid? facilityId = null )
		{
			ExtendedPieceInformation extendedPieceInformation = jobContainer.GetExtendedPieceInformation( piece.Id );

			piece.Ply = 1;
			// This unit base is a starting value. It is replaced below when a product cost is
			// found.
			piece.UnitBase = ConvertBaseUnit( ( CostingUnitBaseType )extendedPieceInformation.BaseUnitsType );

			if ( extendedPieceInformation.MaterialId != null )
			{
				if ( extendedPieceInformation.MaterialCategoryId != null )
				{
					MaterialKey materialKey = null;
					StockLengthUsageTypes usageType = StockLengthUsageTypes.None;

					// Unit cost is only assigned when the cost category, its handle and the
					// product cost all resolve. Otherwise UnitCost keeps whatever value the piece
					// arrived with.
					if ( extendedPieceInformation.CostCategoryId != null )
					{
						CostCategoryHandle costCategoryHandle = MaterialApi.Costs.GetCostCategory(extendedPieceInformation.CostCategoryId.Value);

						if ( costCategoryHandle != null )
						{
							materialKey = MaterialKey.Create( 0, extendedPieceInformation.MaterialId, extendedPieceInformation.MaterialCategoryId );
							ProductCostHandle productCost = MaterialApi.Costs.GetProductCost( costCategoryHandle, materialKey );

							if ( productCost != null )
							{
								decimal contractPrice = decimal.Zero;

								// A positive stock length picks a per-length cost entry. Zero or
								// less falls through to the product's flat cost.
								if ( piece.StockLength > 0 )
								{
									LengthCostHandle realizedLengthCostHandle = null;

									// Precut pieces first try an exact precut stock length. Then a
									// precut entry within CostLengthTolerance of the stock length,
									// then one within tolerance of the cut length.
									if ( ( ( StockLengthUsageTypes ) extendedPieceInformation.Usage ).HasFlag( StockLengthUsageTypes.Precut ) )
									{
										realizedLengthCostHandle = productCost.FindPrecutStockLength( ( float )piece.StockLength );

										// The stored numbers could have been affected by localization.
										if ( realizedLengthCostHandle == null )
										{
											realizedLengthCostHandle = FindPrecutCostHandle( productCost, ( float )piece.StockLength );
										}

										if ( realizedLengthCostHandle == null )
										{
											realizedLengthCostHandle = FindPrecutCostHandle( productCost, ( float )piece.Length );
										}
									}

									if ( realizedLengthCostHandle == null )
									{
										// Takes the shortest stocked non-precut entry that is at
										// least the piece length, or short by less than the
										// tolerance. Example: for a 10 piece with stocked lengths
										// 8, 12 and 14, the 8 is skipped unless 10 − 8 is below
										// the tolerance, so 12 is chosen.
										realizedLengthCostHandle = productCost.StockLengthCosts( ).OrderBy(h => h.StockLength).FirstOrDefault(
											h => h.IsStocked &&
												 !( ( h.Usage & StockLengthUsageTypes.Precut ) == StockLengthUsageTypes.Precut ) &&
												 ( h.StockLength >= piece.Length || piece.Length - h.StockLength < ConstantTable.CostLengthTolerance )
										);

										if ( realizedLengthCostHandle == null )
										{
											// If no stocked length fits, an over-length cost is
											// tried, then a random-length cost.
											realizedLengthCostHandle = productCost.FindOverLengthCost( );
										}

										if ( realizedLengthCostHandle == null )
										{
											realizedLengthCostHandle = productCost.FindRandomLengthCost( );
										}
									}

									// When no entry is found, usage stays None, StockLength is
									// unchanged and the unit cost is set to zero.
									if ( realizedLengthCostHandle != null )
									{
										usageType = realizedLengthCostHandle.Usage;
										contractPrice = ( decimal )realizedLengthCostHandle.Cost;
										// StockLength is replaced by the chosen entry's length.
										// That new length, together with the chosen usage, drives
										// the part code lookup below.
										piece.StockLength = realizedLengthCostHandle.StockLength;
										piece.IsPrecut = ( usageType & StockLengthUsageTypes.Precut ) == StockLengthUsageTypes.Precut;
									}
								}
								else
								{
									contractPrice = ( decimal )productCost.Cost;
								}

								// Whenever a product cost is found, its unit base type replaces
								// the one taken from the extended information.
								piece.UnitBase = ConvertBaseUnit( productCost.UnitBaseType );
								piece.UnitCost = contractPrice;
							}
						}
					}

					// A facility passed by the caller wins. Otherwise the piece's manufacturing
					// facility is used, and with neither, the part code is left as it is.
					if ( facilityId == null )
					{
						if ( extendedPieceInformation.ManufacturingFacilityId != null )
						{
							facilityId = extendedPieceInformation.ManufacturingFacilityId;
						}
					}

					if ( facilityId != null && facilityId != null )
					{
						// Keeps the existing part code when no facility-specific or general part
						// code is found.
						piece.PartCode = RealizePartCode( facilityId.Value, extendedPieceInformation.MaterialId, extendedPieceInformation.MaterialCategoryId, ( float )piece.StockLength, usageType ) ?? piece.PartCode;
					}
				}

				// Runs whenever a material id exists, even without a category. Only materials that
				// implement IHasNominals set nominal depth and width.
				IMaterial pieceMaterial = MaterialApi.Definitions.FindIMaterial(extendedPieceInformation.MaterialId.Value);

				if ( pieceMaterial is IHasNominals hasNominals )
				{
					piece.NominalDepth = hasNominals.NominalDepth;
					piece.NominalWidth = hasNominals.NominalWidth;
				}
			}
		}

		/// <summary>
		/// Returns the shortest stocked precut entry whose length is within CostLengthTolerance of
		/// the given length in either direction, or null.
		/// </summary>
		private LengthCostHandle FindPrecutCostHandle( ProductCostHandle productCostHandle, float length )
		{
			return productCostHandle.StockLengthCosts( ).OrderBy( h => h.StockLength ).FirstOrDefault(
				h => h.IsStocked &&
					 ( h.Usage & StockLengthUsageTypes.Precut ) == StockLengthUsageTypes.Precut &&
					 Math.Abs( length - h.StockLength ) < ConstantTable.CostLengthTolerance );
		}

		/// <summary>
		/// Sets or clears production tracking points on one owner. When setting, the date is stored
		/// as UTC and the personnel id and text are stamped. When clearing, date, personnel and
		/// text are nulled. After each point, any parent whose date follows the earliest child date
		/// is updated. The result is the AND of every completion and parent update. An exception is
		/// logged and the value reached so far is returned.
		/// </summary>
		private bool ProcessProductionTrackingPoint( bool isSet, long owner_ID, Guid productionTrackingPointId, string userName = null, int quantityCompleted = 0, DateTime dateTimeCompleted = new DateTime(), BizEntity.TrackingPoints.BusinessObjectType objectType = BizEntity.TrackingPoints.BusinessObjectType.Item, bool fromProduction = false )
		{
			bool processSucceeded = true;

			List<Guid> productionTrackingPointIds = new List<Guid>();

			// A specific id is processed on its own. An empty id is only expanded when clearing.
			// Setting with an empty id leaves the list empty, so nothing is done and true is
			// returned.
			if ( productionTrackingPointId != Guid.Empty )
			{
				productionTrackingPointIds.Add(productionTrackingPointId);
			}
			else if ( !isSet )
			{
				if ( _productionTrackingPointIds == null )
				{
					_productionTrackingPointIds = new List<Guid>( );

					_productionTrackingPointIds.AddRange( _applicationSelectionListCategoryManagerBC.Get( ApplicationSelectionListCategoryType.ProductionTrackingPointStatus )
															 .ApplicationSelectionListItems.Select( asl => asl.Id ).ToList( ) );
				}

				productionTrackingPointIds.AddRange( _productionTrackingPointIds );
			}

			try
			{
				// Must be set before the loop so GetCurrentPersonnelId, used for PersonnelId and
				// by the audit resolver, reflects this call.
				_calledFromProduction = fromProduction;

				TrackingPointMessenger trackingPointMessenger = (TrackingPointMessenger)new DefaultTrackingPointMessenger ( _dialogService, _trackingPointManagerBC );
				var historyRecords = new List<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> ();
				ReportingContextBuilder reportingContextBuilder = new ReportingContextBuilder ();

				// The static audit service uses this object's audit manager only for the duration
				// of the call. The finally block resets it to null.
				StaticAuditService.Instance.AssignAuditManager ( _auditManager );

			    // Audit entries written during the updates resolve their user through this
			    // instance's personnel methods.
			    _auditManager.Auditor.CurrentUserIdResolver.ResolveCurrentUserIdDelegate = GetCurrentPersonnelId;
			    _auditManager.Auditor.CurrentUserNameResolver.ResolveCurrentUserNameDelegate = GetPersonnelUserName;

				foreach ( Guid productionTPId in productionTrackingPointIds )
				{
					IEnumerable<TrackingPoint> trackingPoints = _trackingPointManagerBC.GetTrackingPointsByProductionTrackingPointId( owner_ID, objectType, productionTPId );

					foreach ( TrackingPoint trackingPointToSetComplete in trackingPoints )
					{
						// The clone carries the new values, and the original is passed alongside
						// it so the manager can compare before and after.
						TrackingPoint trackingPointClone = (TrackingPoint) trackingPointToSetComplete.Clone( );
						trackingPointClone.IsCompleted = isSet;
						trackingPointClone.TrackingPointDate = isSet ? ( DateTime? ) dateTimeCompleted.ToUniversalTime() : null;
						trackingPointClone.PersonnelId = isSet ? ( Guid? ) GetCurrentPersonnelId( ) : null;
						// The userName argument is stored as the tracking point's text entry when
						// setting.
						trackingPointClone.TextEntry = isSet ? userName : null;

						processSucceeded &= _trackingPointManagerBC.SetTrackingPointCompletion ( trackingPointMessenger, trackingPointClone, trackingPointToSetComplete, historyRecords, toolInterface: _reportingHeadlessApi, reportingContextBuilder: reportingContextBuilder, useMessagingService: false );

						// Runs after each child's completion is saved, so the parent sees the
						// child's new date.
						processSucceeded &= SetParentTrackingPointDate ( trackingPointToSetComplete, trackingPointMessenger, reportingContextBuilder );
					}
				}
			}
			catch ( Exception ex )
			{
				EventLogUtils.WriteLormeNixEntry( ex.ToString( ), EventLogEntryType.Error, EventLogUtils.LormeNixEventId.General, EventLogUtils.LormeNixEventCategory.General, null );
			}
			finally
			{
				StaticAuditService.Instance.AssignAuditManager ( null );
			}

			return processSucceeded;
		}

		/// <summary>
		/// For each parent of the given tracking point whose relationship to it is
		/// EarliestDateOfChildren, sets the parent's date to the earliest non-null date among that
		/// parent's children and saves it. For example, children dated on two different days give
		/// the parent the earlier day. The first qualifying parent's save result is returned and
		/// later parents are not visited. With no qualifying parent, the result is true.
		/// </summary>
		private bool SetParentTrackingPointDate ( TrackingPoint trackingPoint, TrackingPointMessenger messenger, ReportingContextBuilder reportingContextBuilder )
		{
			IEnumerable<TrackingPoint> parentTrackingPoint = _trackingPointManagerBC.GetParentAndChildTrackingPointFromDatabaseId ( ( long )trackingPoint.DatabaseId ).Item1;

			foreach ( TrackingPoint tp in parentTrackingPoint )
			{
				if ( _trackingPointManagerBC.GetParentChildRelationshipValues ( tp.TrackingPointDefinitionId, trackingPoint.TrackingPointDefinitionId ).ParentDateType == BizEntity.TrackingPoints.ParentDateType.EarliestDateOfChildren )
				{
					TrackingPoint tpClone = ( TrackingPoint )tp.Clone();

					Tuple<List<TrackingPoint>, List<TrackingPoint>> result = _trackingPointManagerBC.GetParentAndChildTrackingPointFromDatabaseId(( long )tp.DatabaseId);

					// First() requires at least one dated child under the parent. Otherwise it
					// throws to the caller's catch.
					tpClone.TrackingPointDate = result.Item2.Where(x => x.TrackingPointDate != null).OrderBy(x => x.TrackingPointDate).First().TrackingPointDate;

					return _trackingPointManagerBC.SetTrackingPointCompletion ( messenger, tpClone, tp, new List<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord>(), toolInterface: _reportingHeadlessApi, reportingContextBuilder: reportingContextBuilder, useMessagingService: false );
				}
			}

			return true;
		}

		/// <summary>
		/// Loads the owner (structure, design input group or production group) and finds its
		/// tracking points for the production id or custom option. Each point then gets the text,
		/// selection, date or completion and user stamp that the use flags allow. Returns true once
		/// any point has been processed without an exception. It returns false when none are found,
		/// on an unsupported type, on a missing owner, or on any exception.
		/// </summary>
		private bool ProcessProductionJobTrackingPoint( BizEntity.TrackingPoints.BusinessObjectType ownerType, long ownerDbId, Guid productionTrackingPointId, bool useIsComplete, bool? isComplete, bool useDateTimeSetting, DateTime? dateTimeSetting, bool useSelectionText, string selectionText, bool useTextEntry, string textEntry, bool fromProduction )
		{
			bool processSucceeded = false;

			try
			{
				ITrackableEntity owner = null;
				string parentOrderTransactionReference = null;

				if ( ownerType == BizEntity.TrackingPoints.BusinessObjectType.Structure )
				{
					owner = GetStructure( ownerDbId, out parentOrderTransactionReference );

					Structure structure = owner as Structure;

					if ( structure != null )
					{
						// Blank references are passed as they are. Others are wrapped in
						// parentheses, for example "A1" becomes "(A1)".
						var structureReference = string.IsNullOrWhiteSpace(structure.Reference)
												? structure.Reference
												: $"({structure.Reference})";

						// Sets the structure's audit description from the parent order transaction
						// reference and the formatted structure reference before any tracking
						// point changes.
						_structureManagerBC.UpdateAuditDescription(structure, parentOrderTransactionReference, structureReference);
					}
				}
				else if ( ownerType == BizEntity.TrackingPoints.BusinessObjectType.DesignInputGroup )
				{
					owner = _groupManagerBC.GetGroupByIdAndType( ownerDbId, ProjectManagement.BusinessEntities.Groups.GroupType.DesignInputGroup );

					var group = owner as Group;
					if ( group != null )
					{
						_ = group.Reference;
					}
				}
				else if ( ownerType == BizEntity.TrackingPoints.BusinessObjectType.ProductionGroup )
				{
					owner = _groupManagerBC.GetGroupByIdAndType(ownerDbId, ProjectManagement.BusinessEntities.Groups.GroupType.DesignInputPackingGroup);
					
					var group1 = owner as Group;
					if (group1 != null)
					{
						_ = group1.Reference;
					}
				}
				else
				{
					throw new NotSupportedException( $"Setting Production Job Tracking Points for entities with GroupType={ownerType.ToString( )} is not supported." );
				}

				// A missing or unloadable owner throws here. It is logged and reported as false.
				if ( owner == null )
				{
					throw new InvalidOperationException( $"Cannot find the {ownerType.ToString( )} with Id {ownerDbId}.  It might have been deleted." );
				}

				// Set before the personnel id is read in the loop, so stamps and audit entries use
				// the right fixed personnel id.
				_calledFromProduction = fromProduction;

				_auditManager.Auditor.CurrentUserIdResolver.ResolveCurrentUserIdDelegate = GetCurrentPersonnelId;
				_auditManager.Auditor.CurrentUserNameResolver.ResolveCurrentUserNameDelegate = GetPersonnelUserName;

				// Even though there will be only one TrackingPoint set by the "official" definition, more than one trackingPoint may define the tp differently
				var trackingPoints = new List<TrackingPoint>();

				// Ids that stand for custom tracking options are resolved to that option's
				// tracking points. Every other id is looked up directly.
				if ( TrackingPointFacilityBC.IsProductionTrackingPointIdACustomTrackingOption( productionTrackingPointId, out BizEntity.TrackingPoints.ProductionCustomTrackingOptions productionCustomTrackingOption ) )
				{
					trackingPoints.AddRange(_trackingPointManagerBC.GetTrackingPointsByProductionTrackingOption(ownerDbId, ownerType, productionCustomTrackingOption));
				}
				else
				{
					trackingPoints.AddRange(_trackingPointManagerBC.GetTrackingPointsByProductionTrackingPointId(ownerDbId, ownerType, productionTrackingPointId));
				}
				
				foreach ( TrackingPoint trackingPoint in trackingPoints )
				{
					// The minimal definition supplies the selection list category for name lookup
					// and is passed on to the date setter.
					BizEntity.TrackingPoints.TrackingPointDefinition trackingPointDefinition = _trackingPointDefinitionManagerBC.GetMinimal( trackingPoint.TrackingPointDefinitionId );

					Guid currentPersonnelId = GetCurrentPersonnelId( );

					bool userSetOnSelectionTP = false;
					bool userSetOnDateTP = false;

					if ( useTextEntry )
					{
						_trackingPointUpdater.SetTrackingPointTextEntry( trackingPoint, owner, this, textEntry, true );
						// A text entry marks the point for a user stamp, unless a later date or
						// completion step records the personnel itself.
						userSetOnDateTP = true;
					}

					if ( useSelectionText )
					{
						// Also reloads _selectionListItems, which ResolveAssociateName reads while
						// the updater runs.
						Guid? selectionListId = GetSelectionListIdFromName( trackingPoint, trackingPointDefinition, selectionText );

						// Only writes when the resolved id differs. Text with no active,
						// case-insensitive match resolves to null and is written as null whenever
						// the point currently has a selection.
						if ( selectionListId != trackingPoint.SelectionListId )
						{
							_trackingPointUpdater.SetTrackingPointSelection( trackingPoint, owner, this, selectionListId, true );

							userSetOnSelectionTP = true;
						}

						// Once the point holds a selection and isComplete is given, the date step
						// is forced on. false clears the date, and true with no date uses the
						// current local time. This check reads SelectionListId after the possible
						// update above.
						if ( trackingPoint.SelectionListId != null && isComplete != null )
						{
							useIsComplete = true;
							useDateTimeSetting = true;

							if ( !isComplete.Value )
							{
								dateTimeSetting = null;
							}
							else if ( dateTimeSetting == null )
							{
								dateTimeSetting = DateTime.Now;
							}
						}
					}

					if ( useDateTimeSetting )
					{
						// The date is converted to local time before being handed to the updater.
						// A null date is passed as null.
						DateTime? localTime = dateTimeSetting == null ? ( DateTime? ) null : dateTimeSetting.Value.ToLocalTime( );

						_trackingPointUpdater.SetTrackingPointDate( trackingPointDefinition, trackingPoint, owner, this, localTime, true, currentPersonnelId, true );
						userSetOnSelectionTP = false; //We set the personnel id on the save so do not need to do it below as well
						userSetOnDateTP = false; //We set the personnel id on the save so do not need to do it below as well
					}
					else
					{
						// Completion is only set directly when no date step ran. The date setter
						// records the personnel id itself.
						if ( useIsComplete && isComplete != null )
						{
							_trackingPointUpdater.SetTrackingPointCompletion( trackingPoint, owner, this, isComplete.Value, personnelId: currentPersonnelId, historyUpdated: true );
							userSetOnSelectionTP = false; //We set the personnel id on the save so do not need to do it below as well
							userSetOnDateTP = false; //We set the personnel id on the save so do not need to do it below as well
						}
					}

					// The two flags are checked separately, so a point that had both text and
					// selection changes gets SetTrackingPointUser twice.
					if ( userSetOnDateTP )
					{
						_trackingPointUpdater.SetTrackingPointUser( trackingPoint, owner, this, currentPersonnelId, true );
					}

					if ( userSetOnSelectionTP )
					{
						_trackingPointUpdater.SetTrackingPointUser( trackingPoint, owner, this, currentPersonnelId, true );
					}

					// Set after each point, so one successfully processed point makes the result
					// true.
					processSucceeded = true;
				}
			}
			catch ( Exception ex )
			{
				EventLogUtils.WriteLormeNixEntry( ex.ToString( ), EventLogEntryType.Error, EventLogUtils.LormeNixEventId.General, EventLogUtils.LormeNixEventCategory.General, null );
				processSucceeded = false;
			}

			return processSucceeded;
		}

		/// <summary>
		/// Finds the structure by database id inside its owning order transaction and returns it
		/// with that transaction's reference. If the transaction was replaced on refresh, the
		/// structure and reference come from the replacement. If processing is blocked, or any
		/// lookup fails, the result is null and parentOTReference stays null.
		/// </summary>
		private Structure GetStructure( long structureDbId, out string parentOTReference )
		{
			Structure structure = null;
			parentOTReference = null;

			var structureId = _structureManagerBC.GetStructureIdFromDbId(structureDbId);

			if ( structureId != null )
			{
				var otInfo = OrderTransactionManagerBC.GetOrderTransactionIdByEntity( structureDbId, typeof( Structure ).Name );

				if ( otInfo != null )
				{
					OrderTransaction orderTransaction = _orderTransactionManagerBC.Get( otInfo.Value.Key, otInfo.Value.Value );

					if ( orderTransaction != null )
					{
						var refreshTransaction = _orderTransactionManagerBC.RefreshTransaction(orderTransaction);
						if (refreshTransaction.WasTransactionReplaced)
						{
							structure = refreshTransaction.Transaction.Structures
															 .FirstOrDefault( s => s.Id == structureId.Value );
							parentOTReference = refreshTransaction.Transaction.Reference;
						}
						else if ( !refreshTransaction.BlockProcessing )
						{
							structure = orderTransaction.Structures.FirstOrDefault( s => s.Id == structureId.Value );

							parentOTReference = orderTransaction.Reference;
						}
					}
				}
			}

			return structure;
		}

		/// <summary>
		/// Matches selectionText case-insensitively against the active items of the definition's
		/// selection list category and returns the matched item's id. It returns null when the
		/// definition, category or match is missing. As a side effect it replaces
		/// _selectionListItems, which is set to null when there is no category.
		/// </summary>
		private Guid? GetSelectionListIdFromName( TrackingPoint trackingPoint, BizEntity.TrackingPoints.TrackingPointDefinition trackingPointDefinition, string selectionText )
		{
			ApplicationSelectionListCategory applicationSelectionListCategory = ( trackingPointDefinition?.SelectionListCategoryId != null ) 
				? _applicationSelectionListCategoryManagerBC.Get( trackingPointDefinition.SelectionListCategoryId.Value )
				: null;

			_selectionListItems = applicationSelectionListCategory?.ApplicationSelectionListItems
								?.Where(item => item.IsActive)
								.OrderBy(item => item.ItemOrder).ToList();
			
			var ownerProductionSelectionListItem = _selectionListItems?.FirstOrDefault(sli => String.Compare( sli.Value, selectionText, StringComparison.OrdinalIgnoreCase ) == 0);

			return ownerProductionSelectionListItem?.Id;
		}

		/// <summary>
		/// Maps costing unit bases onto export unit bases. Unit maps to Piece, Imperial maps to
		/// Nominal_Volume, and any unlisted value falls back to Piece.
		/// </summary>
		private UnitBase ConvertBaseUnit( CostingUnitBaseType unitBaseType )
		{
			UnitBase unitBase = UnitBase.Piece;

			switch ( unitBaseType )
			{
			case CostingUnitBaseType.Piece:
				unitBase = UnitBase.Piece;
				break;
			case CostingUnitBaseType.Length:
				unitBase = UnitBase.Length;
				break;
			case CostingUnitBaseType.Area:
				unitBase = UnitBase.Area;
				break;
			case CostingUnitBaseType.Box:
				unitBase = UnitBase.Box;
				break;
			case CostingUnitBaseType.Nominal_Volume:
				unitBase = UnitBase.Nominal_Volume;
				break;
			case CostingUnitBaseType.Unit:
				unitBase = UnitBase.Piece;
				break;
			case CostingUnitBaseType.Imperial:
				unitBase = UnitBase.Nominal_Volume;
				break;
			case CostingUnitBaseType.Actual_Volume:
				unitBase = UnitBase.Actual_Volume;
				break;
			default:
				unitBase = UnitBase.Piece;
				break;
			}

			return unitBase;
		}

		/// <summary>
		/// Design input packing groups map to the ProductionGroup business object type. Undefined
		/// and any unlisted type throw NotImplementedException, which the caller does not catch.
		/// </summary>
		private BizEntity.TrackingPoints.BusinessObjectType ConvertGroupTypeToBusinessObjectType( GroupType groupType )
		{
			switch ( groupType )
			{
			case GroupType.Undefined:
				throw new NotImplementedException( $"Cannot convert Group type '{groupType}' to BusinessObjectType" );
			case GroupType.DesignInputGroup:
				return BizEntity.TrackingPoints.BusinessObjectType.DesignInputGroup;
			case GroupType.DesignInputPackingGroup:
				return BizEntity.TrackingPoints.BusinessObjectType.ProductionGroup;
			case GroupType.Structure:
				return BizEntity.TrackingPoints.BusinessObjectType.Structure;
			default:
				throw new NotImplementedException( $"Group type '{groupType}' was unexpected" );
			}
		}

		/// <summary>
		/// Tries the facility-specific part code first, then the code with no facility. Returns
		/// null when either id is missing or neither lookup finds a code, so callers keep their
		/// existing part code.
		/// </summary>
		private string RealizePartCode( Guid facilityId, Guid? materialId, Guid? materialCategoryId, float stockLength, StockLengthUsageTypes usage )
		{
			string realizePartCode = null;

			if ( materialId != null && materialCategoryId != null )
			{
				PartCodeValueHandle partCodeHandle = MaterialApi.PartCode.GetPartCodeForMaterial(facilityId, materialCategoryId.Value, materialId.Value, stockLength, usage );

				if ( partCodeHandle == null )
				{
					partCodeHandle = MaterialApi.PartCode.GetPartCodeForMaterial(null, materialCategoryId.Value, materialId.Value, stockLength, usage);
				}

				if ( partCodeHandle != null )
				{
					realizePartCode = partCodeHandle.Text;
				}
			}

			return realizePartCode;
		}

		/// <summary>
		/// Marks the group as design data and resolves its model folder: the parent order
		/// transaction for groups, the structure itself for structures. It then prices each item,
		/// adds to the group total, fills shipping length, part code and the truss file path, and
		/// prices every piece against the group's facility. Any other group type throws.
		/// </summary>
		private void RealizeDesignPacks( JobContainer jobContainer, GroupData group, bool useModelFilePath, string mvpAlternateRootPath )
		{
			group.ExportDataType = ExportDataType.Design;
			long otId;

			switch ( group.Type )
			{
			case GroupType.DesignInputGroup:
			case GroupType.DesignInputPackingGroup:
				otId = group.ParentId;
				break;
			case GroupType.Structure:
				otId = group.Id;
				break;
			default:
				throw new NotImplementedException( $"Group type '{group.Type}' was unexpected" );
			}

			DirectoryPath modelFilePath = ModelRetrievalAPI.GetModelPathByOwnerId(otId);

			// The facility's alternate root replaces the model path root only when the model file
			// path was not requested and the alternate root is not blank.
			if ( !useModelFilePath && !string.IsNullOrWhiteSpace(mvpAlternateRootPath))
			{
				modelFilePath.SetRootPath(mvpAlternateRootPath);
			}

			foreach ( PackData pack in group.Packs )
			{
				foreach ( ItemData item in pack.Items )
				{
					ExtendedItemInformation itemInfo = jobContainer.GetExtendedItemInformation(item.Id, item.ItemType);
					
					decimal contractPrice = itemInfo.Pricing.GetContractPrice(itemInfo.TotalQuantity);
					// The contract price covers the item's total quantity, so it is divided per
					// unit when that quantity exceeds 1. Example: a contract price of 120 for 4
					// gives a UnitPrice of 30. If the item's own Quantity is 2, 60 is added to
					// TotalPrice; if it is 4, the full 120 is added.
					item.UnitPrice = itemInfo.TotalQuantity > 1 ? decimal.Divide(contractPrice, itemInfo.TotalQuantity) : contractPrice;
					group.TotalPrice += itemInfo.TotalQuantity != item.Quantity ? item.UnitPrice * item.Quantity : contractPrice;

					if ( item.ItemType == ItemType.ConvertedAsDesignedMaterial || item.ItemType == ItemType.ConvertedMergedMaterial )
					{
						item.ShippingLength = itemInfo.StockLength;
					}

					item.PartCode = RealizePartCode(group.FacilityId, itemInfo.MaterialId, itemInfo.MaterialCategoryId, itemInfo.StockLength, itemInfo.Usage) ?? item.PartCode;

					if ( item.ItemType == ItemType.Truss || item.ItemType == ItemType.ConvertedTruss )
					{
						// Truss items point at a .tre file named after the item inside the model
						// folder.
						item.FilePath = modelFilePath.FullPath + "\\" + item.Name + ".tre";
					}

					foreach ( PieceData piece in item.Pieces )
					{
						// Passing the group's facility means its part codes take priority over
						// each piece's own manufacturing facility.
						AssignPieceDataProperties( jobContainer, piece, group.FacilityId );
					}
				}
			}
		}

		/// <summary>
		/// Replaces the design packs with actual batches. For structures, each structure gets the
		/// batch packs whose ParentId is the structure, plus one extra pack carrying its design
		/// material items (converted and ignored) when there are any. For packing groups, each
		/// group gets the synthetic pack whose Id is the group. Other group types are left
		/// unchanged.
		/// </summary>
		private void RealizeActualsByBatch( IEnumerable<long> groupIds, JobContainer designJob )
		{
			// GetProductionJobActuals returns a List, so the cast succeeds.
			var dePacks = GetProductionJobActuals( designJob.GroupType, groupIds ) as List<PackData>;

			if ( designJob.GroupType == GroupType.Structure )
			{
				foreach ( GroupData group in designJob.Groups )
				{
					List<PackData> newPack = dePacks.Where( batch => batch.ParentId == group.Id ).ToList();
					ItemData[] newItems = ( from pack in @group.Packs from item in pack.Items where item.ItemType == ItemType.ConvertedAsDesignedMaterial || item.ItemType == ItemType.ConvertedMergedMaterial || item.ItemType == ItemType.IgnoredMaterial select item ).ToArray();

					if ( newItems.Length > 0 )
					{
						PackData pack = new PackData();

						pack.Id = group.Id;
						pack.ParentId = group.ParentId;
						pack.Reference = group.Reference;
						pack.Items = newItems;

						newPack.Add( pack );
					}

					group.ExportDataType = ExportDataType.ActualsByBatch;
					group.Packs = newPack.ToArray();
				}
			}
			else if ( designJob.GroupType == GroupType.DesignInputPackingGroup )
			{
				foreach ( GroupData group in designJob.Groups )
				{
					group.ExportDataType = ExportDataType.ActualsByBatch;
					group.Packs = dePacks.Where( batch => batch.Id == group.Id ).ToArray();
				}
			}
		}

		/// <summary>
		/// For structures only, rebuilds each truss and material item's pieces from consolidated
		/// actuals matched by material and stock length. Ignored and as-designed material items are
		/// kept as they are. Any leftover actual quantity goes into one extra Truss item. The
		/// rebuilt list is written into the first pack only. Other group types are left as design
		/// data.
		/// </summary>
		private void RealizeActualsByTruss( IEnumerable<long> groupIds, JobContainer designJob )
		{
			JobContainer actualsJob = GetProductionJobActualsContainer( designJob.GroupType, groupIds );

			if ( designJob.GroupType == GroupType.Structure )
			{
				foreach ( GroupData designGroup in designJob.Groups )
				{
					// The actual pieces of this structure are merged per material and stock
					// length. The matching below draws them down, so leftovers remain in this
					// dictionary.
					Dictionary<PieceData, Guid?> actualsPieces = ConsolidateActualsPieces(actualsJob, designGroup);

					IEnumerable<ItemData> allItems = designGroup.Packs.SelectMany( p => p.Items );
					List<ItemData> items = allItems.Where( i => i.ItemType == ItemType.IgnoredMaterial || i.ItemType == ItemType.ConvertedAsDesignedMaterial ).ToList( );
					IEnumerable<ItemData> allTrussItems = allItems.Where( i => i.ItemType != ItemType.IgnoredMaterial && i.ItemType != ItemType.ConvertedAsDesignedMaterial );

					foreach ( ItemData designItem in allTrussItems )
					{
						// The clone receives only the pieces matched from actuals. Design pieces
						// that are unmatched, or whose material id is null, are dropped from it.
						ItemData item = designItem.Clone() as ItemData;
						List<PieceData> pieces = new List<PieceData>( );

						foreach ( PieceData designPiece in designItem.Pieces )
						{
							Guid? designPieceMaterialId = designJob.GetExtendedPieceInformation( designPiece.Id ).MaterialId;

							if ( designPieceMaterialId != null )
							{
								// Candidates must share the design piece's material id and have
								// exactly the same stock length.
								List<PieceData> actualsPiecesToMatch = actualsPieces.Where( dict => dict.Value == designPieceMaterialId ).Select(dict => dict.Key).Where( piece => piece.StockLength == designPiece.StockLength ).ToList();

								if ( actualsPiecesToMatch.Count > 0 )
								{
									PieceData piece = MatchActualsPieces( actualsPiecesToMatch, actualsPieces, designItem, designPiece );

									if ( piece != null )
									{
										pieces.Add( piece );
									}
								}
							}
						}

						item.Pieces = pieces.ToArray( );
						
						items.Add( item );
					}
					
					// Runs only if some actual quantity is left unmatched and there is an item to
					// copy. The new item clones the last item in the list, then resets its id,
					// price, ply and quantity, and carries every remaining actual piece.
					if ( actualsPieces.Keys.Sum( piece => piece.Quantity ) > 0 && items.Count > 0 )
					{
						ItemData lastTrussItem = items.Last().Clone() as ItemData;
						lastTrussItem.ItemType = ItemType.Truss;
						lastTrussItem.Id = 0;
						lastTrussItem.UnitPrice = decimal.Zero;
						lastTrussItem.Ply = 1;
						lastTrussItem.Quantity = 1;
						lastTrussItem.Pieces = actualsPieces.Keys.ToArray( );

						items.Add( lastTrussItem );
					}

					// All rebuilt items go into the first pack. Packs after the first keep their
					// design items.
					designGroup.Packs.First( ).Items = items.ToArray( );

					designGroup.ExportDataType = ExportDataType.ActualsByTruss;
				}
			}
		}

		/// <summary>
		/// Takes one design piece's required quantity (piece quantity × item quantity) from the
		/// matching actual pieces. If enough is available, it returns a copy of the first actual
		/// with the design piece quantity and removes the design piece from the item. The remaining
		/// quantity is then spread back over the actuals, and those with nothing left are removed.
		/// Example: need 2×3 = 6 from actuals of 4 and 5 (9 available) leaves 3. The first actual
		/// becomes 3 and the second is removed. Too little returns null and changes nothing.
		/// </summary>
		private PieceData MatchActualsPieces( List<PieceData> actualsPiecesToMatch, Dictionary<PieceData, Guid?> actualsPieces, ItemData designItem, PieceData designPiece )
		{
			PieceData newPiece = null;
			int designPieceReqiuredQty = designPiece.Quantity * designItem.Quantity;
			int actualsPieceQtyAvailable = actualsPiecesToMatch.Select(piece => piece.Quantity).Sum();

			if ( actualsPieceQtyAvailable >= designPieceReqiuredQty )
			{
				newPiece = actualsPiecesToMatch.First().Clone() as PieceData;
				newPiece.Id = 0;
				newPiece.Quantity = designPiece.Quantity;
				actualsPieceQtyAvailable -= designPieceReqiuredQty;

				List<PieceData> pieces = designItem.Pieces.ToList();
				pieces.Remove( designPiece );
				designItem.Pieces = pieces.ToArray( );

				foreach ( PieceData actualsPiece in actualsPiecesToMatch )
				{
					// Once the remainder reaches zero, every remaining candidate is removed from
					// the pool.
					if ( actualsPieceQtyAvailable == 0 )
					{
						actualsPieces.Remove( actualsPiece );
					}
					else if ( actualsPiece.Quantity >= actualsPieceQtyAvailable )
					{
						actualsPiece.Quantity = actualsPieceQtyAvailable;
						actualsPieceQtyAvailable = 0;
					}
					else
					{
						actualsPieceQtyAvailable -= actualsPiece.Quantity;
					}
				}
			}

			return newPiece;
		}

		/// <summary>
		/// Any exception from the rich-text parser, including one on null input, yields an empty
		/// string and false, so a bad note is skipped rather than failing the job.
		/// </summary>
		private bool TryConvertFlowDocumentToPlainText( string flowDocumentString, out string plainText )
		{
			try
			{
				plainText = FlowDocumentXmlHandler.ParsePlainTextFromRichText( flowDocumentString );
			}
			catch
			{
				plainText = string.Empty;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Collects the actual pieces of the groups whose ParentId is this design group. Pieces
		/// with the same non-null material id and stock length are merged by adding their quantity
		/// to the first one kept. Example: two pieces of one material at stock length 12 with
		/// quantities 3 and 2 become one entry of 5. Pieces with no material id are each kept
		/// separately.
		/// </summary>
		private Dictionary<PieceData, Guid?> ConsolidateActualsPieces ( JobContainer actualsJob, GroupData group )
		{
			Dictionary<PieceData, Guid?> actualsPieces = new Dictionary<PieceData, Guid?>();
			foreach ( PieceData actualsPiece in actualsJob.Groups
													.Where( g => g.ParentId == group.Id )
													.SelectMany( g => g.Packs )
													.SelectMany( p => p.Items )
													.SelectMany( i => i.Pieces ) )
			{
				Guid? materialId = actualsJob.GetExtendedPieceInformation(actualsPiece.Id).MaterialId;

				if ( actualsPieces.ContainsValue( materialId ) && actualsPieces.Any( x => x.Value != null && x.Value == materialId && x.Key.StockLength == actualsPiece.StockLength ) )
				{
					actualsPieces.Single( x => x.Value != null && ( x.Value == materialId ) && ( x.Key.StockLength == actualsPiece.StockLength ) ).Key.Quantity += actualsPiece.Quantity;
				}
				else
				{
					actualsPieces.Add( actualsPiece, materialId );
				}
			}

			return actualsPieces;
		}

		/// <summary>
		/// Maps active facilities by Id, with the facility's alias and product type converted to
		/// FacilityType. A duplicate id would make Add throw.
		/// </summary>
		private Dictionary<Guid, FacilityData> GetFacilityMap()
		{
			IEnumerable<BizEntity.BusinessOrganizationConfiguration.Facility> facilities = _facilityManagerBC.GetActiveFacilities();
			
			Dictionary<Guid, FacilityData> facilityMap = new Dictionary<Guid, FacilityData>();

			if ( facilities != null && facilities.Any() )
			{
				foreach ( BizEntity.BusinessOrganizationConfiguration.Facility facility in facilities )
				{
					FacilityData facilityData = new FacilityData( )
					{
						FacilityId = facility.Id,
						FacilityName = facility.Name,
						FacilityAlias = facility.FacilityId,
						FacilityType = (FacilityType)facility.ProductType
					};

					facilityMap.Add( facilityData.FacilityId, facilityData );
				}
			}

			return facilityMap;
		}

		/// <summary>
		/// Maps each active tracking point definition for the level at this facility to its
		/// configuration data. The group name is either "Parent\Child" or the group's own name, and
		/// empty when the group is not found. Levels other than OrderTransaction and Structure
		/// return an empty map.
		/// </summary>
		private Dictionary<Guid, TrackingPointConfigurationData> GetTrackingPointConfigurationMap( Guid facilityId, TrackingPointLevel trackingPointLevel )
		{
			Dictionary<Guid, TrackingPointConfigurationData> configurationDataMap = new Dictionary<Guid, TrackingPointConfigurationData>();
			BizEntity.TrackingPoints.BusinessObjectType businessObjectType;

			if ( trackingPointLevel == TrackingPointLevel.OrderTransaction )
			{
				businessObjectType = BizEntity.TrackingPoints.BusinessObjectType.OrderTransaction;
			}
			else if ( trackingPointLevel == TrackingPointLevel.Structure )
			{
				businessObjectType = BizEntity.TrackingPoints.BusinessObjectType.Structure;
			}
			else
			{
				return configurationDataMap;
			}

			BizEntity.BusinessOrganizationConfiguration.Facility facility = _facilityManagerBC.Get(facilityId);

			// The definitions come from a tracking point manager fetched from ManagerBCMapper
			// here, not from the injected _trackingPointManagerBC field.
			IEnumerable<BizEntity.TrackingPoints.TrackingPointDefinition> trackingPointDefinitions = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>( ).GetActiveTrackingPointDefinitionsForLevel( businessObjectType, facility );
			BizMgr.TrackingPoints.TrackingPointDefinitionGroupManagerBC trackingPointDefinitionGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<BizMgr.TrackingPoints.TrackingPointDefinitionGroupManagerBC, BizEntity.TrackingPoints.TrackingPointDefinitionGroup>();

			foreach ( BizEntity.TrackingPoints.TrackingPointDefinition trackingPointDefinition in trackingPointDefinitions )
			{
				string groupName = String.Empty;
				BizEntity.TrackingPoints.TrackingPointDefinitionGroup trackingPointDefinitionGroup = trackingPointDefinitionGroupManagerBC.Get(trackingPointDefinition.TrackingPointDefinitionGroupId);

				if ( trackingPointDefinitionGroup != null )
				{
					if ( trackingPointDefinitionGroup.Parent == null )
					{
						groupName = trackingPointDefinitionGroup.Name;
					}
					else
					{
						groupName = trackingPointDefinitionGroup.Parent.Name + "\\" + trackingPointDefinitionGroup.Name;
					}
				}

				configurationDataMap.Add(trackingPointDefinition.Id, new TrackingPointConfigurationData()
				{
					TrackingPointConfigurationId = trackingPointDefinition.Id,
					Name = trackingPointDefinition.Name,
					GroupName = groupName,
					TrackingPointLevel = trackingPointLevel
				});
			}

			return configurationDataMap;
		}
	}
}
