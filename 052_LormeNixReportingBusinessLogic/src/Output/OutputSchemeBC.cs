/*
 * Provides the business rules for output schemes: validating them before database insert, update
 * and delete, answering enum-keyed custom queries through the scheme data access class, and
 * offering static helpers for categories, reports, delivery definitions and runtime data context
 * types. Validation builds lists of BrokenRule, where a null result from a single check means the
 * rule holds. Updates run the security check with the shared ignore-field set, then the name and
 * description rules, then compare the stored collation flow against the incoming one. Runtime
 * context types come from the sorted output reports when the scheme has no collation flow or a
 * default one, and from the flow's node tree otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Security.Emun;
using LormeNix.Foundation.Validation;

using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.DataAccess.Output;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    /// <summary>
    /// Business component for the OutputScheme root entity; all data access goes through MyDAC,
    /// which casts the base component's DAC.
    /// </summary>
    public class OutputSchemeBC : RootEntityBC<OutputScheme>
    {
        #region Constants

        /// <summary>
        /// Resource ids: the not-unique, name-length and description-length ids are looked up
        /// through ReportingResourceHelper and formatted, while the other three are passed directly
        /// to BrokenRule as description ids.
        /// </summary>
        private const string OutputSchemeNameNotUniqueDescriptionId = "OutputScheme_Name_NotUnique";
        private const string OutputSchemeNotInAnyCategoryDescriptionId = "OutputScheme_NotInAnyCategory";
        private const string OutputReportsMustHaveOneReportId = "OutputScheme_OutputReportsMustHaveOneReport";
        private const string SchemeNameRequiredDescriptionId = "OutputScheme_Name_Required";
        private const string SchemeNameInvalidLengthDescriptionId = "OutputScheme_Name_OverMaxLength";
        private const string SchemeDescriptionInvalidLengthDescriptionId = "OutputScheme_Description_OverMaxLength";


        /// <summary>
        /// Property names attached to broken rules so that each rule points at the field that
        /// failed.
        /// </summary>
        private const string NamePropertyName = "Name";
        private const string OutputReportsPropetyName = "OutputReports";
        private const string DescriptionPropertyName = "Description";

        /// <summary>
        /// Inclusive limits checked in ValidateSchemeName and ValidateForInsertOrUpdate; a
        /// 50-character name passes, a 51-character name yields a rule.
        /// </summary>
        public const Int32 NameMaxLength = 50;
		public const Int32 DescriptionMaxLength = 200;

        #endregion Constants

        #region Nested classes

        /// <summary>
        /// Keys accepted by ExecuteCustomFunction; the parameter shapes each one expects are
        /// enforced by VerifyParameters in the typed overload.
        /// </summary>
        public enum CustomFunction
        {
            GetSchemeIdsUseReportDefinition,
            IsNameUnique,
            GetTimeStamps,
        }

        #endregion Nested classes

        #region ExecuteCustomFunction

        #region GetSchemeIdsUseReportDefinition

        /// <summary>
        /// Returns the ids of the schemes whose reports use the given report definition id, exactly
        /// as the DAC reports them.
        /// </summary>
        private Guid[] GetSchemeIdsUseReportDefinition(Guid repDefId)
        {
            return MyDAC.GetSchemeIdsUseReportDefinition(repDefId);
        }

        #endregion GetSchemeIdsUseReportDefinition

        #region IsNameUnique

        /// <summary>
        /// Passes both the scheme's Name and its own Id to the DAC uniqueness check.
        /// </summary>
        private bool IsNameUnique(OutputScheme entity)
        {
            return MyDAC.IsNameUnique(entity.Name, entity.Id);
        }

        #endregion IsNameUnique

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The base verification runs before the cast, so an enum of another type is handled
            // there rather than at the unboxing cast below.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }
        /// <summary>
        /// Each case verifies the parameter array against the generic type arguments before casting
        /// its elements; an unrecognised value goes to VerifyNotImplementedFunction and the result
        /// stays null.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;
            switch (customFunction)
            {
                case CustomFunction.GetSchemeIdsUseReportDefinition:
                    VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = MyDAC.GetSchemeIdsUseReportDefinition((Guid)parameters[0]);
                    break;
                case CustomFunction.IsNameUnique:
                    VerifyParameters<OutputScheme>(customFunction, parameters);
                    returnValue = IsNameUnique((OutputScheme)parameters[0]);
                    break;
                case CustomFunction.GetTimeStamps:
                    // The type arguments follow the array order: parameters[0] must be a Type and
                    // parameters[1] a collection of Guids.
                    VerifyParameters<Type, ICollection<Guid>>(customFunction, parameters);
                    returnValue = MyDAC.QueryTimeStamps((Type)parameters[0], (ICollection<Guid>)parameters[1]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return returnValue;
        }

        #endregion ExecuteCustomFunction

        #region StaticMethods

        /// <summary>
        /// Returns null when some SchemeCategory holds a relation whose scheme Id equals the
        /// checked scheme's Id, otherwise a rule with no property name; items that are not
        /// SchemeCategory are skipped. An empty categories sequence therefore always yields the
        /// rule.
        /// </summary>
        public static BrokenRule IsIncludedInAtLeastOneCategory(System.Collections.IEnumerable categories, OutputScheme schemeToCheck)
        {
            bool validate = false;
            foreach (object category in categories)
            {
                SchemeCategory schemeCategory = category as SchemeCategory;
                if (schemeCategory != null)
                {
                    foreach (SchemeCategoryRelation s in schemeCategory.SchemeCategoryRelations)
                    {
                        if (s.OutputScheme.Id == schemeToCheck.Id)
                        {
                            validate = true;
                            // This break only leaves the relation loop; the flag check below is
                            // what stops the category loop as well.
                            break;
                        }
                    }
                    if (validate)
                    {
                        break;
                    }
                }
            }
            if (validate)
            {
                return null;
            }
            return new BrokenRule(schemeToCheck, OutputSchemeNotInAnyCategoryDescriptionId);
        }

        /// <summary>
        /// Same search as IsIncludedInAtLeastOneCategory, but it returns the first matching
        /// category and relation in enumeration order; on no match both outputs are set to null and
        /// the result is false.
        /// </summary>
        public static bool TryFindFirstSchemeCategoryWithScheme(System.Collections.IEnumerable categories, OutputScheme schemeToFind, out SchemeCategory schemeCategory, out SchemeCategoryRelation schemeCategoryRelation)
        {
            foreach (object category in categories)
            {
                SchemeCategory schemeCategoryTemp = category as SchemeCategory;
                if (schemeCategoryTemp != null)
                {
                    foreach (SchemeCategoryRelation schemeCategoryRelationTemp in schemeCategoryTemp.SchemeCategoryRelations)
                    {
                        if (schemeCategoryRelationTemp.OutputScheme.Id == schemeToFind.Id)
                        {
                            schemeCategory = schemeCategoryTemp;
                            schemeCategoryRelation = schemeCategoryRelationTemp;
                            return true;
                        }                        
                    }
                }
            }
            schemeCategory = null;
            schemeCategoryRelation = null;
            return false;
        }
        public static BrokenRule HaveAtLeastOneReport(OutputScheme schemeToCheck)
        {
            // An empty report list produces a rule bound to the OutputReports property; any other
            // count returns null.
            if (schemeToCheck.OutputReports.Count == 0)
            {
                return new BrokenRule(schemeToCheck, OutputReportsPropetyName, OutputReportsMustHaveOneReportId);
            }
            return null;
        }

        /// <summary>
        /// Finds effective report definition for the given scheme.
        /// Note that the report collection contains at a most one default report.
        /// </summary>
        /// <param name="scheme">The scheme entity for which the report definition is sought.</param>
        /// <param name="defaultReport">Scheme's default report</param>
        /// <returns>Effective report definition, or null if none exists.</returns>
        public static ReportDefinition GetFirstReportDefinition(OutputScheme scheme, OutputReport defaultReport)
        {
            // Use the default report's definition if it's set.
            ReportDefinition reportDefinition = defaultReport.ReportDefinition;
            // A null or empty template on the default report's definition means there is no usable
            // default; defaultReport and its ReportDefinition must be non-null for this line to
            // run.
            if (string.IsNullOrEmpty(reportDefinition.Template))
            {
                // No default report, choose the one with the lowest sequence number
                reportDefinition = null;
                if (scheme.OutputReports != null)
                {
                    // Reports without a Sequence are skipped, and the strict comparison keeps the
                    // first report on ties: sequences 3, 1, 1 pick the first report with 1. If no
                    // report has a Sequence, the result is null.
                    int minSequence = int.MaxValue;
                    foreach (OutputReport report in scheme.OutputReports)
                    {
                        if (report.Sequence.HasValue && report.Sequence < minSequence)
                        {
                            minSequence = report.Sequence.Value;
                            reportDefinition = report.ReportDefinition;
                        }
                    }
                }
            }
            return reportDefinition;
        }
        /// <summary>
        /// Checks to see if a scheme is a place-holder, wrapping a single report.
        /// </summary>
        /// <param name="scheme">The scheme to be examined.</param>
        /// <returns>True if this scheme is a wrapper around one report.</returns>
        public static bool IsReportWrapper(OutputScheme scheme)
        {
            // True only for exactly one report whose OutputSchemeId is Guid.Empty; a scheme with
            // two reports, or with one report tied to a scheme id, is not a wrapper.
            return ((scheme.OutputReports != null) && (scheme.OutputReports.Count == 1) && (scheme.OutputReports[0].OutputSchemeId == Guid.Empty));
        }

        /// <summary>
        /// Whether any of the delivery targets have been overriden in a scheme would require the user to re-enter the target information.
        /// Will return true if either the scheme delivery definition or any of the report delivery definitions are overriden.
        /// </summary>
        /// <param name="scheme">Scheme to examine.</param>
        /// <returns>Returns false if no delivery definitions are overriden, true otherwise.</returns>
        public static bool AreAnyDeliveryTargetTypesOverriden(OutputScheme scheme)
        {
            // Only TargetType is compared, so an override that keeps the same target type does not
            // count; the scheme is checked first and then each report, and the first differing
            // pair returns true.
            if (scheme.OverriddenDeliveryDefinition != null)
            {
                if (scheme.DeliveryDefinition.TargetType != scheme.OverriddenDeliveryDefinition.TargetType)
                {
                    return true;
                }
            }
            foreach (OutputReport report in scheme.OutputReports)
            {
                if (report.OverriddenDeliveryDefinition != null)
                {
                    if (report.DeliveryDefinition.TargetType != report.OverriddenDeliveryDefinition.TargetType)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static void GetRuntimeContextTypes(OutputScheme _scheme, out List<DataContextType> allowedContextTypes, out DataContextType primaryContextType, out DataContextType secondaryContextType)
        {
            // Outputs are reset first, so each path only fills in what it finds;
            // allowedContextTypes can stay null when nothing contributes a list.
            allowedContextTypes = null;
            primaryContextType = DataContextType.None;
            secondaryContextType = DataContextType.None;

            // A missing flow or one flagged as default means the flow adds nothing beyond the
            // report order, so the reports decide the context types.
            if ((_scheme.CollationFlow == null) || _scheme.CollationFlow.DefaultFlow)
            {
                InitializeContextTypesFromReports(_scheme, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
            }
            else
            {
                InitializeContextTypesFromCollationFlow(_scheme, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
            }
        }

        #endregion StaticMethods

        #region ValidateFor*

        /// <summary>
        /// Validates the OutputScheme entity for a database insert.
        /// </summary>
        /// <param name="entity">Entity to validate</param>
        /// <returns>List of broken rules, if any</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        /// <summary>
        /// Validates the OutputScheme entity for a database update.
        /// </summary>
        /// <param name="entity">Entity to validate.</param>
        /// <returns>List of broken rules, if any.</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // The security check skips the fields in _ignoreFields; the collation flow fields
            // among them are compared separately below, after the name and description rules are
            // added.
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, (entity as OutputScheme).Name, _ignoreFields);
            brokenRules.AddRange(ValidateForInsertOrUpdate(entity));
            OutputScheme currentScheme = EntityCacheFactory.Instance.GetCache<OutputScheme>().GetValue(entity.Id);
            if (currentScheme != null && SecurityContext.Instance.RequiresUpdateValidation(currentScheme, entity))
            {
                // Both flows get their DefaultFlow flag recomputed against the incoming entity's
                // reports, so the flag on each is derived from the same report list before the
                // comparison.
                CollationFlow persistedFlow = ParseCollationFlow(currentScheme.CollationFlowXml);
                UpdateDefaultFlowFlag((entity as OutputScheme), persistedFlow);
                CollationFlow newFlow = ParseCollationFlow((entity as OutputScheme).CollationFlowXml);
                UpdateDefaultFlowFlag((entity as OutputScheme), newFlow);
                // A flow that parses on one side but is null on the other, for example because one
                // XML fails to parse, counts as a change; when both are null no rule is added.
                if ((persistedFlow == null) != (newFlow == null))
                {
                    brokenRules.Add(SecurityContext.CreateUpdateBrokenRule(entity, (entity as OutputScheme).Name));
                }
                else if (persistedFlow != null && !persistedFlow.Equals(newFlow))
                {
                    brokenRules.Add(SecurityContext.CreateUpdateBrokenRule(entity, (entity as OutputScheme).Name));
                }
            }
            return brokenRules;
        }

        /// <summary>
        /// Validates the OutputScheme entity for a database delete.
        /// </summary>
        /// <param name="entity">Entity to validate.</param>
        /// <returns>List of broken rules, if any.</returns>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Base delete rules come first, then the security rules that refer to the scheme by
            // name.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);
            string schemeName = (entity as OutputScheme).Name;
            brokenRules.AddRange(SecurityContext.Instance.ValidateDelete(entity, schemeName));
            return brokenRules;
        }

        /// <summary>
        /// Validates a scheme name: required, NameMaxLength, unique name.
        /// Used in presentation layer to validate manually.
        /// </summary>
        /// <param name="scheme">The scheme.</param>
        /// <returns>The list of broken rules.</returns>
        public List<BrokenRule> ValidateSchemeName(OutputScheme scheme)
        {
            // A null, empty or whitespace name yields only the Required rule; otherwise uniqueness
            // and length are checked independently, so a 60-character duplicate name yields two
            // rules.
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            if (string.IsNullOrWhiteSpace(scheme.Name))
            {
                brokenRules.Add(new BrokenRule(scheme, NamePropertyName, SchemeNameRequiredDescriptionId));
            }
            else
            {
                string errorMessage;
                if (!MyDAC.IsNameUnique(scheme.Name, scheme.Id))
                {
                    // The not-unique message is formatted with the scheme name, while the length
                    // message below is formatted with the limit.
                    errorMessage = string.Format(ReportingResourceHelper.GetResourceString(OutputSchemeNameNotUniqueDescriptionId), scheme.Name);
                    brokenRules.Add(new BrokenRule(scheme, NamePropertyName, errorMessage));
                }
                if (scheme.Name.Length > NameMaxLength)
                {
                    errorMessage = string.Format(ReportingResourceHelper.GetResourceString(SchemeNameInvalidLengthDescriptionId), NameMaxLength);
                    brokenRules.Add(new BrokenRule(scheme, NamePropertyName, errorMessage));
                }
            }
            return brokenRules;
        }

        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            OutputScheme scheme = entity as OutputScheme;
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            brokenRules.AddRange(ValidateSchemeName(scheme));

            // A null or empty description is allowed; only one longer than 200 characters adds a
            // rule on the Description property.
            if (!string.IsNullOrEmpty(scheme.Description) && scheme.Description.Length > DescriptionMaxLength)
            {
                string errorMessage = string.Format(ReportingResourceHelper.GetResourceString(SchemeDescriptionInvalidLengthDescriptionId), DescriptionMaxLength);
                brokenRules.Add(new BrokenRule(scheme, DescriptionPropertyName, errorMessage));
            }

            return brokenRules;
        }

        #endregion ValidateFor*

        #region Helpers

        /// <summary>
        /// Linear search returning the first report with a matching Id, or null when none matches.
        /// </summary>
        public static OutputReport GetOutputReportById(OutputScheme scheme, Guid outputReportId)
        {
            foreach (OutputReport report in scheme.OutputReports)
            {
                if (report.Id.Equals(outputReportId))
                {
                    return report;
                }
            }
            return null;
        }

        public static bool TryGetDeliveryDefinition(OutputScheme scheme, out DeliveryDefinition deliveryDef)
        {
            deliveryDef = null;
            // The override takes precedence over the scheme's own definition; the result is false
            // only when both are null.
            if (scheme.OverriddenDeliveryDefinition != null)
            {
                deliveryDef = scheme.OverriddenDeliveryDefinition;
            }
            else if (scheme.DeliveryDefinition != null)
            {
                deliveryDef = scheme.DeliveryDefinition;
            }
            return deliveryDef != null;
        }


        /// <summary>
        /// If we are unable to reliably determine if the structure of the CollationFlow passed in is the same as what would be generated from the Scheme's Output Reports
        /// we do not make a call on it and mark it with a default flow flag of false.
        /// </summary>
        /// <param name="scheme">
        /// The scheme to be updated
        /// </param>
        /// <param name="collationFlow">
        /// The collation flow object to be updated
        /// </param>
        public static void UpdateDefaultFlowFlag(OutputScheme scheme, CollationFlow collationFlow)
        {
            // A null scheme or flow leaves everything unchanged. The flow counts as default when
            // the root has one child per report and child i is a RunReportNode with no modifiers
            // that points at SortedOutputReports[i]: for sorted reports A and B, children [Run A,
            // Run B] give true, while [Run B, Run A] or an extra group node give false.
            if (scheme != null && collationFlow != null)
            {
                CollationFlowNode rootNode = collationFlow.Root;
                // A count mismatch sets the flag to false immediately, so the position loop never
                // indexes past either list.
                bool defaultFlow = (scheme.OutputReports.Count == rootNode.ChildCount);
                if (defaultFlow)
                {
                    var sortedOutputReports = scheme.SortedOutputReports;
                    for (int iChild = 0; iChild < rootNode.ChildCount; iChild++)
                    {
                        RunReportNode reportNode = rootNode.Children[iChild] as RunReportNode;
                        if (reportNode == null || reportNode.OutputReportId != sortedOutputReports[iChild].Id || reportNode.Modifiers.Count > 0)
                        {
                            defaultFlow = false;
                            break;
                        }
                    }
                }
                collationFlow.DefaultFlow = defaultFlow;
            }
        }

        #endregion Helpers

        #region Private helper methods

        private static CollationFlow ParseCollationFlow(string collationFlowXml)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Clearing the resolver stops XmlDocument from fetching external resources that
                // the XML refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(collationFlowXml);
                return new CollationFlow(xmlDoc.DocumentElement);
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }
            return null;
        }

        #region InitializeContextTypes helpers

        /// <summary>
        /// Walks reports in sorted order. Primary and secondary types each take the first non-None
        /// value any report supplies, so they may come from different reports. The first report
        /// with a non-empty allowed list seeds the result and each later report intersects it: [A,
        /// B] then [B, C] leaves [B]. Once the list exists, a report that allows nothing empties
        /// it.
        /// </summary>
        private static void InitializeContextTypesFromReports(OutputScheme _scheme, ref List<DataContextType> allowedContextTypes, ref DataContextType primaryContextType, ref DataContextType secondaryContextType)
        {
            List<DataContextType> excludedContextTypes = new List<DataContextType>();
            foreach (OutputReport outputReport in _scheme.SortedOutputReports)
            {
                DataContextType reportPrimaryRequiredContextType = outputReport.ReportDefinition.PrimaryRequiredDataContextType ?? DataContextType.None;
                DataContextType reportSecondaryRequiredContextType = outputReport.ReportDefinition.SecondaryRequiredDataContextType ?? DataContextType.None;
                IList<DataContextType> reportAllowedContextTypes;
                // Without a MultiContext value, a report allows only its primary required type, or
                // nothing when that type is None.
                if (String.IsNullOrWhiteSpace(outputReport.ReportDefinition.MultiContext))
                {
                    reportAllowedContextTypes = new List<DataContextType>();
                    if (reportPrimaryRequiredContextType != DataContextType.None)
                    {
                        reportAllowedContextTypes.Add(reportPrimaryRequiredContextType);
                    }
                }
                else
                {
                    reportAllowedContextTypes = ReportDefinitionBC.DefineAllowedContextTypes(outputReport.ReportDefinition);
                }
                if (primaryContextType == DataContextType.None)
                {
                    primaryContextType = reportPrimaryRequiredContextType;
                }
                if (secondaryContextType == DataContextType.None)
                {
                    secondaryContextType = reportSecondaryRequiredContextType;
                }

                if (allowedContextTypes == null)
                {
                    if (reportAllowedContextTypes.Count > 0)
                    {
                        allowedContextTypes = new List<DataContextType>(reportAllowedContextTypes);
                    }
                }
                else
                {
                    // Excluded types are gathered first and removed afterwards because removing
                    // from a List while enumerating it throws.
                    excludedContextTypes.Clear();
                    foreach (DataContextType contextType in allowedContextTypes)
                    {
                        if (!reportAllowedContextTypes.Contains(contextType))
                        {
                            excludedContextTypes.Add(contextType);
                        }
                    }
                    foreach (DataContextType excludedContextType in excludedContextTypes)
                    {
                        if (allowedContextTypes.Contains(excludedContextType))
                        {
                            allowedContextTypes.Remove(excludedContextType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits root children in order and stops at the first one that leaves a non-None primary
        /// type; nodes of other types are ignored. A visited node with a None primary still
        /// overwrites the allowed list and may set the secondary type before the walk moves on.
        /// </summary>
        private static void InitializeContextTypesFromCollationFlow(OutputScheme _scheme, ref List<DataContextType> allowedContextTypes, ref DataContextType primaryContextType, ref DataContextType secondaryContextType)
        {
            foreach (CollationFlowNode child in _scheme.CollationFlow.Root.Children)
            {
                RunReportNode reportNode = child as RunReportNode;
                if (reportNode != null)
                {
                    GetContextFromReportNode(reportNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                }
                else
                {
                    ContextLoopNode loopNode = child as ContextLoopNode;
                    if (loopNode != null)
                    {
                        GetContextFromLoopNode(loopNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                    }
                    else
                    {
                        CollationGroupNode groupNode = child as CollationGroupNode;
                        if (groupNode != null)
                        {
                            GetContextFromGroupNode(groupNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        }
                    }
                }
                if (primaryContextType != DataContextType.None)
                {
                    break;
                }
            }
        }

        private static void GetContextFromReportNode(RunReportNode reportNode, ref List<DataContextType> allowedContextTypes, ref DataContextType primaryContextType, ref DataContextType secondaryContextType)
        {
            GetContextFromNode(reportNode, ref allowedContextTypes, ref primaryContextType);
            // For a run-report node the secondary type comes from the node's own
            // RequiredSecondaryContextType.
            secondaryContextType = reportNode.RequiredSecondaryContextType;
        }

        private static void GetContextFromLoopNode(ContextLoopNode loopNode, ref List<DataContextType> allowedContextTypes, ref DataContextType primaryContextType, ref DataContextType secondaryContextType)
        {
            GetContextFromNode(loopNode, ref allowedContextTypes, ref primaryContextType);
            // The secondary type is taken from the first direct child that is itself a loop node;
            // without one, the secondary output keeps its earlier value.
            foreach (CollationFlowNode child in loopNode.Children)
            {
                ContextLoopNode childLoopNode = child as ContextLoopNode;
                if (childLoopNode != null)
                {
                    secondaryContextType = childLoopNode.RequiredContextType;
                    break;
                }
            }
        }

        private static void GetContextFromNode(ContextBasedNode contextNode, ref List<DataContextType> allowedContextTypes, ref DataContextType primaryContextType)
        {
            // Both values are assigned unconditionally, even when the node requires
            // DataContextType.None.
            primaryContextType = contextNode.RequiredContextType;
            allowedContextTypes = contextNode.AllowedContextTypes;
        }

        /// <summary>
        /// Same dispatch and stop rule as the root walk, recursing into nested groups; a primary
        /// type found deep in a nested group also stops the outer loops, because each level checks
        /// the primary type after its call.
        /// </summary>
        private static void GetContextFromGroupNode(CollationGroupNode groupNode, ref List<DataContextType> allowedContextTypes, ref DataContextType primaryContextType, ref DataContextType secondaryContextType)
        {
            foreach (CollationFlowNode child in groupNode.Children)
            {
                RunReportNode reportNode = child as RunReportNode;
                if (reportNode != null)
                {
                    GetContextFromReportNode(reportNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                }
                else
                {
                    ContextLoopNode loopNode = child as ContextLoopNode;
                    if (loopNode != null)
                    {
                        GetContextFromLoopNode(loopNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                    }
                    else
                    {
                        CollationGroupNode childGroupNode = child as CollationGroupNode;
                        if (childGroupNode != null)
                        {
                            GetContextFromGroupNode(childGroupNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        }
                    }
                }
                if (primaryContextType != DataContextType.None)
                {
                    break;
                }
            }
        }

        #endregion InitializeContextTypes helpers

        #endregion Private helper methods

        /// <summary>
        /// Fields excluded from the security update check; the collation flow fields are instead
        /// compared by parsing the XML in ValidateForDatabaseUpdate.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string>() { "_isActive", "_collationFlow", "_collationFlowXml" };

        /// <summary>
        /// Data Access Class Property
        /// </summary>
        private OutputSchemeDAC MyDAC
        {
            get
            {
                // The cast throws InvalidCastException if the base DAC is not an OutputSchemeDAC.
                return (OutputSchemeDAC)base.DAC;
            }
        }

    }
}
