namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    using System.Collections.Generic;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.DataAccess.ReportDefinitions;

    /// <summary>
    /// Business Logic Class - Technology : .NET
    /// </summary>
    public class ReportTranslationBC : RootEntityBC<ReportTranslation>
    {
        /// <summary>
        /// Defines the brokenRule description ID for views that are not unique.
        /// </summary>
        private const string ReportTranslationLocaleNotUniqueDescriptionId = "ReportTranslation_Locale_NotUnique";

        /// <summary>
        /// Defines the brokenRule description ID for blocks that are not unique.
        /// </summary>
        private const string BlockTranslationLocaleNotUniqueDescriptionId = "ReportTranslation_ReportBlock_Locale_NotUnique";

        /// <summary>
        /// Defines the Locale property i.e. Column Name.
        /// </summary>
        private const string LocalePropertyName = "Locale";

          /// <summary>
        /// Validates that the entity is valid to added to the database.
        /// </summary>
        /// <param name="entity">
        /// The entity to evaluate for being able to be added to the database.
        /// </param>
        /// <returns>
        /// List containing broken rules.
        /// </returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            // Insert only checks locale uniqueness; no access check applies to a new translation.
            var translation = entity as ReportTranslation;
            return this.CheckLocaleUnique(translation);
        }

        /// <summary>
        /// Validates that the entity is valid to update in the database.
        /// </summary>
        /// <param name="entity">
        /// The entity to evaluate for being able to update the database.
        /// </param>
        /// <returns>
        /// List containing broken rules.
        /// </returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            var translation = entity as ReportTranslation;

            // The locale string stands in as the display name for the security check.
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, translation.Locale, SecurityContext.VisibilityFields);

            // Casts the same entity a second time; translation1 is the same reference as
            // translation.
            var translation1 = entity as ReportTranslation;
            brokenRules.AddRange(this.CheckLocaleUnique(translation1));

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            var brokenRules = base.ValidateForDatabaseDelete(entity);

            var translation = entity as ReportTranslation;

            var locale = translation.Locale;
            brokenRules.AddRange(SecurityContext.Instance.ValidateDelete(entity, locale));

            return brokenRules;
        }

        /// <summary>
        /// Gets access to the specific DAC for this BC.
        /// </summary>
        /// <value>
        /// A ReportTranslationDAC object.
        /// </value>
        private ReportTranslationDAC MyDAC
        {
            get { return (ReportTranslationDAC)this.DAC; }
        }

        /// <summary>
        /// Checks that the reportTranslation Locale i.e. Column Name is unique.
        /// </summary>
        /// <param name="translation">
        /// The report translation to check.
        /// </param>
        /// <returns>
        /// List containing broken rules.
        /// </returns>
        private List<BrokenRule> CheckLocaleUnique(ReportTranslation translation)
        {
            var brokenRules = new List<BrokenRule>();

            // A translation belongs to a report definition or a block; the definition id wins when
            // both are set, so the block is then not checked.
            if (translation.ReportDefinitionId.HasValue)
            {
                // Uniqueness is scoped to one parent: the same locale may appear once per report
                // definition, with the translation's own Id excluded.
                if (!this.MyDAC.IsReportDefinitionLocaleUnique(translation.Locale, translation.ReportDefinitionId.Value, translation.Id))
                {
                    brokenRules.Add(
                        new BrokenRule(
                            translation,
                            LocalePropertyName,
                            ReportTranslationLocaleNotUniqueDescriptionId));
                }
            }
            else if (translation.ReportBlockId.HasValue)
            {
                if (!this.MyDAC.IsReportBlockLocaleUnique(translation.Locale, translation.ReportBlockId.Value, translation.Id))
                {
                    brokenRules.Add(
                        new BrokenRule(
                            translation,
                            LocalePropertyName,
                            BlockTranslationLocaleNotUniqueDescriptionId));
                }
            }

            return brokenRules;
        }
    }
}
