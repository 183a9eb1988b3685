/*
 * Holds the business rules for report definition categories. It validates a category before
 * insert, update or delete, edits the ordered list of report definitions a category holds, orders
 * categories by sequence, and offers a name-uniqueness custom function. Add and remove work
 * directly on the collection returned by GetEditableReportDefinitionCategoryRelations and keep
 * each relation's Sequence in step, but nothing here saves the category. Insert and update share
 * one set of name and description checks. Update and delete start from the SecurityContext results
 * and append to them.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DataAccess.ReportDefinitions;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessLogic.ReportDefinitions
{
    public class ReportDefinitionCategoryBC : RootEntityBC<ReportDefinitionCategory>
    {
        /// <summary>
        /// Resource ids used as broken-rule descriptions. The not-unique and over-length ids are
        /// looked up through ReportingResourceHelper and formatted, while the others are passed to
        /// BrokenRule as they stand.
        /// </summary>
        private const string ReportDefinitionCategoryNameNotUniqueDescriptionId = "ReportDefinitionCategory_Name_NotUnique";
        private const string CannotDeleteReportDefinitionCategoryHasAnyRelationId = "ReportDefinitionCategory_CannotBeDeleted";
        private const string ReportDefinitionAlreadyInCategoryDescriptionId = "ReportDefinitionCategory_ReportDefinitionAlreadyIncluded";
        private const string ReportDefinitionNotInCategoryDescriptionId = "ReportDefinitionCategory_ReportDefinitionNotIncluded";
        private const string CategoryNameRequiredDescriptionId = "ReportDefinitionCategory_Name_Required";
        private const string CategoryNameInvalidLengthDescriptionId = "ReportDefinitionCategory_Name_OverMaxLength";
        private const string CategoryDescriptionInvalidLengthDescriptionId = "ReportDefinitionCategory_Description_OverMaxLength";

        /// <summary>
        /// Property names attached to broken rules so each failure points at the field it concerns.
        /// </summary>
        private const string NamePropertyName = "Name";
        private const string ReportDefinitionCategoryRelationsPropertyName = "ReportDefinitionCategoryRelations";
        private const string DescriptionPropertyName = "Description";

        /// <summary>
        /// Inclusive limits checked in ValidateForInsertOrUpdate: a 50-character name passes and a
        /// 51-character name fails.
        /// </summary>
        public const int NameMaxLength = 50;
        public const int DescriptionMaxLength = 200;

        /// <summary>
        /// The only custom function; ExecuteCustomFunction expects a single
        /// ReportDefinitionCategory parameter for it.
        /// </summary>
        public enum CustomFunction
        {
            IsNameUnique = 0
        }

        /// <summary>
        /// Field names handed to SecurityContext.ValidateUpdate as the set to ignore when a
        /// category is updated.
        /// </summary>
        private static readonly HashSet<string> _ignoreFields = new HashSet<string>(new[] { "_sequence", "_isActive" });
        
        /// <summary>
        /// Strict form of UpdateReportDefinition: a definition already in the category yields the
        /// "already included" rule instead of a silent no-op.
        /// </summary>
        public static BrokenRule AddReportDefinition(ReportDefinitionCategory category, ReportDefinition reportDefinitionToAdd)
        {
            return UpdateReportDefinition(category, reportDefinitionToAdd, true);
        }

        /// <summary>
        /// Looks up the definition by Id among the category's relations. If it is absent, appends a
        /// new relation at the end of the sequence and returns null. If it is present, leaves the
        /// collection untouched and returns a rule only when failIfExists is true.
        /// </summary>
        public static BrokenRule UpdateReportDefinition(ReportDefinitionCategory category, ReportDefinition reportDefinitionToAdd, bool failIfExists)
        {
            BrokenRule brokenRule = null;

            EntityCollection<ReportDefinitionCategoryRelation> currentRelations = category.GetEditableReportDefinitionCategoryRelations();
            ReportDefinitionCategoryRelation foundRelation = FindRelation(currentRelations, reportDefinitionToAdd);
            if (foundRelation == null)
            {
                // Tracks the highest Sequence plus one, whatever the collection order: sequences
                // 0, 3, 1 give 4.
                int? sequenceToUse = null;
                foreach (ReportDefinitionCategoryRelation nextRelation in currentRelations)
                {
                    if (sequenceToUse.HasValue)
                    {
                        sequenceToUse = Math.Max(sequenceToUse.Value, nextRelation.Sequence + 1);
                    }
                    else
                    {
                        sequenceToUse = nextRelation.Sequence + 1;
                    }

                }

                //add a relation
                foundRelation = new ReportDefinitionCategoryRelation();
                foundRelation.ReportDefinition = reportDefinitionToAdd;
                // With no existing relations the loop never sets a value, so the first relation
                // gets sequence 0.
                foundRelation.Sequence = sequenceToUse ?? 0;
                currentRelations.Add(foundRelation);
            }
            else if (failIfExists)
            {
                // Returned without changing the collection, so a duplicate relation is never
                // added.
                brokenRule = new BrokenRule(reportDefinitionToAdd, ReportDefinitionAlreadyInCategoryDescriptionId);
            }

            return brokenRule;
        }

        /// <summary>
        /// Removes the relation that matches the definition's Id and renumbers the rest, or returns
        /// the "not included" rule when no relation matches.
        /// </summary>
        public static BrokenRule RemoveReportDefinition(ReportDefinitionCategory category, ReportDefinition reportDefinitionToRemove)
        {
            BrokenRule brokenRule = null;

            EntityCollection<ReportDefinitionCategoryRelation> currentRelations = category.GetEditableReportDefinitionCategoryRelations();
            ReportDefinitionCategoryRelation foundRelation = FindRelation(currentRelations, reportDefinitionToRemove);
            if (foundRelation != null)
            {
                //remove the relation
                currentRelations.Remove(foundRelation);
                // Renumbers the remaining relations 1, 2, 3 in collection order; removing the
                // middle of sequences 0, 1, 2 leaves 1, 2.
                int seq = 0;
                foreach (ReportDefinitionCategoryRelation nextRelation in currentRelations)
                {
                    nextRelation.Sequence = ++seq;
                }
            }
            else
            {
                brokenRule = new BrokenRule(reportDefinitionToRemove, ReportDefinitionNotInCategoryDescriptionId);
            }

            return brokenRule;
        }

        /// <summary>
        /// Insert runs only the shared name and description checks, without SecurityContext.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // The security results come first and the shared checks are always appended, so one
            // call can report both kinds of rule.
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateUpdate(entity, ((ReportDefinitionCategory)entity).Name, _ignoreFields);
            brokenRules.AddRange(ValidateForInsertOrUpdate(entity));
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = SecurityContext.Instance.ValidateDelete(entity, ((ReportDefinitionCategory)entity).Name);
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;
            // Any relation blocks deletion; the report definitions must be removed from the
            // category first.
            if (category.ReportDefinitionCategoryRelations.Count > 0)
            {
                brokenRules.Add(new BrokenRule(category, ReportDefinitionCategoryRelationsPropertyName, CannotDeleteReportDefinitionCategoryHasAnyRelationId));
            }
            return brokenRules;
        }

        /// <summary>
        /// Shared comparer that sorts categories by ascending Sequence.
        /// </summary>
        public static readonly IComparer<ReportDefinitionCategory> CompareBySequence = new CompareCategoryBySequence();

        private class CompareCategoryBySequence : IComparer<ReportDefinitionCategory>
        {
            public int Compare(ReportDefinitionCategory lhs, ReportDefinitionCategory rhs)
            {
                return lhs.Sequence.CompareTo(rhs.Sequence);
            }
        }

        /// <summary>
        /// Confirms the enum value is this class's CustomFunction, then hands off to the typed
        /// overload.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Matches on ReportDefinition.Id rather than object reference and returns the first match,
        /// or null for an empty collection or when nothing matches.
        /// </summary>
        private static ReportDefinitionCategoryRelation FindRelation(EntityCollection<ReportDefinitionCategoryRelation> currentRelations, ReportDefinition reportDefinitionToFind)
        {
            foreach (ReportDefinitionCategoryRelation nextRelation in currentRelations)
            {
                if (nextRelation.ReportDefinition.Id == reportDefinitionToFind.Id)
                {
                    return nextRelation;
                }
            }
            return null;
        }
        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.IsNameUnique:
                    // Checks the parameters against the expected ReportDefinitionCategory type
                    // before the cast below.
                    VerifyParameters<ReportDefinitionCategory>(customFunction, parameters);
                    result = IsNameUnique((ReportDefinitionCategory)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        private bool IsNameUnique(ReportDefinitionCategory category)
        {
            // A null category is reported as not unique rather than passed to the DAC.
            return category != null && MyDAC.IsNameUnique(category.Name, category.Id);
        }

        /// <summary>
        /// A missing or whitespace-only name adds only the "required" rule and skips the uniqueness
        /// and length checks. Otherwise uniqueness and length are tested independently, so a long
        /// duplicate name gets two rules. A null or empty description is allowed; only one longer
        /// than 200 characters fails.
        /// </summary>
        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            ReportDefinitionCategory category = entity as ReportDefinitionCategory;

            var brokenRules = new List<BrokenRule>();
            string description = string.Empty;

            if (string.IsNullOrWhiteSpace(category.Name))
            {
                brokenRules.Add(new BrokenRule(category, NamePropertyName, CategoryNameRequiredDescriptionId));
            }
            else
            {
                // Passes the category's own Id along with the name to the DAC's uniqueness query.
                if (!MyDAC.IsNameUnique(category.Name, category.Id))
                {
                    description = string.Format(ReportingResourceHelper.GetResourceString(ReportDefinitionCategoryNameNotUniqueDescriptionId), category.Name);
                    brokenRules.Add(new BrokenRule(category, NamePropertyName, description));
                }
                if (category.Name.Length > NameMaxLength)
                {
                    description = string.Format(ReportingResourceHelper.GetResourceString(CategoryNameInvalidLengthDescriptionId), NameMaxLength);
                    brokenRules.Add(new BrokenRule(category, NamePropertyName, description));
                }
            }

            if (!string.IsNullOrEmpty(category.Description))
            {
                if (category.Description.Length > DescriptionMaxLength)
                {
                    description = string.Format(ReportingResourceHelper.GetResourceString(CategoryDescriptionInvalidLengthDescriptionId), DescriptionMaxLength);
                    brokenRules.Add(new BrokenRule(category, DescriptionPropertyName, description));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Casts the base DAC to the category DAC; an InvalidCastException results if the base
        /// holds another type.
        /// </summary>
        private ReportDefinitionCategoryDAC MyDAC
        {
            get
            {
                return (ReportDefinitionCategoryDAC)DAC;
            }
        }
    }
}
