/*
 * Checks report block categories before they are inserted, updated or deleted, and runs a small
 * set of custom functions picked by an enum. Insert applies the name and description rules. Update
 * first takes the security-context rules for the category's name, passing its own ignore set, and
 * then appends the same name and description rules. Delete adds security-context delete rules to
 * the base class's rules. The public ExecuteCustomFunction checks that the enum is this class's
 * CustomFunction before it casts and hands off to the private overload, whose name checks and
 * relation summary both go to the category DAC.
 */
namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.DataAccess.ReportDefinitions;
    using LormeNix.Reporting.Resources;
    using System.Collections.Generic;

    public class ReportBlockCategoryBC : RootEntityBC<ReportBlockCategory>
    {
        /// <summary>
        /// Orders categories by ascending Sequence; both arguments are dereferenced, so neither may
        /// be null.
        /// </summary>
        private class CompareCategoryBySequence : IComparer<ReportBlockCategory>
        {
            public int Compare(ReportBlockCategory lhs, ReportBlockCategory rhs)
            {
                return lhs.Sequence.CompareTo(rhs.Sequence);
            }
        }

        /// <summary>
        /// A single shared comparer instance is enough because it holds no state.
        /// </summary>
        public static readonly IComparer<ReportBlockCategory> CompareBySequence = new CompareCategoryBySequence();

        private const string NamePropertyName = "Name";

        private const string DescriptionPropertyName = "Description";

        public const int NameMaxLength = 50;

        public const int DescriptionMaxLength = 200;

        /// <summary>
        /// These field names go to SecurityContext.ValidateUpdate in place of the
        /// SecurityContext.VisibilityFields that the other BCs here pass.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string> { "_sequence", "_isActive" };

        /// <summary>
        /// The CustomFunction enumerate.
        /// </summary>
        public enum CustomFunction
        {
            IsNameUnique,
            GetRelationSummary,
        }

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
            return this.ValidateForInsertOrUpdate(entity);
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
            var block = entity as ReportBlockCategory;
            // The list returned by the security check is extended in place, so security rules come
            // before the field rules in the result.
            var brokenRules = SecurityContext.Instance.ValidateUpdate(entity, block.Name, _ignoreFields);

            brokenRules.AddRange(this.ValidateForInsertOrUpdate(entity));

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            var brokenRules = base.ValidateForDatabaseDelete(entity);

            var block = entity as ReportBlockCategory;
            brokenRules.AddRange(SecurityContext.Instance.ValidateDelete(entity, block.Name));

            return brokenRules;
        }

        public override object ExecuteCustomFunction(System.Enum customFunction, object[] parameters)
        {
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// A blank name gives only the required rule and skips the uniqueness and length checks. A
        /// non-blank name can break both of them at once; for example, a 60-character duplicate
        /// name adds a not-unique rule and an over-length rule.
        /// </summary>
        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            var block = entity as ReportBlockCategory;

            var brokenRules = new List<BrokenRule>();

            string reason = string.Empty;

            if (string.IsNullOrWhiteSpace(block.Name))
            {
                brokenRules.Add(new BrokenRule(block, NamePropertyName, "ReportBlockCategory_Name_Required"));
            }
            else
            {
                if (!this.MyDAC.IsNameUnique(block.Name, block.Id))
                {
                    // This message embeds the offending name, while the required rule above passes
                    // only a resource key.
                    reason = string.Format(ReportingResourceHelper.GetResourceString("ReportBlockCategory_Name_NotUniqueFormat"), block.Name);
                    brokenRules.Add(new BrokenRule(block, NamePropertyName, reason));
                }

                if (block.Name.Length > NameMaxLength)
                {
                    reason = string.Format(ReportingResourceHelper.GetResourceString("ReportBlockCategory_Name_OverMaxLengthFormat"), NameMaxLength);
                    brokenRules.Add(new BrokenRule(block, NamePropertyName, reason));
                }
            }

            // A null or empty description is accepted; 200 characters pass and 201 add a rule that
            // names the limit.
            if ((!string.IsNullOrEmpty(block.Description)) && (block.Description.Length > DescriptionMaxLength))
            {
                reason = string.Format(ReportingResourceHelper.GetResourceString("ReportBlockCategory_Description_OverMaxLengthFormat"), DescriptionMaxLength);
                brokenRules.Add(new BrokenRule(block, DescriptionPropertyName, reason));
            }

            return brokenRules;
        }

        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.IsNameUnique:
                    // The single parameter must be a ReportBlockCategory before the cast on the
                    // next line.
                    this.VerifyParameters<ReportBlockCategory>(customFunction, parameters);
                    result = this.IsNameUnique((ReportBlockCategory)parameters[0]);
                    break;
                // This function takes no parameters, so no parameter check runs before the DAC
                // call.
                case CustomFunction.GetRelationSummary:
                    result = this.MyDAC.GetRelationSummary();
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        private bool IsNameUnique(ReportBlockCategory entity)
        {
            // A null entity reports false without calling the DAC; otherwise the name and the
            // entity's own Id are passed together.
            return ((null != entity) && this.MyDAC.IsNameUnique(entity.Name, entity.Id));
        }

        private ReportBlockCategoryDAC MyDAC
        {
            get { return (ReportBlockCategoryDAC)this.DAC; }
        }
    }
}
