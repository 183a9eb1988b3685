/*
 * Loads, builds, copies, imports and exports output schemes, each made of ordered output reports,
 * a delivery definition and a collation flow tree of run-report and processing-command nodes.
 * Realize fills a loaded scheme with its shared image, delivery definition, output reports and an
 * IsAllowed flag taken from the reports' definitions. The collation flow helpers build a default
 * flow from the sorted reports, refresh the nodes of a customised flow, or upgrade a binary flow
 * to XML. Import, save-as, delete and the data-mover overrides all collect ChangedEntity items in
 * a list and commit them together through UpdateChangesInternal or UpdateChanges, so related edits
 * to schemes, categories, galleries and settings are saved as one set. Failures are mostly
 * reported as BrokenRule items or log messages rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Printers;
using LormeNix.Reporting.BusinessManagers.OutputContext;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.Output
{
	/// <summary>
	/// Manager for OutputScheme entities; instance members use this manager's cache and Get, while
	/// the static helpers work on schemes passed in or fetch managers through ManagerBCMapper.
	/// </summary>
	public class OutputSchemeManagerBC : BaseParentManagerBC<OutputScheme, OutputSchemeManagerBC>, IReportTemplateHandlingManagerBC<OutputScheme>
	{
		#region ManagerBC overloads

		/// <summary>
		/// Fills in the parts of a scheme read separately from the database. It returns false,
		/// leaving the scheme partly filled, when a shared image id is set but the image cannot be
		/// read, or when the output report lookup fails; a missing delivery definition does not
		/// make it fail.
		/// </summary>
		protected override bool Realize(OutputScheme entity)
		{
			// Read the shared image.
			if (entity.SharedImageId.HasValue)
			{
				SharedImage sharedImage = ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, SharedImage>().Get(entity.SharedImageId.Value);
				if (sharedImage == null)
					return false;

				entity.SharedImage = sharedImage;
			}

			// Read the the delivery definition. There will always be one.
			DeliveryDefinition[] deliveryDefinitions;
			// The lookup is keyed on the runtime type of the entity, while the output report
			// lookup below uses typeof(OutputScheme).
			if (ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().TryGetByParentId(entity.GetType(), entity.Id, out deliveryDefinitions))
			{
				entity.DeliveryDefinition = deliveryDefinitions[0];
				// The flag is cleared on each scheme-level delivery definition read here.
				entity.DeliveryDefinition.AllowInheritTargetType = false;

			}
            

			// Read the report deliveries.
			OutputReportManagerBC outputReportManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
			// The editable collection is emptied first, so realizing the same scheme again
			// replaces its reports instead of adding a second copy.
			EntityCollection<OutputReport> outputReports = entity.GetEditableOutputReports();
			outputReports.Clear();
			OutputReport[] outputReportsFromDatabase;
			if (!outputReportManagerBC.TryGetByParentId(typeof(OutputScheme), entity.Id, out outputReportsFromDatabase))
				return false;
			// One disallowed definition is enough: with three reports where only the second
			// definition is not allowed, isAllowed ends false, though every report is still added
			// to the collection.
			bool isAllowed = true;
			foreach (OutputReport outputReport in outputReportsFromDatabase)
			{
				outputReports.Add(outputReport);
				if (!outputReport.ReportDefinition.IsAllowed)
					isAllowed = false;
			}
			entity.IsAllowed = isAllowed;
			// Localization runs last, after the reports and delivery definition are attached, and
			// only on the success path.
			EntityTranslationHelper.LocalizeEntity(entity);

			return true;
		}

		#endregion

		#region Manager functions

		#region Create or populate the collation flow and default attachments elements (preview collation)

		/// <summary>
		/// This function generates a default DeliveryDefinition object for the scheme.
		/// </summary>
		public static void GenerateDefaultDeliveryDefinition(OutputScheme scheme)
		{
			// Setup the default delivery definition for the scheme.
			scheme.DeliveryDefinition = DeliveryDefinitionManagerBC.GenerateDefaultDeliveryDefinition(true, scheme.Name);
		}

		/// <summary>
		/// The scheme's overridden delivery definition is set up before each output report is
		/// prepared, so the reports are prepared after the scheme-level state exists.
		/// </summary>
		public static void PrepareForProcessing(OutputScheme scheme)
		{
			scheme.InitializeOverridenDeliveryDefinition();
			foreach (OutputReport outputReport in scheme.OutputReports)
			{
				OutputReportManagerBC.PrepareForProcessing(outputReport);
			}
		}

		/// <summary>
		/// Builds and/or prunes and updates the scheme's collation flow from the scheme's output reports.
		/// </summary>
		/// <param name="scheme">The output scheme to use when building the collation flow.</param>
		/// <param name="rebuildDefault">Rebuild all output report nodes if the flow tree is still the default.</param>
		public static void RefreshCollationFlow(OutputScheme scheme, bool rebuildDefault)
		{
			// Only tried when the flow has not been built yet but XML exists; if the flow is still
			// null afterwards, the next check replaces it with a default flow, so corrupt XML ends
			// up as an error log and a default flow.
			if (scheme.CollationFlow == null && scheme.CollationFlowXml != null)
			{
				// If anything goes wrong, we can always default the collation flow. i.e. this handles corrupted collation flow xml.
				if (!scheme.TryInitialiseCollationFlow())
				{
					string message = String.Format("LormeNix Reports - Unable to initialise collation flow for scheme '{0}'. Switching to default flow.", scheme.Name);
					SuiteLogger.Instance.WriteError(message);
				}
			}
			// && binds tighter than ||: a default flow is built when there is no flow, or when
			// rebuildDefault is true and the flow is still marked DefaultFlow. A customised flow
			// (DefaultFlow false) is never rebuilt here, even with rebuildDefault true.
			if (scheme.CollationFlow == null || rebuildDefault && scheme.CollationFlow.DefaultFlow)
			{
				// We are creating the CollationFlow for the scheme from scratch.
				PopulateDefaultCollationFlow(scheme, rebuildDefault);
			}
			else
			{
				// A flow the user has arranged keeps its shape; only the details of its run-report
				// nodes are refreshed from the current output reports.
				UpdateRunReportNodes(scheme, scheme.CollationFlow.Root);
			}
		}

		/// <summary>
		/// Converts a scheme's binary collation flow to XML and saves the result. When the
		/// conversion yields no changes, a default flow is built and saved instead, with a warning
		/// logged.
		/// </summary>
		public static void UpgradeCollationFlowToXml(OutputScheme scheme)
		{
			IEnumerable<ChangedEntity> changes = GetCollationFlowUpgradeChanges(scheme);

			if (changes == null)
			{	// We were unable to load the binary collation flow from the scheme.
				// This can happen with a corrupted collation flow binary.
				// Create a default flow instead.
				scheme.CollationFlow = null;
				RefreshCollationFlow(scheme, false);
				scheme.UpdateCollationFlowXml();
				changes = new []{new ChangedEntity(scheme, ChangedStatus.Modified)};

				string warning = String.Format("LormeNix Reports - Unable to upgrade collation flow for scheme '{0}'. Switching to default flow.", scheme.Name);
				SuiteLogger.Instance.WriteWarning(warning);
			}

			var mgr = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
			IList<BrokenRule> brokenRules;
			// Ownership checks are suspended only for the duration of this update call.
			using (SecurityContext.SuspendLormeNixOwnershipChecks())
				brokenRules = mgr.UpdateChanges(changes);

			if (brokenRules != null && brokenRules.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("LormeNix Reports - Errors encountered while upgrading collation flow for scheme '{0}':", scheme.Name);
				sb.AppendLine();
				foreach (var brokenRule in brokenRules)
				{
					// Each rule's ErrorMessage is used as a format string, filled from its
					// MessageDetails.
					sb.AppendFormat(brokenRule.ErrorMessage, brokenRule.MessageDetails);
					sb.AppendLine();
				}
				SuiteLogger.Instance.WriteError(sb.ToString());
			}
		}

		/// <summary>
		/// Deserializes the obsolete binary flow through the collation-flow binder and, if it is a
		/// CollationFlow, writes it back as XML and rebuilds the scheme's flow from that XML. It
		/// returns one Modified change for the scheme on success, and null when the binary is not a
		/// CollationFlow or the XML cannot be initialised; in the latter case CollationFlowXml has
		/// already been overwritten on the scheme.
		/// </summary>
		public static IEnumerable<ChangedEntity> GetCollationFlowUpgradeChanges(OutputScheme scheme)
		{
			CollationFlow obsoleteFlow = SerializationHelper.ToObject(
				BinaryFormatterFactory.Instance.CreateFormatter(CollationFlowSerializationBinder.Instance),
				scheme.ObsoleteCollationFlow) as CollationFlow;

			if (obsoleteFlow != null)
			{	// Serialise it to XML.
				scheme.CollationFlowXml = obsoleteFlow.ToXml();

				if (scheme.TryInitialiseCollationFlow())
				{	// Reproduce the automatic updating from scheme.RefreshCollationFlow().
					// rebuildDefault is false, so a default flow is not rebuilt here; only the
					// run-report nodes are brought in line with the current output reports, the
					// same refresh a normal load would apply.
					RefreshCollationFlow(scheme, false);

					// Check that it is the same as the collation flow and issue a warning if not. i.e. This will detect if the
					// serialization has not produced perfect results. This will allow us to move on and allow other schemes
					// to be converted.
					if (!scheme.CollationFlow.ProducesSameOutput(obsoleteFlow))
					{
						// One more desperate check before giving up.
						OutputScheme clonedScheme = scheme.Clone() as OutputScheme;
						// The clone receives the old binary flow and the same refresh, and the two
						// refreshed flows are compared; the warning is logged only if they still
						// differ, and the upgrade goes ahead either way.
						clonedScheme.CollationFlow = obsoleteFlow;
						RefreshCollationFlow(clonedScheme, false);
						if (!scheme.CollationFlow.ProducesSameOutput(clonedScheme.CollationFlow))
						{
							StringBuilder sb = new StringBuilder();
							sb.AppendFormat("LormeNix Reports - Differences detected when upgrading the collation flow for scheme '{0}'.", scheme.Name);
							sb.AppendLine();
							sb.AppendLine("Check the scheme's collation flow to ensure that it is still correct.");
							SuiteLogger.Instance.WriteWarning(sb.ToString());
						}
					}

					// Remove the binary flow and mark the scheme as changed.
					scheme.ObsoleteCollationFlow = null;
					return new[] {new ChangedEntity(scheme, ChangedStatus.Modified)};
				}
			}

			return null;
		}

		/// <summary>
		/// Build the scheme's collation flow from the scheme's output reports.
		/// This should only be used when initializing a new scheme or
		/// converting an old collation flow.
		/// </summary>
		/// <param name="scheme">The output scheme to use when building the collation flow.</param>
		/// <param name="forceRefresh">If true, then refresh nodes to match the scheme's output reports.</param>
		public static void PopulateDefaultCollationFlow(OutputScheme scheme, bool forceRefresh)
		{
			// Uses the scheme's sorted output reports, so node order in the default flow follows
			// the reports' sort order.
			PopulateDefaultCollationFlow(scheme, scheme.SortedOutputReports, forceRefresh);
		}

		/// <summary>
		/// Build the scheme's collation flow from the scheme's output reports.
		/// This should only be used when initializing a new scheme or
		/// converting an old collation flow.
		/// </summary>
		/// <param name="scheme">The output scheme to use when building the collation flow.</param>
		/// <param name="outputReports">a list of output reports</param>
		/// <param name="forceRefresh">If true, then refresh nodes to match the scheme's output reports.</param>
		public static void PopulateDefaultCollationFlow(OutputScheme scheme, IReadOnlyList<OutputReport> outputReports, bool forceRefresh)
		{
			// Three cases: no flow, so a new one is created; an existing flow with forceRefresh,
			// so the root's children are cleared and rebuilt; an existing flow without
			// forceRefresh, so the method returns and the flow, including its DefaultFlow flag, is
			// left untouched.
			if (scheme.CollationFlow == null)
				scheme.CollationFlow = new CollationFlow();
			else if (forceRefresh)
				scheme.CollationFlow.Root.GetEditableChildren().Clear();
			else
				return; //Nothing to do.

			// A prerequisite command node is added only for a single-report list; with two reports
			// that both have prerequisite commands, neither gets a command node in the default
			// flow.
			if (outputReports.Count == 1)
			{
				OutputReport firstReport = outputReports.First();
				if (firstReport != null && firstReport.PrerequisiteCommandId != Guid.Empty)
				{
					ProcessingCommandNode prereqCommand = CreatePrerequisiteCommandNode(firstReport);
					if (prereqCommand != null)
					{
						CollationFlowNodeBC.AddChild(scheme.CollationFlow.Root, prereqCommand);
					}
				}
			}
			// One run-report node per report, appended to the root in list order after any
			// prerequisite command node, so the command runs first.
			foreach (OutputReport outRpt in outputReports)
			{
				RunReportNode runRptNode = CreateRunReportNode(outRpt);

				CollationFlowNodeBC.AddChild(scheme.CollationFlow.Root, runRptNode);
			}

			// Marking the flow as default lets RefreshCollationFlow rebuild it later when
			// rebuildDefault is requested.
			scheme.CollationFlow.DefaultFlow = true;
		}

		/// <summary>
		/// Returns 'Template' nodes for items in the Scheme's output report list that are not already in the scheme's flow tree.
		/// These need to be inserted into the flow to keep track of the custom sequence the user has created.
		/// </summary>
		public static EntityCollection<CollationFlowNode> GetRunReportTemplates(OutputScheme scheme)
		{
			// The returned nodes are not inserted into the flow; each sorted output report that no
			// RunReportNode in the tree refers to gets a new node, and when the scheme has no flow
			// every report gets one.
			var templateNodes = new EntityCollection<CollationFlowNode>();

			foreach (OutputReport outRpt in scheme.SortedOutputReports)
			{
				if (!UsedInCollationFlow(scheme, outRpt))
				{
					RunReportNode runRptNode = CreateRunReportNode(outRpt);
					templateNodes.Add(runRptNode);
				}
			}

			return templateNodes;
		}

		/// <summary>
		/// Builds a run-report node from the report's definition: its name, optional shared image,
		/// the output report id and its delivery definition. The report's ReportDefinition must be
		/// set.
		/// </summary>
		public static RunReportNode CreateRunReportNode(OutputReport outputRpt)
		{
			RunReportNode runRptNode;
			if (outputRpt.ReportDefinition.SharedImage != null)
				runRptNode = new RunReportNode(outputRpt.ReportDefinition.Name, outputRpt.ReportDefinition.SharedImage, outputRpt.Id, outputRpt.DeliveryDefinition);
			else
				runRptNode = new RunReportNode(outputRpt.ReportDefinition.Name, outputRpt.Id, outputRpt.DeliveryDefinition);
			// A definition without a primary required context type gives a node that requires
			// DataContextType.None.
			runRptNode.RequiredContextType = outputRpt.ReportDefinition.PrimaryRequiredDataContextType ?? DataContextType.None;

			runRptNode.AllowedContextTypes = ReportDefinitionBC.DefineAllowedContextTypes(outputRpt.ReportDefinition).ToList();
			// Must follow the assignment of AllowedContextTypes, since it reorders that list.
			runRptNode.MakeRequiredContextTypeFirstInList(); // i.e. Order the allowed types for this node.

			runRptNode.RequiredSecondaryContextType = outputRpt.ReportDefinition.SecondaryRequiredDataContextType ?? DataContextType.None;
			return runRptNode;
		}

		/// <summary>
		/// Returns null when the report has no prerequisite command id; callers such as
		/// PopulateDefaultCollationFlow check for that. The command node requires no context but
		/// takes its allowed context types from the report's definition.
		/// </summary>
		public static ProcessingCommandNode CreatePrerequisiteCommandNode(OutputReport outputRpt)
		{
			ProcessingCommandNode cmdNode = null;
			if (outputRpt.PrerequisiteCommandId != Guid.Empty)
			{
				cmdNode = new ProcessingCommandNode();
				cmdNode.CommandId = outputRpt.PrerequisiteCommandId;
				cmdNode.ConfiguredValue = outputRpt.PrerequisiteCommandConfiguration;

				cmdNode.RequiredContextType = DataContextType.None;
				cmdNode.AllowedContextTypes = ReportDefinitionBC.DefineAllowedContextTypes(outputRpt.ReportDefinition).ToList();
				cmdNode.MakeRequiredContextTypeFirstInList(); // i.e. Order the allowed types for this node.
			}
			return cmdNode;
		}

		/// <summary>
		/// Handles changing an Output Scheme's collection of Output Reports.
		/// 
		/// Output Scheme contains an array as the Left hand side of a relationship.
		/// This means that to change the contents of the array, then it must be replaced.
		/// </summary>
		public static void ReplaceOutputReports(OutputScheme entity, OutputReport[] outputReports)
		{
			// Empties the scheme's editable report collection and refills it from the array,
			// setting each report's OutputSchemeId to the scheme's id; reports not in the array
			// are dropped from the scheme.
			EntityCollection<OutputReport> outputReportCollection = entity.GetEditableOutputReports();
			outputReportCollection.Clear();
			foreach (OutputReport outReport in outputReports)
			{
				outReport.OutputSchemeId = entity.Id;
				outputReportCollection.Add(outReport);
			}
		}

		/// <summary>
		/// A scheme without a flow uses none of its reports, so GetRunReportTemplates returns a
		/// template for every report.
		/// </summary>
		private static bool UsedInCollationFlow(OutputScheme scheme, OutputReport outputRpt)
		{
			if (scheme.CollationFlow == null)
				return false;

			return IsNodeAssociatedWithOutputReport(scheme.CollationFlow.Root, outputRpt.Id);
		}

		/// <summary>
		/// Depth-first search for a RunReportNode whose OutputReportId matches. The loop walks the
		/// node and its following siblings, and recursion handles each node's children, stopping as
		/// soon as a match is found.
		/// </summary>
		private static bool IsNodeAssociatedWithOutputReport(CollationFlowNode node, Guid outputReportId)
		{
			bool found = false;
			while (node != null)
			{
				RunReportNode runReportNode = node as RunReportNode;
				if (runReportNode != null && runReportNode.OutputReportId.Equals(outputReportId))
				{
					found = true;
					break;
				}
				if (node.CanHaveChildren)
				{
					foreach (CollationFlowNode child in node.Children)
					{
						found = IsNodeAssociatedWithOutputReport(child, outputReportId);
						if (found)
							break;
					}
				}
				if (found)
					break;
				node = node.NextSibling;
			}
			return found;
		}

		#endregion

		#region GetByName

		/// <summary>
		/// Scans the top-level scheme ids and returns the first scheme whose Name equals schemeName
		/// exactly (ordinal, case-sensitive); returns null when none matches.
		/// </summary>
		public OutputScheme GetByName(string schemeName)
		{
			foreach (Guid id in GetIdsByParent(null, Guid.Empty))
			{
				if (Get(id).Name == schemeName)
				{
					return Get(id);
				}
			}
			return null;
		}

        /// <summary>
        /// A match on the translated UiName wins over a match on the database Name, wherever it
        /// appears in the list. For example, if scheme A has Name "X" and scheme B later has UiName
        /// "X", B is returned. A Name match is kept only as a fallback, the first one found, and
        /// null or whitespace input returns null.
        /// </summary>
        public OutputScheme GetByTranslatedName(string translatedName)
        {
            if (!string.IsNullOrWhiteSpace(translatedName))
            {
                OutputScheme firstMatchedByDatabaseName = null;
                foreach (object result in this.GetAllItems())
                {
                    OutputScheme scheme = result as OutputScheme;
                    if (scheme != null)
                    {
                        if (scheme.UiName == translatedName)
                            return scheme;
                        else if (firstMatchedByDatabaseName == null && scheme.Name == translatedName)
                            firstMatchedByDatabaseName = scheme;
                    }
                }               
                return firstMatchedByDatabaseName;
                
            }

            return null;
        }
		
        #endregion

		#region GetByOutputReportId

		/// <summary>
		/// Gets the scheme that contains the output report.
		/// </summary>
		/// <param name="reportId">The id of an output report.</param>
		/// <returns>The scheme that contains the report.</returns>
		public static OutputScheme GetByOutputReportId(Guid reportId)
		{
			if (reportId != Guid.Empty)
			{
				var outReportMgr = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();

				OutputReport report = outReportMgr.Get(reportId);

				if (report != null)
				{
					foreach (OutputScheme scheme in GetSchemesUseReportDefinition(report.ReportDefinition))
					{
                        if (scheme.OutputReports.Contains(report))
						{
							return scheme;
						}
					}
				}
			}
			return null;
		}
		
        #endregion

		#region GetSchemesUseReportDefinition

		/// <summary>
		/// Scheme ids come from a custom data-layer function keyed by the definition's id; each id
		/// is then loaded through the scheme manager, so the schemes returned are the manager's
		/// loaded entities.
		/// </summary>
		public static EntityCollection<OutputScheme> GetSchemesUseReportDefinition(ReportDefinition repDef)
		{
			Guid[] schemeIds = TransactionManager.DefaultInstance.ExecuteCustomFunction(OutputSchemeBC.CustomFunction.GetSchemeIdsUseReportDefinition, typeof(OutputScheme), repDef.Id) as Guid[];
			EntityCollection<OutputScheme> schemes = new EntityCollection<OutputScheme>();
			OutputSchemeManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
			foreach (Guid id in schemeIds)
			{
				OutputScheme scheme = mgr.Get(id);
				schemes.Add(scheme);
			}
			return schemes;
		}
		
        #endregion

		#region IsSchemeNameUnique
		
        /// <summary>
        /// The custom function's result is unboxed straight to bool, so it must return a boxed
        /// bool.
        /// </summary>
        public static bool IsSchemeNameUnique(OutputScheme entity)
		{
			return (bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(OutputSchemeBC.CustomFunction.IsNameUnique, typeof(OutputScheme), entity);
		}
		#endregion

		#region Export

		/// <summary>
		/// Creates an ArchiveContext for exporting one or more OutputScheme objects.
		/// The result can be serialized to disk using ArchiveSerializer.Serialize.
		/// </summary>
		public ArchiveContext CreateExportContext(IEnumerable<OutputScheme> schemes)
		{
			// Each scheme is added to one shared context, so dependencies common to several
			// schemes are gathered into the same archive.
			ArchiveContext context = new ArchiveContext();

			foreach (OutputScheme scheme in schemes)
			{
				context.AddScheme(scheme);
			}

			return context;
		}

		/// <summary>
		/// Collects the scheme's dependencies, with user settings included, and registers shared
		/// images, report definitions, reporting settings, logical printers and logical programs in
		/// the archive under that scheme. No available-entities set is passed, so FindDependencies
		/// adds no scheme categories here.
		/// </summary>
		internal static void FindPackageDependancies(OutputScheme scheme, ArchiveContext context)
		{
			EntityAssociations outputProgramDependancies = FindDependencies(scheme, null, true);
			var sharedImages = outputProgramDependancies.RetrieveAssociationsByType(typeof(SharedImage));
			if (sharedImages != null)
			{
				foreach (SharedImage sharedImage in sharedImages)
				{
					context.AddSharedImage(scheme, sharedImage);
				}
			}
			var reports = outputProgramDependancies.RetrieveAssociationsByType(typeof(ReportDefinition));
			if (reports != null)
			{
				foreach (ReportDefinition report in reports)
				{
					context.AddReport(scheme, report);
				}
			}
			var settings = outputProgramDependancies.RetrieveAssociationsByType(typeof(ReportingSettings));
			if (settings != null)
			{
				foreach (ReportingSettings setting in settings)
				{
					context.AddReportingSettings(scheme, setting);
				}
			}
			var logicalPrinters = outputProgramDependancies.RetrieveAssociationsByType(typeof(OutputLogicalPrinter));
			if (logicalPrinters != null)
			{
				foreach (OutputLogicalPrinter logicalPrinter in logicalPrinters)
				{
					context.AddLogicalPrinter(scheme, logicalPrinter);
				}
			}
			var logicalPrograms = outputProgramDependancies.RetrieveAssociationsByType(typeof(OutputLogicalProgram));
			if (logicalPrograms != null)
			{
				foreach (OutputLogicalProgram logicalProgram in logicalPrograms)
				{
					context.AddLogicalProgram(scheme, logicalProgram);
				}
			}
		}
        #endregion
        
		#region Import

		/// <summary>
		/// Deserializes a serialized archive and returns an ArchiveContext for exporting one or more OutputScheme objects.
		/// </summary>
		public ArchiveContext ImportFromPackage(string packagePath)
		{
			// Only reads the archive; nothing is saved until ImportOutputSchemes is called with
			// the returned context.
			return ArchiveSerializer.Deserialize(packagePath);
		}

		/// <summary>
		/// Import order matters: report definitions, logical printers, programs and, if requested,
		/// categories are turned into changes before the schemes and their category links, and
		/// everything is committed in one update inside import mode. Exceptions are turned into
		/// broken rules, so callers always get a list back and no exception.
		/// </summary>
		public ICollection<BrokenRule> ImportOutputSchemes(ArchiveContext context, ImportControlOptions controlOptions)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			try
			{
				List<ChangedEntity> changes = new List<ChangedEntity>();
				changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<ReportDefinitions.ReportDefinitionManagerBC, ReportDefinition>().ImportReports(context, controlOptions));
				changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>().ImportPrinters(context.LogicalPrinters));
				changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().ImportPrograms(context.LogicalPrograms));
				if (controlOptions.RestoreCatagory)
				{
					changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().ImportCategories(context.SchemeCategories));
				}
                
                // The returned id is the category the imported schemes were linked to; it is read
                // back below only when the import can continue.
                Guid updateCategoryId = DoImportSchemes(context, controlOptions, brokenRules, changes);

				// Post process the changes.
				ImportControlOptions.PostProcessImportChanges(changes);
				// Worked out from the change list before the commit, because the caches are
				// cleared only after a successful save.
				bool changedCache = ImportControlOptions.HasParameterValueDeletionChanges(changes);

				using (SecurityContext.Instance.EnterImportMode())
                {
                    // Save the changes to the database.
				    brokenRules.AddRange(UpdateChangesInternal(changes, true));
                }

				// When the update reports rules that stop the import, the caches and the category
				// on controlOptions are left unchanged.
				if (ImportControlOptions.CanContinue(brokenRules))
				{					
					if (changedCache)
					{
						// When the parameters have changed, then the context tree becomes invalid.
						// Fix this by clearing the parameter values and context trees.
						ParameterValueManagerBC.ClearCache();
						ContextManagerBC.ClearCache();
					}
					// All good. Read updated category.
					controlOptions.OutputSchemeCatagory = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().Get(updateCategoryId);
				}

			}
			catch (ServiceException se)
			{
				brokenRules.Add(new BrokenRule(ImportControlOptions.BuildImportExceptionMessage(se)));
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				brokenRules.Add(new BrokenRule(ImportControlOptions.BuildImportExceptionMessage(ex)));
			}
			return brokenRules;
		}

		/// <summary>
		/// Adds one diff per imported scheme against the stored version, where Get returns null for
		/// a scheme that is new to the database, then links the schemes to categories and returns
		/// the id of the category used.
		/// </summary>
		private Guid DoImportSchemes(ArchiveContext context, ImportControlOptions controlOptions, List<BrokenRule> brokenRules, List<ChangedEntity> changes)
		{
			foreach (OutputScheme scheme in context.Schemes)
			{
				OutputScheme originalScheme = Get(scheme.Id);
				changes.AddRange(ManagerBCHelper.GetChanges(originalScheme, scheme, Cache));
			}

			// What scheme catagory should we add scheme to?
			if (controlOptions.RestoreCatagory
					&& context.SchemeCategories.Count > 0)
			{
				// Use the same category that we saved from.
				return ImportCategoryUpdateToOriginal(context, controlOptions, brokenRules, changes);
			}
			else
			{
				// Ass all imported schemes to defined category.
				return ImportCategoryUpdateToCurrent(context, controlOptions, brokenRules, changes);
			}
		}

		/// <summary>
		/// Requires context.SchemeCategories to be non-empty; DoImportSchemes checks this before
		/// calling. Archived categories are edited in place and then diffed against the stored
		/// ones.
		/// </summary>
		private Guid ImportCategoryUpdateToOriginal(ArchiveContext context, ImportControlOptions controlOptions, List<BrokenRule> brokenRules, List<ChangedEntity> changes)
		{
			SchemeCategory firstCagory = null;
			SchemeCategory firstOriginalCategory = null;

			// Link the schemes with the same catagories as when the export occurred.
			var catagorisedSchemes = context.SchemeCategoryRelations;
			// No scheme-to-category relations were archived, so every imported scheme goes into
			// the first archived category.
			if (catagorisedSchemes.Count == 0)
			{
				// Not categorised, use default first catagory.
				firstCagory = context.SchemeCategories.FirstOrDefault();
				// The stored copy of the category, which is null if it is new, is the original
				// side of the diff below.
				firstOriginalCategory = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().Get(firstCagory.Id);
				bool changed = false;
				foreach (OutputScheme scheme in context.Schemes)
				{
					OutputScheme originalScheme = Get(scheme.Id);
					bool categorized = false;
					foreach (SchemeCategoryRelation relation in firstCagory.SchemeCategoryRelations)
					{
						if (relation.OutputSchemeId == scheme.Id)
						{
							categorized = true;
							break;
						}
					}
					if (!categorized)
					{
						// The stored scheme is linked when it already exists in the database;
						// otherwise the imported scheme is used.
						OutputScheme usedScheme = (null == originalScheme
																			? scheme
																			: originalScheme);
						BrokenRule brokenRule = SchemeCategoryManagerBC.AddScheme(firstCagory, usedScheme);
						if (brokenRule != null)
						{
							brokenRules.Add(brokenRule);
							// The first broken rule stops adding the remaining schemes; schemes
							// added before it still count as a change and are saved.
							break;
						}
						changed = true;
					}
				}

				// Note, we continue on if the service was broken. 
				// This is to allow manual manipulation (fix). Note, Had to
				// do this manually as the category would already be read
				// from the database anyway.
				if (changed)
				{
					// Update category to include new schemes
					changes.AddRange(ManagerBCHelper.GetChanges(firstOriginalCategory, firstCagory, CacheFactory.GetCache<SchemeCategory>()));
				}
				// Returned even when no scheme needed adding, so the caller can read this category
				// back.
				return firstCagory.Id;
			}
			else
			{
				Guid firstCategoryId = Guid.Empty;
				List<Guid> addedToCategoryIds = new List<Guid>();
				foreach (OutputScheme scheme in context.Schemes)
				{
					OutputScheme originalScheme = Get(scheme.Id);
					// Each scheme is linked to every category id the archive recorded for it; the
					// category object comes from the archived categories.
					foreach (Guid categoryId in catagorisedSchemes[scheme.Id])
					{
						firstCagory = context.SchemeCategories.First(cat => cat.Id == categoryId);
						bool categorized = false;
						foreach (SchemeCategoryRelation relation in firstCagory.SchemeCategoryRelations)
						{
							if (relation.OutputSchemeId == scheme.Id)
							{
								categorized = true;
								break;
							}
						}
						if (!categorized)
						{
							OutputScheme usedScheme = (null == originalScheme
																				 ? scheme
																				 : originalScheme);
							BrokenRule brokenRule = SchemeCategoryManagerBC.AddScheme(firstCagory, usedScheme);
							if (brokenRule != null)
							{
								brokenRules.Add(brokenRule);
								// This break only leaves the category loop for the current scheme;
								// later schemes are still processed.
								break;
							}
							if (!addedToCategoryIds.Contains(categoryId))
							{
								// Mark as changed
								addedToCategoryIds.Add(categoryId);
							}
						}
						// The first category id met is returned, whether or not a scheme had to be
						// added to it.
						if (firstCategoryId == Guid.Empty)
						{
							firstCategoryId = categoryId;
						}
					}
				}
				// Diffs are built once per touched category after all additions, so a category
				// that gained several schemes yields a single change set.
				if (addedToCategoryIds.Count > 0)
				{
					var catCache = CacheFactory.GetCache<SchemeCategory>();
					var catMgr = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
					foreach (Guid categoryId in addedToCategoryIds)
					{
						firstCagory = context.SchemeCategories.First(cat => cat.Id == categoryId);
						firstOriginalCategory = catMgr.Get(categoryId);
						changes.AddRange(ManagerBCHelper.GetChanges(firstOriginalCategory, firstCagory, catCache));
					}
				}
				return firstCategoryId;
			}
		}

		/// <summary>
		/// Puts all imported schemes into one category: the one on controlOptions, otherwise the
		/// stored category with this fixed id, otherwise a new category with that id and localized
		/// name and description. An existing category is cloned so the untouched original can be
		/// used as the original side of the diff.
		/// </summary>
		private Guid ImportCategoryUpdateToCurrent(ArchiveContext context, ImportControlOptions controlOptions, List<BrokenRule> brokenRules, List<ChangedEntity> changes)
		{
			Guid categoryId = new Guid("DCB3D67A-7BC1-4f51-94EB-27C67B4FCEDD");
			SchemeCategory originalLastCategory = controlOptions.OutputSchemeCatagory;
			if (originalLastCategory == null)
			{
				originalLastCategory = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>().Get(categoryId);
			}

			SchemeCategory lastCategory = null;
			if (originalLastCategory == null)
			{
				// Create new one for import
				lastCategory = new SchemeCategory(categoryId, ReportingResourceHelper.GetResourceString("ImportedSchemeCategory_Name"), ReportingResourceHelper.GetResourceString("ImportedSchemeCategory_Description"), null, 0, Guid.Empty, default(SqlBinary), true, true);
			}
			else
			{
				// The clone is edited, so the category object on controlOptions or in the cache is
				// not changed until the save.
				lastCategory = originalLastCategory.Clone() as SchemeCategory;
			}

			bool changed = false;

			foreach (OutputScheme scheme in context.Schemes)
			{
				bool categorized = false;
				foreach (SchemeCategoryRelation relation in lastCategory.SchemeCategoryRelations)
				{
					if (relation.OutputSchemeId == scheme.Id)
					{
						categorized = true;
						break;
					}
				}
				if (!categorized)
				{
					OutputScheme originalScheme = Get(scheme.Id);
					OutputScheme usedScheme = (null == originalScheme
																		 ? scheme
																		 : originalScheme);
					// Adding to an already-present scheme is skipped by the check above, so
					// re-importing the same schemes adds no duplicate relations.
					BrokenRule brokenRule = SchemeCategoryManagerBC.AddScheme(lastCategory, usedScheme);
					if (brokenRule != null)
					{
						brokenRules.Add(brokenRule);
						break;
					}
					changed = true;
				}
			}

			if (changed)
			{
				// Update category to include new schemes
				changes.AddRange(ManagerBCHelper.GetChanges(originalLastCategory, lastCategory, CacheFactory.GetCache<SchemeCategory>()));
			}
			// The id is the fixed one unless the options supplied a different category.
			return lastCategory.Id;
		}


		private void RealizeImportedDeliveryDefinition(DeliveryDefinition deliveryDef)
		{
			if (deliveryDef.OutputLogicalPrinterId != null)
			{
				OutputLogicalPrinter lp = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>().Get((Guid)deliveryDef.OutputLogicalPrinterId);
				if (lp != null)
				{
					deliveryDef.OutputLogicalPrinter = lp;
				}
			}
			if (deliveryDef.OutputLogicalProgramId != null)
			{
				OutputLogicalProgram lp = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().Get((Guid)deliveryDef.OutputLogicalProgramId);
				if (lp != null)
				{
					deliveryDef.OutputLogicalProgram = lp;
				}
			}
			if (deliveryDef.LanguageId != null)
			{
				ReportingLanguage lp = ManagerBCMapper.Instance.GetManagerBC<ReportingLanguageManagerBC, ReportingLanguage>().Get((Guid)deliveryDef.LanguageId);
				if (lp != null)
				{
					deliveryDef.Language = lp;
				}
			}
			if (deliveryDef.UnitId != null)
			{
				ReportingUnitSet lp = ManagerBCMapper.Instance.GetManagerBC<ReportingUnitSetManagerBC, ReportingUnitSet>().Get((Guid)deliveryDef.UnitId);
				if (lp != null)
				{
					deliveryDef.Unit = lp;
				}
			}
			if (deliveryDef.PrinterRequirePageSizeId != null)
			{
				ReportingRequiredPageSize lp = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().Get((Guid)deliveryDef.PrinterRequirePageSizeId);
				if (lp != null)
				{
					deliveryDef.PrinterRequirePageSize = lp;
				}
			}
		}


		#endregion

		#region Save scheme as

		/// <summary>
		/// Copies a scheme under a new name with new ids for the scheme, its output reports and
		/// their delivery definitions, re-targets the given settings to the copies, adds the copy
		/// to the chosen categories and saves it all in one update. An empty name does nothing and
		/// returns an empty list with outputScheme null; outputScheme is set only when no rules are
		/// broken.
		/// </summary>
		public List<BrokenRule> SaveAsScheme(string newSchemeName, OutputScheme originalScheme, out OutputScheme outputScheme, HashSet<Guid> schemeCategoryIds, IDictionary<Guid, ReportingSettings[]> reportSettings, IDictionary<ReportingSettingsOwnerType, ReportingSettings> processingCommandSettings)
		{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			outputScheme = null;

			if (!string.IsNullOrEmpty(newSchemeName))
			{
				List<ChangedEntity> changes = new List<ChangedEntity>();
				// Clone the original scheme, but change the guid and name. Also, mark scheme as new.
				OutputScheme schemeToCopy = new OutputScheme(Guid.NewGuid(), newSchemeName, originalScheme.Description, originalScheme.SharedImageId, originalScheme.SuppressSecondaryContext,
				                                             string.Empty, originalScheme.Watermarked, originalScheme.DefaultWatermark, originalScheme.PromptFirstPageNumber, originalScheme.BlockId, new SqlBinary(new byte[8]), true, true, originalScheme.MergePrinterSettings);
				// update linterals
				schemeToCopy.SharedImage = originalScheme.SharedImage;

				// The copy gets a new flow object with the original's DefaultFlow flag; its root
				// is replaced below by a copy of the original tree.
				schemeToCopy.CollationFlow = new CollationFlow();
				schemeToCopy.CollationFlow.DefaultFlow = originalScheme.CollationFlow.DefaultFlow;

				// Copy delivary definition
				schemeToCopy.DeliveryDefinition = DeliveryDefinitionManagerBC.CopyDeliveryDefinition(originalScheme.DeliveryDefinition);

				List<OutputReport> outputReposts = new List<OutputReport>();
				List<ReportingSettings> allSettings = new List<ReportingSettings>();
				// Maps each original report id to its copy's id and delivery definition, so the
				// copied flow nodes can point at the new reports.
				Dictionary<Guid, Tuple<Guid, DeliveryDefinition>> oldToNewReportMap = new Dictionary<Guid, Tuple<Guid, DeliveryDefinition>>();
				foreach (OutputReport originalOutputReport in originalScheme.OutputReports)
				{
					// The original Sequence is kept, so the copied reports sort in the same order
					// as the originals.
					OutputReport outputRp = new OutputReport(Guid.NewGuid(), originalOutputReport.OutputSchemeId, originalOutputReport.ReportDefinitionId, originalOutputReport.Sequence, originalOutputReport.BlockId, new SqlBinary(new byte[8]), null, null);
					outputRp.OutputSchemeId = schemeToCopy.Id;
					outputRp.ReportDefinition = originalOutputReport.ReportDefinition;
					// Copy deliver setting too.
					outputRp.DeliveryDefinition = DeliveryDefinitionManagerBC.CopyDeliveryDefinition(originalOutputReport.DeliveryDefinition);
					oldToNewReportMap.Add(originalOutputReport.Id, new Tuple<Guid, DeliveryDefinition>(outputRp.Id, outputRp.DeliveryDefinition));
					outputReposts.Add(outputRp);
					ReportingSettings[] settings;
					// The settings objects passed in are changed in place: their TargetId becomes
					// the new report's id.
					if (reportSettings.TryGetValue(originalOutputReport.Id, out settings))
					{
						foreach (ReportingSettings setting in settings)
						{
							setting.TargetId = outputRp.Id;
							allSettings.Add(setting);
						}
					}
				}

				ReplaceOutputReports(schemeToCopy, outputReposts.ToArray());

				// Uses the id map to build a copy of the original tree whose nodes refer to the
				// copied reports.
				CollationFlowNode newRootCollationNode = CollationFlowHelper.CopyCollationFlowNode(originalScheme.CollationFlow.Root, oldToNewReportMap);
				schemeToCopy.CollationFlow.Root = newRootCollationNode;
				// Runs after the root is replaced, so the stored XML describes the copied tree and
				// not the empty flow created above.
				schemeToCopy.UpdateCollationFlowXml();

				if (processingCommandSettings != null)
				{
					foreach (ReportingSettings setting in processingCommandSettings.Values)
					{
						// Processing-command settings are attached to the new scheme itself rather
						// than to one of its reports.
						setting.TargetId = schemeToCopy.Id;
						allSettings.Add(setting);
					}
				}

				// A null original makes the helper record the whole scheme as new.
				changes.AddRange(ManagerBCHelper.GetChanges(null, schemeToCopy, Cache));

				// Make sure the changes are saved - Stop the report seeing the scheme as 'Deleted'.
				schemeToCopy.HasChildChanged = true;

				// update category
				EntityCache<SchemeCategory> schemeCatCache = CacheFactory.GetCache<SchemeCategory>();
				SchemeCategoryManagerBC schemeCatMgr = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
				foreach (SchemeCategory originalCategory in schemeCatMgr.GetAllItems())
				{
					// Only categories named in schemeCategoryIds get the copy; each is cloned,
					// changed and diffed against its cached original.
					if (schemeCategoryIds.Contains(originalCategory.Id))
					{
						SchemeCategory category = originalCategory.Clone() as SchemeCategory;

						SchemeCategoryManagerBC.AddScheme(category, schemeToCopy);

						changes.AddRange(ManagerBCHelper.GetChanges(originalCategory, category, schemeCatCache));
					}
				}

				EntityCache<ReportingSettings> reportingSettingsCatCache = CacheFactory.GetCache<ReportingSettings>();
				foreach (ReportingSettings setting in allSettings)
				{
					changes.AddRange(ManagerBCHelper.GetChanges(null, setting, reportingSettingsCatCache));
				}

				// Duplicates are removed before the single update, since the scheme, categories
				// and settings may produce overlapping changes.
				ImportControlOptions.RemoveDuplicateChanges(changes);

				brokenRules.AddRange(UpdateChangesInternal(changes, true));

				// Load resulting scheme if everything is good.
				if (brokenRules.Count < 1)
				{
					// Reading the copy back through Get returns the fully loaded scheme, which is
					// then linked to the stored categories as they are after the save.
					outputScheme = Get(schemeToCopy.Id);
					// Futher, re-link to categories so that some BC can reference the BC and not parents (IndexedScheme)
					List<SchemeCategory> readCategories = new List<SchemeCategory>();
					foreach (Guid schemeCategoryId in schemeCategoryIds)
					{
						SchemeCategory readCategory = schemeCatMgr.Get(schemeCategoryId);
						if (readCategory != null)
						{
							readCategories.Add(readCategory);
						}
					}
					schemeCatMgr.UpdateSchemeInCategories(outputScheme, readCategories);
				}
			}
			return brokenRules;
		}

		/// <summary>
		/// Reads a scheme through the given transaction manager instead of this manager's cache,
		/// then works on a clone, whose reports are rebuilt from the transaction's child ids and
		/// whose first delivery definition is filled in. Report ids that cannot be read are
		/// skipped, and null is returned when the scheme is not found.
		/// </summary>
		public static OutputScheme FindEntity(TransactionManager transactionManager, Guid entityId)
		{
			var output = transactionManager.Get(typeof(OutputScheme), entityId) as OutputScheme;
			if (output != null)
			{
				OutputScheme outputScheme = output.Clone() as OutputScheme;

				EntityCollection<OutputReport> newOutputRpts = outputScheme.GetEditableOutputReports();
				newOutputRpts.Clear();

				foreach (Guid id in transactionManager.GetIdsByParent(typeof(OutputReport), typeof(OutputScheme), outputScheme.Id))
				{
					OutputReport newOutputRpt = OutputReportManagerBC.FindEntity(transactionManager, id);
					if (newOutputRpt != null)
					{
						newOutputRpts.Add(newOutputRpt);
					}
				}

				var items = transactionManager.GetByParent(typeof(DeliveryDefinition), typeof(OutputScheme), outputScheme.Id);
				if (items != null && items.Length > 0)
				{
					var deliveryDefinition = items[0] as DeliveryDefinition;
					DeliveryDefinitionManagerBC.PopulateDeliveryDefinition(transactionManager, deliveryDefinition, null);

					outputScheme.DeliveryDefinition = deliveryDefinition;
				}
				return outputScheme;
			}
			return null;
		}

		/// <summary>
		/// Pairs reports by position in sorted order, and only when both schemes have the same
		/// number of reports. For example, original [A, B] and transfer [X, Y] give A→X and B→Y,
		/// while two reports against three give an empty map, as does a null scheme.
		/// </summary>
		internal static IDictionary<Guid, OutputReport> DeriveOutputReportMapping(OutputScheme originalScheme, OutputScheme transferScheme)
		{
			Dictionary<Guid, OutputReport> outputReportMap = new Dictionary<Guid, OutputReport>();
			if (originalScheme != null && transferScheme != null)
			{
				IReadOnlyList<OutputReport> transferReports = transferScheme.SortedOutputReports;
				IReadOnlyList<OutputReport> originalReports = originalScheme.SortedOutputReports;
				if (transferReports.Count == originalReports.Count)
				{
					for (int i = 0; i < originalReports.Count; i++)
					{
						outputReportMap.Add(originalReports[i].Id, transferReports[i]);
					}
				}
			}
			return outputReportMap;
		}
		#endregion

		#region Setting Values

		/// <summary>
		/// A scheme that wraps a single report resolves settings against the first report's
		/// definition id; any other scheme resolves them against its own id. reportSettings is only
		/// there to fill the call's ref parameter and is discarded.
		/// </summary>
		public void GetBestSchemeSettingValues(OutputScheme scheme, Guid userId, out CriSettings commandSettings)
		{
			ReportSettings reportSettings = null; // Just for call below.
			commandSettings = null;
			CriSettings jobSettings = null;
			ReportingSettingsManagerBC reportSettingsMgr = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>();
			if (OutputSchemeBC.IsReportWrapper(scheme))
				reportSettingsMgr.ResolveSettingValues(scheme.OutputReports[0].ReportDefinitionId, userId, null, null, ref reportSettings, ref jobSettings, ref commandSettings);
			else
				reportSettingsMgr.ResolveSettingValues(scheme.Id, userId, null, null, ref reportSettings, ref commandSettings, ref jobSettings);
		}
		#endregion

		#region Security

		/// <summary>
		/// Recomputes IsAllowed on each top-level scheme returned by Get with the same rule as
		/// Realize: one report whose definition is not allowed makes the whole scheme disallowed.
		/// </summary>
		public void RefreshSecurity()
		{
			foreach (Guid id in GetIdsByParent(null, Guid.Empty))
			{
				OutputScheme scheme = Get(id);
				bool isAllowed = true;
				foreach (OutputReport report in scheme.OutputReports)
				{
					if (!report.ReportDefinition.IsAllowed)
					{
						isAllowed = false;
						break;
					}
				}
				scheme.IsAllowed = isAllowed;
			}
		}

		#endregion

		#region Mover utilities - Display names, find deps, removal, and copy.

		/// <summary>
		/// Gives each output report's settings a display name from its report definition, numbering
		/// repeats within a scheme. For example, a scheme that runs definition "Invoice" twice
		/// gives "Invoice" to the first report's settings and "Invoice (2)" to the second. Nothing
		/// happens unless there are transfer schemes and at least one matching setting.
		/// </summary>
		public static void FixupOutputReportSettingsDisplayNames(DataTransferEntities availableEntities)
		{	// User output settings
			// Output Scheme settings
			List<OutputScheme> schemes;
			MultiMap<Guid, ReportingSettings> settingsByTarget;
			if (availableEntities.TryFindTransferEntities(out schemes) && TryGetSettingsByTargetId(schemes, availableEntities, out settingsByTarget))
			{
				Dictionary<Guid, int> reportDefinitionIdCounts = new Dictionary<Guid, int>();
				foreach (OutputScheme scheme in schemes)
				{
					foreach (OutputReport outputReport in scheme.OutputReports)
					{
						int count;
						if (!reportDefinitionIdCounts.TryGetValue(outputReport.ReportDefinitionId, out count))
							count = 0;
						count++;
						// Indexing the multimap by a report id with no settings is expected to
						// yield an empty sequence, as ContainedEntities also relies on.
						foreach (ReportingSettings setting in settingsByTarget[outputReport.Id])
						{
							ReportDefinition reportDefinition;
							if (availableEntities.TryFindTransferEntity(outputReport.ReportDefinitionId, out reportDefinition))
								setting.UniqueTargetName = (count > 1 ? reportDefinition.EntityDisplayName + " (" + count + ")" : reportDefinition.EntityDisplayName);
						}
						reportDefinitionIdCounts[outputReport.ReportDefinitionId] = count;
					}
					// Counts start again for each scheme, so numbering never continues across
					// schemes.
					reportDefinitionIdCounts.Clear();
				}
			}
		}

		/// <summary>
		/// Gathers everything a scheme depends on: the dependencies of each output report, of its
		/// delivery definition, its shared image, dependent reporting settings and, when a transfer
		/// set is given, each scheme category that relates to it. Returns null for a null scheme.
		/// </summary>
		private static EntityAssociations FindDependencies(OutputScheme scheme, DataTransferEntities availableEntities, bool includeUserSettings)
		{
			if (scheme != null)
			{
				EntityAssociations schemeDependencies = new EntityAssociations(scheme);

				// output reports
				foreach (OutputReport outputReport in scheme.OutputReports)
				{
					EntityAssociations outputReportDependencies = OutputReportManagerBC.FindDependencies(outputReport, availableEntities, includeUserSettings);
					if (outputReportDependencies != null)
						schemeDependencies.AddAssociationRange(outputReportDependencies.AssociatedEntities);
				}

				// Delivery definition
				EntityAssociations deliveryDefinitionDependencies = DeliveryDefinitionManagerBC.FindDependencies(scheme.DeliveryDefinition, availableEntities);
				if (deliveryDefinitionDependencies != null)
					schemeDependencies.AddAssociationRange(deliveryDefinitionDependencies.AssociatedEntities);

				// Scheme sharedImage
				if (scheme.SharedImageId != null)
				{
					// The image is looked up among the available entities, falling back to the
					// scheme's loaded SharedImage; it is added only if found.
					var image = ReportingEntityHelper.FindAvailableEntity((Guid)scheme.SharedImageId, typeof(SharedImage), availableEntities, scheme.SharedImage);
					if (image != null)
						schemeDependencies.AddAssociation(image);
				}

				// Settings - output scheme, output report etc.
				schemeDependencies.AddAssociationRange(ReportingSettingsManagerBC.FindReportDependantReportingSettings(scheme, availableEntities, includeUserSettings));

				// Output categories
				List<IDataMoverIntegration> availableCategories;
				if (availableEntities != null && availableEntities.TryFindTransferEntities(
				                                 typeof(SchemeCategory), out availableCategories))
				{
					foreach (IDataMoverIntegration availableCategory in availableCategories)
					{
						SchemeCategory category = availableCategory as SchemeCategory;
						if (category != null)
						{
							foreach (SchemeCategoryRelation relation in category.SchemeCategoryRelations)
							{
								if (relation.OutputSchemeId == scheme.Id)
								{
									schemeDependencies.AddAssociation(category);
									// Only add the relation to the scheme once for each scheme category.
									break;
								}
							}
						}
					}
				}

				return schemeDependencies;
			}
			return null;
		}

		/// <summary>
		/// Groups the available settings by TargetId, keeping only those aimed at one of the
		/// schemes or their output reports. Returns true only when at least one target has
		/// settings; with no settings in the transfer set, settingsByTarget is null and the result
		/// is false.
		/// </summary>
		private static bool TryGetSettingsByTargetId(IEnumerable<OutputScheme> schemes, DataTransferEntities availableEntities, out MultiMap<Guid, ReportingSettings> settingsByTarget)
		{
			List<ReportingSettings> availableSettings;
			if (availableEntities.TryFindTransferEntities(out availableSettings))
			{
				HashSet<Guid> allowedTargetIds = new HashSet<Guid>();
				foreach (OutputScheme scheme in schemes)
				{
					allowedTargetIds.Add(scheme.Id);
					foreach (OutputReport outputReport in scheme.OutputReports)
					{
						allowedTargetIds.Add(outputReport.Id);
					}
				}
				// The delegate returns the key through targetId and whether to keep the setting.
				settingsByTarget = CollectionHelper.MapBy(availableSettings, delegate(ReportingSettings settings, out Guid targetId)
				                                                             {
				                                                             	targetId = settings.TargetId;
				                                                             	return allowedTargetIds.Contains(targetId);
				                                                             });

				return settingsByTarget.KeyCount > 0;
			}
			else
			{
				settingsByTarget = null;
				return false;
			}
		}

		/// <summary>
		/// Removes the scheme from every task gallery that lists it and from every category
		/// relation, deletes the scheme, and commits these changes in one update. The
		/// parameter-value and context caches are cleared only when the update succeeds.
		/// </summary>
		public override List<BrokenRule> Delete(OutputScheme schemeToDelete)
		{
			List<ChangedEntity> changes = new List<ChangedEntity>();
			// remove scheme from task gallery
			var galleryMgr = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
			var galleryCache = CacheFactory.GetCache<ReportingOutputTaskGallery>();
			foreach (ReportingOutputTaskGallery originalGallery in galleryMgr.GetGalleriesByScheme(schemeToDelete))
			{
				ReportingOutputTaskGallery gallery = originalGallery.Clone() as ReportingOutputTaskGallery;

				// Only galleries that really changed contribute a diff.
				if (ReportingOutputTaskGalleryManagerBC.RemoveScheme(gallery, schemeToDelete))
				{
					changes.AddRange(ManagerBCHelper.GetChanges(originalGallery, gallery, galleryCache));
				}
			}
			// update 
			var schemeCategoryMgr = ManagerBCMapper.Instance.GetManagerBC<SchemeCategoryManagerBC, SchemeCategory>();
			changes.AddRange(schemeCategoryMgr.GetChangesToRemoveAllRelationFromCategoryContainScheme(schemeToDelete));

			// Need remove IndexedScheme from cache and delete scheme in database
			changes.AddRange(ManagerBCHelper.GetChanges(schemeToDelete, null, Cache));

			List<BrokenRule> brokenRules = UpdateChangesInternal(changes, true);
			// A null list or an empty one both count as success here.
			if (brokenRules == null || brokenRules.Count < 1)
			{
				// Need to see if needed to clear translation cache of ParameterValue and Contexts because refer to deleted scheme.
				// Because there is no warning even if scheme still reference by delivery definition, so all currently translated ParameterValue and Context will be cached. 
				// Need to clear currently cache to refresh so that future query result in refresh.
				// But if user use scheme name or category which can cause a re-translation of parameter value and context, it won't clear cache in the first place.
				ParameterValueManagerBC.ClearCache();
				ContextManagerBC.ClearCache();
			}

			return brokenRules;
		}

		public override HashSet<string> ComparisonFieldsToIgnore
		{
			// A new set is built on each read, so callers cannot change the manager's list through
			// it.
			get { return new HashSet<string>(new[] { "_isActive" }); }
		}

		/// <summary>
		/// False when there is no transaction manager or the entity is not a scheme; otherwise the
		/// custom function decides, and its result is unboxed to bool.
		/// </summary>
		public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
		{
			var scheme = entity as OutputScheme;
			return (transactionManager != null
				&& scheme != null
				&& (bool)transactionManager.ExecuteCustomFunction(OutputSchemeBC.CustomFunction.IsNameUnique, typeof(OutputScheme), scheme));
		}

		/// <summary>
		/// Returns the transfer settings aimed at the scheme and at each of its output reports; the
		/// list is empty when there are none or the entity is not a scheme.
		/// </summary>
		public override IList<IDataMoverIntegration> ContainedEntities(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			var containedEntities = new List<IDataMoverIntegration>();
			var scheme = entity as OutputScheme;
			MultiMap<Guid, ReportingSettings> settingsByTarget;
			if (scheme != null && availableEntities != null && TryGetSettingsByTargetId(new [] { scheme }, availableEntities, out settingsByTarget))
			{	// Contained settings on the scheme
				containedEntities.AddRange(settingsByTarget[scheme.Id]);
				// Also contained settings on the output reports
				foreach (OutputReport report in scheme.OutputReports)
				{
					containedEntities.AddRange(settingsByTarget[report.Id]);
				}
			}
			return containedEntities;
		}

		/// <summary>
		/// For each output report, deletes the settings stored in the target that have no entry
		/// with the same TargetId and OwnerId among the settings in entitiesToIgnore. Scheme-level
		/// settings are not considered here. Returns null when the entity is not a scheme.
		/// </summary>
		public override IList<ChangedEntity> RemoveContent(TransactionManager transactionManager, IDataMoverIntegration entity, DataTransferEntities entitiesToIgnore, out IDataMoverIntegration updatedEntity)
		{
			var updatedChanges = new List<ChangedEntity>();

			// Doesn't matter, entity is removed
			updatedEntity = entity;

			var scheme = entity as OutputScheme;
			if (scheme != null)
			{
				List<IDataMoverIntegration> remainingEntities;
				// With no settings to keep, every stored output-report setting is deleted.
				if (!entitiesToIgnore.TryFindTransferEntities(typeof(ReportingSettings), out remainingEntities))
					remainingEntities = new List<IDataMoverIntegration>(0);
				EntityCache<ReportingSettings> settingsCache = CacheFactory.GetCache<ReportingSettings>();
				foreach (OutputReport outputReport in scheme.SortedOutputReports)
				{
					EntityCollection<ReportingSettings> settings = ReportingSettingsManagerBC.GetByTarget(outputReport.Id, transactionManager);
					if (settings != null)
					{
						foreach (ReportingSettings setting in settings)
						{
							bool isRemaining = false;
							foreach (ReportingSettings remainingSettings in remainingEntities)
							{
								if (setting.TargetId == remainingSettings.TargetId
									&& setting.OwnerId == remainingSettings.OwnerId)
								{
									isRemaining = true;
									break;
								}
							}
							if (!isRemaining)
							{
								updatedChanges.AddRange(ManagerBCHelper.GetChanges(setting, null, settingsCache));
							}
						}
					}
				}
				return updatedChanges;
			}
			return null;
		}

		/// <summary>
		/// Loads all schemes through the transaction manager and, where the transfer set holds
		/// children for a scheme, replaces its output reports and delivery definition with those
		/// children. availableEntities must be non-null whenever there are schemes to process.
		/// </summary>
		public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
		{
			List<IDataMoverIntegration> allItems = new List<IDataMoverIntegration>();
			if (transactionManager != null)
			{
				IList outputSchemes = transactionManager.GetAllItems(typeof(OutputScheme));
				if (outputSchemes != null)
				{
					foreach (var item in outputSchemes)
					{
						var outputScheme = item as OutputScheme;
						if (outputScheme != null)
						{
							List<OutputReport> outputReports;
							if (availableEntities.TryGetChildren(outputScheme.Id, out outputReports))
							{
								EntityCollection<OutputReport> newOutputTaskList = outputScheme.GetEditableOutputReports();
								newOutputTaskList.Clear();
								newOutputTaskList.AddRange(outputReports);
							}
							List<DeliveryDefinition> deliveryDefinitions;
							if (availableEntities.TryGetChildren(outputScheme.Id, out deliveryDefinitions))
							{
								// Only the first delivery definition child is used.
								outputScheme.DeliveryDefinition = deliveryDefinitions[0];
							}
							allItems.Add(outputScheme);
						}
					}
				}
			}
			return allItems;
		}

		/// <summary>
		/// Builds the scheme to save for a transfer. When the target id equals the source id (same
		/// database), report and delivery definition ids are kept. Otherwise each gets a new id,
		/// and the collation flow nodes are remapped to the new reports.
		/// </summary>
		public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
		{
			var copyScheme = copyEntity as OutputScheme;
			if (copyScheme != null)
			{
				var newScheme = new OutputScheme(id, copyScheme.Name, copyScheme.Description, copyScheme.SharedImageId, copyScheme.SuppressSecondaryContext,
				                                 copyScheme.CollationFlowXml, copyScheme.Watermarked, copyScheme.DefaultWatermark, copyScheme.PromptFirstPageNumber,
				                                 copyScheme.BlockId, default(SqlBinary), copyScheme.IsUserDefined, copyScheme.IsActive, copyScheme.MergePrinterSettings);
				// The flow is built from the copied XML, so until it is remapped below its
				// run-report nodes still hold the source report ids.
				newScheme.TryInitialiseCollationFlow();

				bool saveToSameDatabase = copyScheme.Id == id;
				EntityCollection<OutputReport> outputReports = newScheme.GetEditableOutputReports();

				Dictionary<Guid, OutputReport> outputReportMap = new Dictionary<Guid, OutputReport>();
				foreach (OutputReport copyOutReport in copyScheme.SortedOutputReports)
				{
					Guid reportId = saveToSameDatabase ? copyOutReport.Id : Guid.NewGuid();
					OutputReport newOutReport = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>().CreateEntityToSave(reportId, copyOutReport, transactionManager, transferTarget) as OutputReport;
					if (newOutReport != null)
					{
						newOutReport.OutputSchemeId = id;
						outputReports.Add(newOutReport);
					}
					// The map is keyed by source report id, which is what the copied flow nodes
					// still hold.
					outputReportMap.Add(copyOutReport.Id, newOutReport);
				}

				if (copyScheme.DeliveryDefinitionId != null)
				{
					Guid id_ddf = (saveToSameDatabase ? (Guid)copyScheme.DeliveryDefinitionId : Guid.NewGuid());
					DeliveryDefinition newddf = (DeliveryDefinition)ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().CreateEntityToSave(id_ddf, copyScheme.DeliveryDefinition, transactionManager, transferTarget);
					newScheme.DeliveryDefinition = newddf;
				}

				// Link output reports to collation flow
				if (!saveToSameDatabase && newScheme.CollationFlow != null && newScheme.CollationFlow.Root != null)
				{
					foreach (CollationFlowNode child in newScheme.CollationFlow.Root.GetEditableChildren())
					{
						UpdateCollationFlow(child, outputReportMap);
					}
				}
				return newScheme;
			}
			return null;
		}

		/// <summary>
		/// Recursively rewrites each run-report node found in the map with the new report's name,
		/// id and delivery definition; nodes whose report id is not in the map keep their values.
		/// </summary>
		private void UpdateCollationFlow(CollationFlowNode node, Dictionary<Guid, OutputReport> map)
		{
			RunReportNode runreportNode = (node as RunReportNode);
			if (runreportNode != null)
			{
				OutputReport outputReport;
				if (map.TryGetValue(runreportNode.OutputReportId, out outputReport))
				{
					runreportNode.Name = outputReport.ReportDefinition.Name;
					runreportNode.OutputReportId = outputReport.Id;
					runreportNode.DeliveryTarget = outputReport.DeliveryDefinition;
				}
			}
			foreach (CollationFlowNode child in node.Children)
			{
				UpdateCollationFlow(child, map);
			}
		}

		/// <summary>
		/// Visits the given node and all of its descendants through Children, refreshing every
		/// RunReportNode on the way.
		/// </summary>
		private static void UpdateRunReportNodes(OutputScheme scheme, CollationFlowNode node)
		{
			RunReportNode runReportNode = (node as RunReportNode);
			if (runReportNode != null)
			{
				UpdateRunReportNode(scheme, runReportNode);
			}
			foreach (CollationFlowNode child in node.Children)
			{
				UpdateRunReportNodes(scheme, child);
			}
		}

		/// <summary>
		/// Refreshes a node from the output report with its id. A node whose report is no longer in
		/// the scheme, or has no definition, is left as it was. The node's required context type is
		/// kept while the definition still allows it: if it required Asset and the new allowed list
		/// lacks Asset, it falls back to the definition's primary type, or None.
		/// </summary>
		private static void UpdateRunReportNode(OutputScheme scheme, RunReportNode runReportNode)
		{
			OutputReport outputReport = scheme.SortedOutputReports.FirstOrDefault(report => report.Id == runReportNode.OutputReportId);
			if (outputReport != null && outputReport.ReportDefinition != null)
			{
				ReportDefinition newReportDef = outputReport.ReportDefinition;
				runReportNode.Name = newReportDef.Name;
				runReportNode.UiName = newReportDef.UiName;
				runReportNode.Image = newReportDef.SharedImage;
				runReportNode.AllowedContextTypes = ReportDefinitionBC.DefineAllowedContextTypes(newReportDef) as List<DataContextType>;
				if (!runReportNode.AllowedContextTypes.Contains(runReportNode.RequiredContextType))
				{
					runReportNode.RequiredContextType = newReportDef.PrimaryRequiredDataContextType ?? DataContextType.None;
				}
				runReportNode.MakeRequiredContextTypeFirstInList(); // i.e. Order the allowed types for this node.
				runReportNode.RequiredSecondaryContextType = newReportDef.SecondaryRequiredDataContextType ?? DataContextType.None;
				runReportNode.DeliveryTarget = outputReport.DeliveryDefinition;
			}
		}

		/// <summary>
		/// Rewrites the shared image id to the mapped entity's id when the mapping knows it, then
		/// passes the same mapping to each output report and to the delivery definition. Nothing
		/// happens without both a scheme and a mapping.
		/// </summary>
		public override void UpdateReferences(IDataMoverIntegration entity, ICollection<Guid> availableEntityIds, DataTransferEntityMapping entityMapping, TransferTargetInfo transferTarget)
		{
			var scheme = entity as OutputScheme;
			if (scheme != null && entityMapping != null)
			{
				if (scheme.SharedImageId != null)
				{
					IDataMoverIntegration transferEntity;
					if (entityMapping.TryFindAssociatedEntity((Guid)scheme.SharedImageId, out transferEntity))
						scheme.SharedImageId = transferEntity.EntityId;
				}

				EntityCollection<OutputReport> outputReports = scheme.GetEditableOutputReports();
				OutputReportManagerBC outputReportMgr = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
				foreach (OutputReport outputReport in outputReports)
				{
					outputReportMgr.UpdateReferences(outputReport, availableEntityIds, entityMapping, transferTarget);
				}
				if (scheme.DeliveryDefinitionId != null)
				{
					ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().UpdateReferences(scheme.DeliveryDefinition, availableEntityIds, entityMapping, transferTarget);
				}
			}
		}

		public override EntityAssociations RetrieveDependencies(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			var scheme = entity as OutputScheme;
			if (scheme != null && availableEntities != null)
			{
				// User settings are left out here, unlike the package export, which includes them.
				return FindDependencies(scheme, availableEntities, false);
			}
			return null;
		}

		/// <summary>
		/// The data-mover entry point always builds new report objects instead of starting from
		/// stored ones.
		/// </summary>
		public override bool PopulateEntity(XmlNode node, IDataMoverIntegration transferEntity)
		{
			return PopulateEntity(node, transferEntity, false);
		}

		/// <summary>
		/// Reads the layout written by SaveReportingEntityToXml. It returns false unless the node
		/// is an "Entity" element whose first OutputScheme descendant loads; the delivery
		/// definition and output reports are optional. With loadFromDatabase, existing reports are
		/// cloned and updated from the XML and the delivery definition is loaded through its
		/// manager; otherwise fresh objects are filled.
		/// </summary>
		public bool PopulateEntity(XmlNode node, IDataMoverIntegration transferEntity, bool loadFromDatabase)
		{
			var scheme = transferEntity as OutputScheme;
			if (scheme != null)
			{
				var element = node as XmlElement;
				if (element != null && element.LocalName == "Entity")
				{
					XmlNodeList schemeNodes = element.GetElementsByTagName("OutputScheme");
					if (schemeNodes != null && schemeNodes.Count > 0 && scheme.LoadXml(schemeNodes.Item(0)))
					{
						XmlNodeList deliveryNodes = element.GetElementsByTagName("DeliveryDefinition");
						if (deliveryNodes != null && deliveryNodes.Count > 0)
						{
							if (loadFromDatabase)
							{
								scheme.DeliveryDefinition = ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().LoadDeliveryDefinition(deliveryNodes.Item(0), scheme);
							}
							else
							{
								var deliveryDefinition = new DeliveryDefinition();
								// The scheme's delivery definition is replaced only if the XML
								// loads into the new object.
								if (deliveryDefinition.LoadXml(deliveryNodes.Item(0)))
								{
									scheme.DeliveryDefinition = deliveryDefinition;
								}
							}
						}
						XmlNodeList reportListNodes = element.GetElementsByTagName("OutputReports");
						if (reportListNodes != null && reportListNodes.Count > 0)
						{
							EntityCollection<OutputReport> outputReports = scheme.GetEditableOutputReports();
							// The existing reports are cleared before reading, so the scheme ends
							// up with only the reports that populate from this XML.
							outputReports.Clear();
							XmlNode reportsNode = reportListNodes.Item(0);
							OutputReportManagerBC outputReportMgr = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
							Guid reportId = Guid.Empty;
							foreach (XmlNode reportNode in reportsNode.ChildNodes)
							{
								OutputReport existingReport = null;
								if (loadFromDatabase && XmlDomHelper.GetElementId(reportNode as XmlElement, out reportId))
								{
									existingReport = outputReportMgr.Get(reportId);
								}
								// The clone keeps the stored report's values for anything the XML
								// does not set, and the cached report itself is not changed.
								OutputReport outputReport = existingReport != null ? existingReport.Clone() as OutputReport : new OutputReport();
								if (outputReportMgr.PopulateEntity(reportNode, outputReport, loadFromDatabase))
								{
									outputReports.Add(outputReport);
								}
							}
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Writes an "Entity" element named after the type, holding the scheme, its delivery
		/// definition if any, and an "OutputReports" wrapper only when there are reports;
		/// PopulateEntity reads the same shape back.
		/// </summary>
		public override void SaveReportingEntityToXml(XmlWriter writer, IDataMoverIntegration transferEntity)
		{
			var scheme = transferEntity as OutputScheme;
			if (writer != null && scheme != null)
			{
				writer.WriteStartElement("Entity");
				writer.WriteAttributeString("TypeName", typeof(OutputScheme).Name);
				scheme.SaveToXml(writer);
				if (scheme.DeliveryDefinition != null)
				{
					scheme.DeliveryDefinition.SaveToXml(writer);
				}
				if (scheme.OutputReports.Count > 0)
				{
					writer.WriteStartElement("OutputReports");
					OutputReportManagerBC outputReportMgr = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
					foreach (OutputReport outRpt in scheme.OutputReports)
					{
						outputReportMgr.SaveReportingEntityToXml(writer, outRpt);
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
		{
			var scheme = entity as OutputScheme;
			displayNameFormat = (scheme != null ? scheme.EntityDisplayName : String.Empty);
			parameters = null;
		}

		/// <summary>
		/// Merges only the output reports present in both schemes, matched by id; reports in just
		/// one of them are left as they are. The delivery definitions are merged next and the
		/// timestamp is copied only when asked. Returns false unless both entities are schemes.
		/// </summary>
		public override bool MergeData(IDataMoverIntegration updateEntity, IDataMoverIntegration mergeEntity, bool copyTimeStamp)
		{
			var entityToSetDataInto = updateEntity as OutputScheme;
			var entityWithMergeData = mergeEntity as OutputScheme;
			if (entityWithMergeData != null && entityToSetDataInto != null)
			{
				IDictionary<Guid, OutputReport> outputs = ReportingEntityHelper.IndexEntitiesById(entityToSetDataInto.GetEditableOutputReports());
				var outputReportManager = ManagerBCMapper.Instance.GetManagerBC<OutputReportManagerBC, OutputReport>();
				foreach (OutputReport output in entityWithMergeData.OutputReports)
				{
					OutputReport target;
					if (outputs.TryGetValue(output.Id, out target))
						outputReportManager.MergeData(target, output, copyTimeStamp);
				}
				ManagerBCMapper.Instance.GetManagerBC<DeliveryDefinitionManagerBC, DeliveryDefinition>().MergeData(entityToSetDataInto.DeliveryDefinition, entityWithMergeData.DeliveryDefinition, copyTimeStamp);
				if (copyTimeStamp)
					entityToSetDataInto.TimeStamp = entityWithMergeData.TimeStamp;
				return true;
			}
			return false;
		}

		#endregion

		#region Translation functions

		#region GetTransferProviderType

		/// <summary>
		/// Every scheme is reported as a System transfer provider, whatever its content.
		/// </summary>
		public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
		{
			return TransferProviderType.System;
		}

		#endregion

		#region TryGetRequiredTemplateIds

        /// <summary>
        /// Collects the definitions of reports whose Template is not loaded. Ids are gathered in a
        /// set, so each appears once, while the list gets one entry per report and can repeat a
        /// definition used by several reports. Returns true when any id was found.
        /// </summary>
        public bool TryGetRequiredTemplateIds(IEnumerable<OutputScheme> entities, out ICollection<Guid> reportIds, out ICollection<ReportDefinition> reportsToUpdate)
        {
            reportIds = new HashSet<Guid>();
            reportsToUpdate = new List<ReportDefinition>();
            foreach (OutputScheme scheme in entities)
            {
                if (scheme != null)
                {
                    foreach (OutputReport report in scheme.OutputReports)
                    {
                        if (report.ReportDefinition.Template == null)
                        {
                            reportIds.Add(report.ReportDefinitionId);
                            reportsToUpdate.Add(report.ReportDefinition);
                        }
                    }
                }
            }
            return reportIds.Count > 0;
        }
		#endregion

		#endregion
		#endregion
	}
}
