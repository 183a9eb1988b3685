/*
 * Manages OutputReport entities, which link an OutputScheme to a ReportDefinition and an optional
 * DeliveryDefinition. The loading paths (Realize, FindEntity and RetrieveAllItems) attach the
 * referenced ReportDefinition and the first child DeliveryDefinition, and mark that delivery
 * definition with AllowInheritTargetType. A MultiMap keyed by OutputSchemeId can be built and
 * cleared on demand, so parent lookups need no query for each report. The data-transfer overrides
 * write a report and its delivery definition into one Entity element and read that shape back.
 * They also copy reports under new ids, remap references and merge only the delivery definition
 * and timestamp.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.BusinessLogic.Output;
using Resources = LormeNix.Reporting.Resources;
using BusinessEntities = LormeNix.Reporting.BusinessEntities;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.Output
{
	/// <summary>
	/// Parent-aware manager for OutputReport; the base class supplies Get, GetAllItems,
	/// GetIdsByParent, Cache and UpdateChangesInternal used throughout.
	/// </summary>
	public class OutputReportManagerBC : BaseParentManagerBC<OutputReport, OutputReportManagerBC>,
		ICacheByParentManagerBC<OutputReport>
	{
		/// <summary>
		/// Scheme id to reports lookup; null means it has not been built, and it is filled only by
		/// CreateParentIdToEntityCache.
		/// </summary>
		MultiMap<Guid, OutputReport> _schemeIdToOutputReportCache;

		/// <summary>
		/// Returns false only when a non-empty ReportDefinitionId cannot be fetched; an empty id or
		/// a missing delivery definition still counts as success.
		/// </summary>
		protected override bool Realize(OutputReport entity)
		{
			DeliveryDefinition[] Deliveries;

			// populate the ReportDefinition
			if (entity.ReportDefinitionId != Guid.Empty)
			{
				ReportDefinition ReportDefinition = 
					ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(entity.ReportDefinitionId, null, false);
				if (ReportDefinition == null)
					return false;
				entity.ReportDefinition = ReportDefinition;
			}

			// there is only one to find
			if (ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().TryGetByParentId(
				entity.GetType(), entity.Id, out Deliveries))
			{
				entity.DeliveryDefinition = Deliveries[0];
				entity.DeliveryDefinition.AllowInheritTargetType = true;
			}

			return true;
		}

		public static OutputReport CreateNewReportForScheme(OutputScheme outputScheme, int lastSequence, ReportDefinition reportDefinition)
		{
			OutputReport OutputReportToCreate = new OutputReport();
			OutputReportToCreate.OutputSchemeId = outputScheme.Id;
			OutputReportToCreate.ReportDefinition = reportDefinition;
			// Guards the increment against overflow: lastSequence 4 gives Sequence 5, but
			// int.MaxValue leaves Sequence at its default.
			if (lastSequence < int.MaxValue)
				OutputReportToCreate.Sequence = lastSequence + 1;

			// Must run after ReportDefinition is assigned, because the default file name is read
			// from report.ReportDefinition.Name.
			GenerateDefaultDeliveryDefinition(OutputReportToCreate);

			return OutputReportToCreate;
		}

		/// <summary>
		/// Creates a default DeliveryDefinition that has no specific Delivery targets defined, 
		/// but can determine what targets to use based on the application settings. Set IsActive to false
		/// if everything should use the Application selection.
		/// </summary>
		/// <param name="report">the OutputReport to receive a default definition</param>
		public static void GenerateDefaultDeliveryDefinition(OutputReport report)
		{
			report.DeliveryDefinition = DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(forScheme: false,
				defaultFileName: report.ReportDefinition.Name);
		}

		/// <summary>
		/// this function should be called before trying to process an OutputReport
		/// it will initialize any "system" settings within the OutputReport
		/// </summary>
		public static void PrepareForProcessing(OutputReport report)
		{
			report.InitializeOverridenDeliveryDefinition();
		}

		/// <summary>
		/// Stops at the first report that fails to realize, so later reports stay unrealized; a
		/// scheme with no editable reports returns true.
		/// </summary>
		public bool RealizeSchemeReports(OutputScheme scheme)
		{
			bool Result = true;
			foreach (OutputReport OutputReportToRealize in scheme.GetEditableOutputReports())
			{
				Result = Realize(OutputReportToRealize);
				if (Result == false)
					break;
			}
			return Result;
		}

		/// <summary>
		/// Builds the effective settings in two layers through ref parameters: values from the
		/// report definition first, then values from the output report layered on top when the
		/// settings target is the output report itself.
		/// </summary>
		public static void GetBestSettings(OutputReport outputReport, Guid userId, out ReportSettings reportSettings,
			out CriSettings criSettings, out CriSettings prerequisiteSettings)
		{
			Guid SettingsTargetId;
			SettingsTargetType SettingsTarget;
			ReportingSettingsManagerBC Manager = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
			OutputReportBC.GetSettingsTargetData(outputReport, out SettingsTargetId, out SettingsTarget);

			// Starts from null so the first ResolveSettingValues call fills every layer from
			// scratch rather than from caller-supplied values.
			reportSettings = null;
			criSettings = null;
			prerequisiteSettings = null;
			ReportDefinition ReportDefinition = outputReport.ReportDefinition;

			// give the report definition a chance to get the setting values first
			Manager.ResolveSettingValues(ReportDefinition.Id, userId,
				ReportDefinition.ReportSettings, ReportDefinition.CustomReportItemSettings,
				ref reportSettings, ref criSettings, ref prerequisiteSettings);

			// if the target is for this output report, then let it override any
			// of the report definition settings
			if (SettingsTarget == SettingsTargetType.OutputReport)
			{
				Manager.ResolveSettingValues(outputReport.Id, userId,
					outputReport.ReportSettings, outputReport.CustomReportItemSettings,
					ref reportSettings, ref criSettings, ref prerequisiteSettings);
			}
		}

		/// <summary>
		/// Returns null for a null report; otherwise collects the report definition, the delivery
		/// definition's associations and the related reporting settings as dependencies of this
		/// report.
		/// </summary>
		internal static EntityAssociations FindDependencies(OutputReport report, DataTransferEntities availableEntities, bool includeUserSettings)
		{
			if (report != null)
			{
				EntityAssociations Associations = new EntityAssociations(report);

				IDataMoverIntegration ReportDefinitionAssociation;
				// With no transfer set, the in-memory ReportDefinition is used; otherwise only a
				// definition present in availableEntities counts, and a missing one is skipped.
				if (availableEntities == null)
					ReportDefinitionAssociation = report.ReportDefinition;
				else
					availableEntities.TryFindTransferEntity(report.ReportDefinitionId, typeof(ReportDefinition), out ReportDefinitionAssociation);
				if (ReportDefinitionAssociation != null)
					Associations.AddAssociation(ReportDefinitionAssociation);

				if (report.DeliveryDefinition != null)
				{
					EntityAssociations DeliveryDefinitionAssociations =
						DeliveryDefinitionManagerBC.FindDependencies(report.DeliveryDefinition, availableEntities);
					if (DeliveryDefinitionAssociations != null)
						Associations.AddAssociationRange(DeliveryDefinitionAssociations.AssociatedEntities);
				}

				Associations.AddAssociationRange(
					ReportingSettingsManagerBC.FindReportDependantReportingSettings(report, availableEntities, includeUserSettings));

				return Associations;
			}
			return null;
		}

		/// <summary>
		/// Loads through the transaction manager rather than the cache, returning null for a null
		/// manager, an empty id or an unknown report.
		/// </summary>
		public static OutputReport FindEntity(TransactionManager transactionManager, Guid entityId)
		{
			if (transactionManager != null && entityId != Guid.Empty)
			{
				OutputReport OutputReport = transactionManager.Get(typeof(OutputReport), entityId) as OutputReport;
				if (OutputReport != null)
				{
					// fill in the Delivery Definition

					BaseEntity[] Deliveries = transactionManager.GetByParent(typeof(DeliveryDefinition), typeof(OutputReport), OutputReport.Id, null);
					if (Deliveries != null && Deliveries.Length > 0)
					{
						DeliveryDefinition Delivery = Deliveries[0] as DeliveryDefinition;
						// The delivery definition is populated through the transaction as well, so
						// its nested data comes from the same transaction as the report.
						DeliveryDefinitionManagerBC.PopulateDeliveryDefinition(transactionManager, Delivery, null);
						Delivery.AllowInheritTargetType = true;
						OutputReport.DeliveryDefinition = Delivery;
					}

					// fill in the Report Definition

					ReportDefinition ReportDefinition = transactionManager.Get(typeof(ReportDefinition), OutputReport.ReportDefinitionId) as ReportDefinition;
					if (ReportDefinition != null)
						OutputReport.ReportDefinition = ReportDefinition;

					return OutputReport;
				}
			}
			return null;
		}

		/// <summary>
		/// Gathers the changes that deleting this report implies, computed against the manager's
		/// Cache, so that Delete can apply them together.
		/// </summary>
		public IList<ChangedEntity> GetDeletionChanges(OutputReport reportToDelete)
		{
			return ManagerBCHelper.GetChanges(reportToDelete, null, Cache);
		}

		/// <summary>
		/// Expects the shape written by SaveReportingEntityToXml: an Entity element holding an
		/// OutputReport element and, optionally, a DeliveryDefinition element.
		/// </summary>
		public bool PopulateEntity(XmlNode node, IDataMoverIntegration transferEntity, bool loadFromDatabase)
		{
			if (transferEntity is OutputReport TransferEntity
				&& node is XmlElement entityNode
				&& entityNode.LocalName == "Entity")
			{
				// OutputReport, all entities

				XmlNodeList matches = entityNode.GetElementsByTagName("OutputReport");
				if (matches != null
					&& matches.Count > 0
					&& TransferEntity.LoadXml(matches.Item(0)))
				{
					// DeliveryDefinition, position 0

					matches = entityNode.GetElementsByTagName("DeliveryDefinition");
					// A missing or unloadable delivery definition does not fail the call; the
					// result depends only on the OutputReport element loading.
					if (matches != null && matches.Count > 0)
					{
						// When loadFromDatabase is true, DeliveryDefinitionManagerBC builds the
						// delivery definition; otherwise it is read directly from the XML into a
						// new DeliveryDefinition.
						if (loadFromDatabase)
							TransferEntity.DeliveryDefinition = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().
								LoadDeliveryDefinition(matches.Item(0), TransferEntity);
						else
						{
							DeliveryDefinition Delivery = new DeliveryDefinition();
							if (Delivery.LoadXml(matches.Item(0)))
								TransferEntity.DeliveryDefinition = Delivery;
						}
					}

					return true;
				}
			}
			return false;
		}

		public override List<BrokenRule> Delete(OutputReport reportToDelete)
		{
			ChangedEntity[] ToDelete = GetDeletionChanges(reportToDelete).ToArray();
			
			// get a reference to all of the changes in the local transaction
			// then delete the object using the inherited methods
			return UpdateChangesInternal(ToDelete, true, null);
		}

		/// <summary>
		/// Builds the lookup only once, from every report that GetAllItems returns; call
		/// ClearParentIdToEntityCache to force a rebuild.
		/// </summary>
		public void CreateParentIdToEntityCache()
		{
			if (_schemeIdToOutputReportCache == null)
			{
				_schemeIdToOutputReportCache = new MultiMap<Guid, OutputReport>();
				foreach (object Item in GetAllItems(null, Guid.Empty, null))
				{
					OutputReport Output = Item as OutputReport;
					if (Output != null)
						_schemeIdToOutputReportCache.Add(Output.OutputSchemeId, Output);
				}
			}
		}

		public void ClearParentIdToEntityCache()
		{
			if (_schemeIdToOutputReportCache != null)
			{
				_schemeIdToOutputReportCache.Clear();
				// Setting the field to null, not just emptying it, lets
				// CreateParentIdToEntityCache rebuild it and makes TryGetByParentId go back to
				// querying.
				_schemeIdToOutputReportCache = null;
			}
		}

		/// <summary>
		/// The lookup is keyed only by parentId, so parentType matters only on the query path when
		/// the lookup is absent or has no entry for that id.
		/// </summary>
		public bool TryGetByParentId(Type parentType, Guid parentId, out OutputReport[] childEntities)
		{
			childEntities = null;

			if (_schemeIdToOutputReportCache != null && _schemeIdToOutputReportCache.ContainsKey(parentId))
			{
				childEntities = _schemeIdToOutputReportCache[parentId].ToArray();
				return true;
			}

			Guid[] Ids = GetIdsByParent(parentType, parentId, false, null);
			if (Ids != null)
			{
				List<OutputReport> Reports = new List<OutputReport>();
				foreach (Guid Id in Ids)
				{
					OutputReport Report = Get(Id, null);
					// One id that fails to load makes the whole lookup fail and leaves
					// childEntities null, rather than returning a partial list.
					if (Report == null)
						return false;
					Reports.Add(Report);
				}
				childEntities = Reports.ToArray();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a new MultiMap keyed by OutputSchemeId, separate from the instance lookup; it is
		/// empty, not null, when nothing is retrieved.
		/// </summary>
		public override object BuildParentIdCache(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			MultiMap<Guid, OutputReport> cache = new MultiMap<Guid, OutputReport>();

			// if the transaction manager parameter is null, this function will return null
			IList<IDataMoverIntegration> Retrieved = RetrieveEntities(transactionManager, availableEntities);
			if (Retrieved != null)
			{
				foreach (IDataMoverIntegration Entity in Retrieved)
				{
					OutputReport OutputReport = Entity as OutputReport;
					if (OutputReport != null)
						cache.Add(OutputReport.OutputSchemeId, OutputReport);
				}
			}

			return cache;
		}
        
		#region Overrided Methods for DataMover

		public override HashSet<string> ComparisonFieldsToIgnore
		{
			get
			{
				// A new set is created on each access; "_isActive" and "_sequence" are left out of
				// comparisons, in line with MergeData keeping those values on the target.
				return new HashSet<string>(new string[] { "_isActive", "_sequence" });
			}
		}

		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			List<IDataMoverIntegration> reports = new List<IDataMoverIntegration>();
			if (transactionManager != null)
			{
				// Each report found gets its first child delivery definition from
				// availableEntities, and its report definition from availableEntities or, failing
				// that, from the transaction manager.
				IList outputReports = transactionManager.GetAllItems(typeof(OutputReport), null, Guid.Empty, null);
				if (outputReports != null)
				{
					foreach (object OutputReportObject in outputReports)
					{
						OutputReport OutputReport = OutputReportObject as OutputReport;
						if (OutputReport != null)
						{
							List<DeliveryDefinition> DeliveryDefinitions;
							if (availableEntities.TryGetChildren(OutputReport.Id, out DeliveryDefinitions))
							{
								OutputReport.DeliveryDefinition = DeliveryDefinitions[0];
								OutputReport.DeliveryDefinition.AllowInheritTargetType = true;
							}
							ReportDefinition ReportDefinition;
							if (!availableEntities.TryFindTransferEntity<ReportDefinition>(OutputReport.ReportDefinitionId, out ReportDefinition))
								ReportDefinition = transactionManager.Get(typeof(ReportDefinition), OutputReport.ReportDefinitionId) as ReportDefinition;
							if (ReportDefinition != null)
								OutputReport.ReportDefinition = ReportDefinition;
							reports.Add(OutputReport);
						}
					}
				}
			}
			return reports;
		}

		/// <summary>
		/// Builds a new OutputReport under the given id, storing the settings objects as XML
		/// strings, with string.Empty when a settings object is null.
		/// </summary>
		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity,
			TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			OutputReport TransferEntity = copyEntity as OutputReport;
			if (TransferEntity != null)
			{
				string reportItemSettings = TransferEntity.CustomReportItemSettings == null ?
					string.Empty : TransferEntity.CustomReportItemSettings.ToXml();
				string reportSettings = TransferEntity.ReportSettings == null ?
					string.Empty : TransferEntity.ReportSettings.ToXml();

				OutputReport outputEntity = new OutputReport(id,
					TransferEntity.OutputSchemeId,
					TransferEntity.ReportDefinitionId,
					TransferEntity.Sequence,
					TransferEntity.BlockId,
					new SqlBinary(),
					reportItemSettings,
					reportSettings);

				if (TransferEntity.DeliveryDefinitionId.HasValue)
				{
					// our contained delivery definition should be copied along
					Guid deliveryDefinitionId = (id == TransferEntity.Id) ?
						TransferEntity.DeliveryDefinitionId.Value : Guid.NewGuid();

                    outputEntity.DeliveryDefinition = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC,
						DeliveryDefinition>().CreateEntityToSave(deliveryDefinitionId,
						TransferEntity.DeliveryDefinition, transactionManager, transferTarget) as DeliveryDefinition;
				}

				return outputEntity;
			}
			return null;
		}

		public override bool PopulateEntity(XmlNode node, IDataMoverIntegration transferEntity)
		{
			return PopulateEntity(node, transferEntity, false);
		}

		/// <summary>
		/// Does nothing when the writer is null or the entity is not an OutputReport; the TypeName
		/// attribute records the entity type for the reader.
		/// </summary>
		public override void SaveReportingEntityToXml(XmlWriter writer, IDataMoverIntegration transferEntity)
		{
			OutputReport TransferEntity = transferEntity as OutputReport;
			if (writer != null && TransferEntity != null)
			{
				writer.WriteStartElement("Entity");
				writer.WriteAttributeString("TypeName",
					typeof(OutputReport).Name);

				TransferEntity.SaveToXml(writer);
				if (TransferEntity.DeliveryDefinition != null)
					TransferEntity.DeliveryDefinition.SaveToXml(writer);

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Builds a friendly name for this Output Report based on its Name in teh ReportDefinition
		/// that it is part of. This would be used for displaying a friendly name for users in the
		/// UI
		/// </summary>
		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity,
			out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
		{
			displayNameFormat = string.Empty;
			parameters = null;

			OutputReport TransferEntity = entity as OutputReport;
			if (TransferEntity != null)
			{
				// The format has one parameter, the owning OutputScheme, which is described by its
				// id and type.
				parameters = new List<ReportingEntityDescriptor>(1);

				parameters.Add(new ReportingEntityDescriptor(TransferEntity.OutputSchemeId, typeof(OutputScheme)));

				displayNameFormat = Resources.ReportingResourceHelper.GetResourceString("DataTransfer_DisplayName_ReportFormat");
			}
		}

		public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds,
			DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
		{
			// Replaces ids with their mapped counterparts where the mapping has one; ids with no
			// mapping stay unchanged.
			OutputReport outputReport = entity as OutputReport;
			if (outputReport != null && entityMapping != null)
			{
				// reference our report report definition
				IDataMoverIntegration mappedEntity;
				if (entityMapping.TryFindAssociatedEntity(outputReport.ReportDefinitionId, out mappedEntity))
				{
					// need to clear our reference
					outputReport.ReportDefinition = null;
					outputReport.ReportDefinitionId = mappedEntity.EntityId;
				}

				if (entityMapping.TryFindAssociatedEntity(outputReport.OutputSchemeId, out mappedEntity))
				{
					outputReport.OutputSchemeId = mappedEntity.EntityId;
				}

				// do we have a delivery definition
				if (outputReport.DeliveryDefinitionId.HasValue)
				{
					if (entityMapping.TryFindAssociatedEntity(outputReport.DeliveryDefinitionId.Value, out mappedEntity))
					{
						// Same reasoning as for the report definition: the old object is dropped
						// so only the new id remains.
						outputReport.DeliveryDefinition = null;
						outputReport.DeliveryDefinitionId = mappedEntity.EntityId;
					}
				}	
			}
		}

		public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			OutputReport outputReport = entity as OutputReport;
			// Without a transfer set this returns null, and user settings are never included in
			// these dependencies.
			if (outputReport != null && availableEntities != null)
			{
				return FindDependencies(outputReport, availableEntities, false);
			}

			return null;
		}

		public override bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
		{
			// default merges everything about the report except for:
			// ReportDefinitionId -- this would break all links to the output report
			// OutputReportDefinitionId -- this would definitely break the links to the output report
			// IsActive -- as a user this might be true on the publish target, but false on the design
			// Sequence -- as a user this might have been intentionally modified on the publish target

			// there is one other area that requires special processing, that being the delivery definition,
			// or rather the target links associated with that definition

			OutputReport targetReport = updateEntity as OutputReport;
			OutputReport sourceReport = mergeEntity as OutputReport;

			if (sourceReport != null && targetReport != null)
			{
				// Only the delivery definition and, when copyTimeStamp is set, the timestamp are
				// merged here; the other report fields on the target are left as they are.
				ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().MergeData(
					targetReport.DeliveryDefinition, sourceReport.DeliveryDefinition, copyTimeStamp);
				if (copyTimeStamp)
				{
					targetReport.TimeStamp = sourceReport.TimeStamp;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns System for every entity, whatever is passed in.
		/// </summary>
		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			// System Mandatory
			return TransferProviderType.System;
		}

		#endregion Overrided Methods for DataMover
	}
}
