namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.DataAccess.ReportDefinitions;
    using System.Collections.Generic;

    /// <summary>
    /// Business Logic Class - Technology : .NET
    /// </summary>
    public class ReportBlockBC : RootEntityBC<ReportBlock>
    {
        /// <summary>
        /// Defines the allowed name length.
        /// </summary>
        public const int NameMaxLength = 50;

        /// <summary>
        /// Defines the allowed description length.
        /// </summary>
        public const int DescriptionMaxLength = 200;

        /// <summary>
        /// The CustomFunction enumerate.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Is the name unique.
            /// </summary>
            IsNameUnique,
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
            // Insert checks only name uniqueness; unlike the category and definition classes, no
            // empty-name or length rule is applied here, and no security check runs.
            return this.ValidateNameUnique(entity);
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
            // Uniqueness is checked before the security check, so a rename clash and an access
            // failure are both reported in one list.
            List<BrokenRule> brokenRules = this.ValidateNameUnique(entity);

            // The "as" cast yields null for a non-ReportBlock entity, and the Name access on the
            // next line would then throw NullReferenceException.
            var block = entity as ReportBlock;
            // VisibilityFields is passed as the set of fields the security check treats specially
            // for this entity; the block name identifies it in any message.
            brokenRules.AddRange(SecurityContext.Instance.ValidateUpdate(entity, block.Name, SecurityContext.VisibilityFields));

            return brokenRules;
        }

        /// <summary>
        /// Delete keeps the base rules first and appends the access check, so callers see both sets
        /// together.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            var brokenRules = base.ValidateForDatabaseDelete(entity);

            var block = entity as ReportBlock;

            var name = block.Name;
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
            // Rejects an enum value of another type before the cast below, which would otherwise
            // reinterpret an unrelated enum by its number.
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
                    // Parameters must hold a BaseEntity at index 0; the check runs before the cast
                    // so a wrong argument fails through the framework rather than as
                    // InvalidCastException.
                    this.VerifyParameters<BaseEntity>(customFunction, parameters);
                    result = this.IsNameUnique((BaseEntity)parameters[0]);
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Unlike the category and definition versions, there is no null guard here: a null or
        /// non-ReportBlock entity throws on report.Name.
        /// </summary>
        private bool IsNameUnique(BaseEntity entity)
        {
            var report = entity as ReportBlock;
            // The Id is passed so the entity's own stored row does not count as a clash when
            // updating.
            return this.MyDAC.IsNameUnique(report.Name, report.Id);
        }

        private List<BrokenRule> ValidateNameUnique(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            if (!this.IsNameUnique(entity))
            {
                // The rule carries a resource key, not formatted text, so the name is not embedded
                // in the message.
                brokenRules.Add(new BrokenRule(entity, "Name", "ReportBlock_Name_NotUnique"));
            }

            return brokenRules;
        }

        private ReportBlockDAC MyDAC
        {
            get { return (ReportBlockDAC)this.DAC; }
        }
    }
}
