namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.DataAccess.ReportDefinitions;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// The business logic class for report definitions.
    /// </summary>
    public class ReportDefinitionBC : RootEntityBC<ReportDefinition>
    {
        /// <summary>
        /// Defines the brokenRule description ID for reports that are not unique.
        /// </summary>
        private const string ReportDefinitionNameNotUniqueDescriptionId = "ReportDefinition_Name_NotUnique";

        /// <summary>
        /// Defines the brokenRule description ID for reports that have empty names.
        /// </summary>
        private const string ReportDefinitionNameEmptyDescriptionId = "ReportDefinition_Name_Empty";

        /// <summary>
        /// Defines the brokenRule description ID for reports that have name lengths that are too long.
        /// </summary>
        private const string ReportDefinitionNameInvalidLengthDescriptionId = "ReportDefinition_Name_OverMaxLength";
       
        /// <summary>
        /// Defines the brokenRule description ID for reports that have description lengths that are too long.
        /// </summary>
        private const string ReportDefinitionDescriptionInvalidLengthDescriptionId = "ReportDefinition_Description_OverMaxLength";

        /// <summary>
        /// Defines the Name property i.e. Column Name.
        /// </summary>
        private const string NamePropertyName = "Name";

        /// <summary>
        /// Defines the Description property i.e. Column Name.
        /// </summary>
        private const string DescriptionPropertyName = "Description";

        /// <summary>
        /// Defines the maximum allowed number of characters for ReportDefinition names.
        /// </summary>
        public const int NameMaxLength = 50;

        /// <summary>
        /// Defines the maximum allowed number of characters for ReportDefinition descriptions.
        /// </summary>
        public const int DescriptionMaxLength = 200;
        
        /// <summary>
        /// CustomFunction enumerate
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// UniqueName custom function enumerate.
            /// </summary>
            IsNameUnique,

            /// <summary>
            /// Get the reports which use a particular report blocks.
            /// </summary>
            GetReportsWhichUseBlocks,

            /// <summary>
            /// Get the reports which use a particular report definition.
            /// </summary>
            GetReportsWhichUseReports,

            /// <summary>
            /// Load all report templates w/o assigned report templates.
            /// </summary>
            LoadReportTemplates,

            /// <summary>
            /// Load all report templates.
            /// </summary>
            LoadAllReportTemplates
        }

        /// <summary>
        /// Tries to find the report definition category which contains the specified report definition.
        /// </summary>
        /// <param name="categories">
        /// The categories to search.
        /// </param>
        /// <param name="reportToFind">
        /// The report to search for.
        /// </param>
        /// <param name="reportCategory">
        /// The category containing the report, if found; otherwise null.
        /// </param>
        /// <param name="reportCategoryRelation">
        /// The category relation to the report, if found; otherwise null.
        /// </param>
        /// <returns>
        /// True if found; otherwise false.
        /// </returns>
        public static bool TryFindFirstReportCategoryWithReport(
            IEnumerable categories,
            ReportDefinition reportToFind,
            out ReportDefinitionCategory reportCategory,
            out ReportDefinitionCategoryRelation reportCategoryRelation)
        {
            // Takes a non-generic IEnumerable; entries that are not ReportDefinitionCategory are
            // skipped rather than failing.
            foreach (var categoryAsObject in categories)
            {
                var category = categoryAsObject as ReportDefinitionCategory;
                if (null == category)
                {
                    continue;
                }

                // Returns at the first match, so if a report sits in several categories only the
                // earliest one in enumeration order is reported.
                foreach (var relation in category.ReportDefinitionCategoryRelations)
                {
                    // Matches by Id, not by reference, so a separately loaded copy of the same
                    // report is found; a relation with a null ReportDefinition throws here.
                    if (relation.ReportDefinition.Id == reportToFind.Id)
                    {
                        reportCategory = category;
                        reportCategoryRelation = relation;
                        return true;
                    }
                }
            }

            // Out parameters must be assigned on every path, so both are set to null when nothing
            // matches.
            reportCategory = null;
            reportCategoryRelation = null;
            return false;
        }

        /// <summary>
        /// Define the allowed data context types given the specified report definition's multi context flag.
        /// </summary>
        /// <param name="report">
        /// The report to use when determining allowed data context types.
        /// </param>
        /// <returns>
        /// A list of allowed context types.
        /// </returns>
        public static IList<DataContextType> DefineAllowedContextTypes(ReportDefinition report)
        {
            if (null == report)
            {
                throw new ArgumentNullException("report");
            }

            // The allowed types depend only on the report's MultiContext flag.
            return DataContextHelper.DefineAllowedContextTypes(report.MultiContext);
        }
        
        /// <summary>
        /// Validates that the entity is valid to be added to the database.
        /// </summary>
        /// <param name="entity">
        /// The entity for which to validate the database add.
        /// </param>
        /// <returns>
        /// List containing broken rules.
        /// </returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return this.ValidateForInsertOrUpdate(entity);
        }

        /// <summary>
        /// Validates that the entity is valid to update in the database.
        /// </summary>
        /// <param name="entity">
        /// The entity for which to validate the database update.
        /// </param>
        /// <returns>
        /// List containing broken rules.
        /// </returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            var reportDefinition = entity as ReportDefinition;
            // Access is checked before field validation, and both sets of rules are returned
            // together rather than stopping at the first failure.
            var brokenRules = SecurityContext.Instance.ValidateUpdate(entity, reportDefinition.Name, SecurityContext.VisibilityFields);

            brokenRules.AddRange(this.ValidateForInsertOrUpdate(entity));

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            var brokenRules = base.ValidateForDatabaseDelete(entity);

            var reportDefinition = entity as ReportDefinition;
            var name = reportDefinition.Name;
            brokenRules.AddRange(SecurityContext.Instance.ValidateDelete(entity, name));

            return brokenRules;
        }

        /// <summary>
        /// Executes a custom function.
        /// </summary>
        /// <param name="customFunction">
        /// The custom function to be executed.
        /// </param>
        /// <param name="parameters">
        /// The parameters to pass to the custom function.
        /// </param>
        /// <returns>
        /// A value that is the result of the custom function.
        /// </returns>
        public override object ExecuteCustomFunction(System.Enum customFunction, object[] parameters)
        {
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Executes a custom function.
        /// </summary>
        /// <param name="customFunction">
        /// The custom function to be executed.
        /// </param>
        /// <param name="parameters">
        /// The parameters to pass to the custom function.
        /// </param>
        /// <returns>
        /// A value that is the result of the custom function.
        /// </returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.IsNameUnique:
                    this.VerifyParameters<ReportDefinition>(customFunction, parameters);
                    result = this.IsNameUnique((ReportDefinition)parameters[0]);
                    break;
                case CustomFunction.GetReportsWhichUseBlocks:
                    // GetReportsWhichUseBlocks expects an IEnumerable of block ids at index 0,
                    // while GetReportsWhichUseReports below requires an IList; passing a plain
                    // sequence to the latter fails verification.
                    this.VerifyParameters<IEnumerable<Guid>>(customFunction, parameters);
                    result = this.MyDAC.GetReportsWhichUseBlocks((IEnumerable<Guid>)parameters[0]);
                    break;
                case CustomFunction.GetReportsWhichUseReports:
                    this.VerifyParameters<IList<Guid>>(customFunction, parameters);
                    result = this.MyDAC.GetReportsWhichUseReports((IList<Guid>)parameters[0]);
                    break;
                case CustomFunction.LoadReportTemplates:
                    // LoadReportTemplates takes a set of ids, while LoadAllReportTemplates passes
                    // null to the same query to return every template.
                    this.VerifyParameters<IEnumerable<Guid>>(customFunction, parameters);
                    result = this.MyDAC.GetReportTemplates((IEnumerable<Guid>)parameters[0]);
                    break;
                // No parameter verification here, so any parameters array is ignored.
                case CustomFunction.LoadAllReportTemplates:
                    result = this.MyDAC.GetReportTemplates(null);
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets access to the specific DAC for this BC.
        /// </summary>
        /// <value>
        /// A <see cref="ReportDefinitionDAC"/> object.
        /// </value>
        private ReportDefinitionDAC MyDAC
        {
            get { return (ReportDefinitionDAC)this.DAC; }
        }

        /// <summary>
        /// Determines whether the name of the report definition is unique.
        /// </summary>
        /// <param name="entity">
        /// The report definition for which to get the uniqueness of its name.
        /// </param>
        /// <returns>
        /// True if the name of the report definition is unique; otherwise false.
        /// </returns>
        private bool IsNameUnique(ReportDefinition entity)
        {
            return ((null != entity) && this.MyDAC.IsNameUnique(entity.Name, entity.Id));
        }

        /// <summary>
        /// Validates that the name of the report definition is valid.
        /// </summary>
        /// <param name="entity">
        /// The report definition to evaluate for being able to be added to or updated in the database.
        /// </param>
        /// <returns>
        /// List containing broken rules.
        /// </returns>
        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            var reportDefinition = entity as ReportDefinition;

            var brokenRules = new List<BrokenRule>();

            string reason = string.Empty;

            // An empty or whitespace-only name gives only the empty-name rule; uniqueness and
            // length checks need a real name.
            if (string.IsNullOrWhiteSpace(reportDefinition.Name))
            {
                brokenRules.Add(new BrokenRule(reportDefinition, NamePropertyName, ReportDefinitionNameEmptyDescriptionId));
            }
            else
            {
                // The Id is passed so an update keeping the same name does not clash with its own
                // stored row.
                if (!this.MyDAC.IsNameUnique(reportDefinition.Name, reportDefinition.Id))
                {
                    brokenRules.Add(new BrokenRule(reportDefinition, NamePropertyName, ReportDefinitionNameNotUniqueDescriptionId));
                }

                if (reportDefinition.Name.Length > NameMaxLength)
                {
                    // Unlike the not-unique and empty rules, which carry resource keys, the length
                    // rule carries text already formatted with the limit, e.g. 50.
                    reason = string.Format(ReportingResourceHelper.GetResourceString(ReportDefinitionNameInvalidLengthDescriptionId), NameMaxLength);
                    brokenRules.Add(new BrokenRule(reportDefinition, NamePropertyName, reason));
                }
            }

            // A null or empty description is allowed; only one over 200 characters breaks the
            // rule.
            if ((!string.IsNullOrEmpty(reportDefinition.Description)) && (reportDefinition.Description.Length > DescriptionMaxLength))
            {
                reason = string.Format(ReportingResourceHelper.GetResourceString(ReportDefinitionDescriptionInvalidLengthDescriptionId), DescriptionMaxLength);
                brokenRules.Add(new BrokenRule(reportDefinition, DescriptionPropertyName, reason));
            }

            return brokenRules;
        }
    }
}
