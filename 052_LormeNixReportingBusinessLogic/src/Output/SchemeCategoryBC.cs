/*
 * Manages scheme categories: it keeps the ordered list of scheme relations inside a category,
 * validates categories before they are inserted, updated or deleted, and answers whether a name is
 * unique. AddScheme and RemoveScheme edit the category's editable relation collection in place and
 * renumber Sequence so it runs 1, 2, 3 in list order; both find relations through FindRelation,
 * which matches by scheme Id. Insert and update share ValidateForInsertOrUpdate, which asks the
 * data-access class whether a name is unique. Update and delete first collect the rules returned
 * by SecurityContext.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.DataAccess.Output;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.BusinessLogic.Output
{
    public class SchemeCategoryBC : RootEntityBC<SchemeCategory>
    {
        #region enum CustomFunction

        public enum CustomFunction
        {
            IsNameUnique
        }

        #endregion enum CustomFunction

        #region message ids

        private const String SchemeCategoryNameNotUniqueDescriptionId = "SchemeCategory_Name_NotUnique";
        private const String CannotDeleteSchemeCategoryHasAnyRelationId = "SchemeCategory_CannotBeDeleted";
        private const String OutputSchemeAlreadyInCategoryDescriptionId = "SchemeCategory_SchemeAlreadyIncluded";
        private const String OutputSchemeNotInCategoryDescriptionId = "SchemeCategory_SchemeNotIncluded";
        private const String SchemeCategoryNameRequiredDescriptionId = "SchemeCategory_Name_Required";
        private const String SchemeCategoryNameInvalidLengthDescriptionId = "SchemeCategory_Name_OverMaxLength";
        private const String SchemeCategoryDescriptionInvalidLengthDescriptionId =
            "SchemeCategory_Description_OverMaxLength";

        #endregion

        #region constants

        public const int NameMaxLength = 50;
        public const int DescriptionMaxLength = 200;

        private const String NamePropertyName = "Name";
        private const String SchemeCategoryRelationsPropertyName = "SchemeCategoryRelations";
        private const String DescriptionPropertyName = "Description";

        #endregion

        #region fields

        /// <summary>
        /// Field names handed to SecurityContext.ValidateUpdate as its ignore set when a category
        /// is updated.
        /// </summary>
        private static readonly HashSet<String> _ignoreFields = new HashSet<String> {
            "_sequence", "_isActive"
        };

        /// <summary>
        /// Orders categories by ascending Sequence; the comparer reads Sequence from both
        /// arguments, so neither may be null.
        /// </summary>
        public static readonly IComparer<SchemeCategory> CompareBySequence = new CompareCategoryBySequence();

        #endregion

        #region methods

        /// <summary>
        /// Returns a rule tied to schemeToAdd when the scheme is already related to the category,
        /// and null on success. When addAfterScheme is null or is not found, the new relation is
        /// appended with Sequence set to the count plus one, so with three relations it gets 4.
        /// </summary>
        public static BrokenRule AddScheme(SchemeCategory category, OutputScheme schemeToAdd, OutputScheme addAfterScheme = null)
        {
            BrokenRule brokenRule = null;

            var currentRelations = category.GetEditableSchemeCategoryRelations();
            var relationToAdd = FindRelation(currentRelations, schemeToAdd);

            if (relationToAdd == null)
            {
                relationToAdd = new SchemeCategoryRelation();
                relationToAdd.OutputScheme = schemeToAdd;

                var relationToAddAfter = addAfterScheme == null ? null : FindRelation(currentRelations, addAfterScheme);

                if (relationToAddAfter == null)
                {
                    relationToAdd.Sequence = currentRelations.Count + 1;
                    currentRelations.Add(relationToAdd);
                }
                else
                {
                    // adding at correctly sorted position
                    var indexToAddAt = currentRelations.IndexOf(relationToAddAfter) + 1;
                    currentRelations.Insert(indexToAddAt, relationToAdd);

                    // re-sequence the following relations
                    for (var i = indexToAddAt; i < currentRelations.Count; i++)
                    {
                        // With [A1, B2, C3] and D added after A, D is inserted at index 1 and the
                        // loop sets D=2, B=3, C=4; relations before the insert point keep their
                        // numbers.
                        currentRelations[i].Sequence = i + 1;
                    }
                }
            }
            else
            {
                brokenRule = new BrokenRule(schemeToAdd, OutputSchemeAlreadyInCategoryDescriptionId);
            }

            return brokenRule;
        }

        /// <summary>
        /// Removing a scheme that the category does not hold returns a rule tied to that scheme and
        /// leaves the list untouched; otherwise the relation is dropped and null is returned.
        /// </summary>
        public static BrokenRule RemoveScheme(SchemeCategory category, OutputScheme schemeToRemove)
        {
            BrokenRule brokenRule = null;

            var currentRelations = category.GetEditableSchemeCategoryRelations();
            var relationToRemove = FindRelation(currentRelations, schemeToRemove);

            if (relationToRemove != null)
            {
                currentRelations.Remove(relationToRemove);

                // re-sequence the remaining relations
                var sequenceNumber = 0;
                foreach (var relation in currentRelations)
                {
                    // Renumbers from 1 in list order, so removing B from [A1, B2, C3] leaves A=1,
                    // C=2.
                    relation.Sequence = ++sequenceNumber;
                }
            }
            else
            {
                brokenRule = new BrokenRule(schemeToRemove, OutputSchemeNotInCategoryDescriptionId);
            }

            return brokenRule;
        }

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForInsertOrUpdate(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // Security rules come first in the returned list, followed by the name and description
            // rules shared with insert.
            List<BrokenRule> brokenRules =
                SecurityContext.Instance.ValidateUpdate(entity, (entity as SchemeCategory).Name, _ignoreFields);
            brokenRules.AddRange(ValidateForInsertOrUpdate(entity));
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            List<BrokenRule> brokenRules =
                SecurityContext.Instance.ValidateDelete(entity, (entity as SchemeCategory).Name);
            SchemeCategory category = entity as SchemeCategory;
            // A category that still holds any scheme relation cannot be deleted; the rule is
            // reported on the SchemeCategoryRelations property, after any security rules.
            if (category.SchemeCategoryRelations.Count > 0)
            {
                brokenRules.Add(new BrokenRule(category, SchemeCategoryRelationsPropertyName,
                    CannotDeleteSchemeCategoryHasAnyRelationId));
            }

            return brokenRules;
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction) customFunction, parameters);
        }

        #endregion

        #region implemented methods

        /// <summary>
        /// Linear search that returns the first relation whose scheme has the same Id as
        /// schemeToFind, or null when none matches. Because matching is by Id, a different
        /// OutputScheme instance with the same Id counts as present.
        /// </summary>
        private static SchemeCategoryRelation FindRelation(
            EntityCollection<SchemeCategoryRelation> currentRelations, OutputScheme schemeToFind)
        {
            foreach (var currentRelation in currentRelations)
            {
                if (currentRelation.OutputScheme.Id == schemeToFind.Id)
                {
                    return currentRelation;
                }
            }

            return null;
        }

        /// <summary>
        /// IsNameUnique is the only function handled here and expects a single SchemeCategory
        /// parameter; any other value goes to VerifyNotImplementedFunction, leaving the result
        /// null.
        /// </summary>
        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;

            if (customFunction == CustomFunction.IsNameUnique)
            {
                VerifyParameters<SchemeCategory>(customFunction, parameters);
                returnValue = IsNameUnique((SchemeCategory) parameters[0]);
            }
            else
            {
                VerifyNotImplementedFunction(customFunction);
            }

            return returnValue;
        }

        private bool IsNameUnique(SchemeCategory category)
        {
            // A null category gives false without reaching the DAC; otherwise the DAC receives the
            // name together with the category's own Id.
            return category != null && MyDAC.IsNameUnique(category.Name, category.Id);
        }

        /// <summary>
        /// Gathers every failing name and description rule instead of stopping at the first, so one
        /// call can return several.
        /// </summary>
        private List<BrokenRule> ValidateForInsertOrUpdate(BaseEntity entity)
        {
            SchemeCategory schemeCategory = entity as SchemeCategory;
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            var errorMessage = String.Empty;

            // Name validation
            if (String.IsNullOrWhiteSpace(schemeCategory.Name))
            {
                brokenRules.Add(new BrokenRule(schemeCategory, NamePropertyName, SchemeCategoryNameRequiredDescriptionId));
            }
            else
            {
                // Unique
                if (!MyDAC.IsNameUnique(schemeCategory.Name, schemeCategory.Id))
                {
                    // The resource text is formatted with the offending name, while the length
                    // messages below are formatted with the limit instead.
                    errorMessage =
                        string.Format(
                            ReportingResourceHelper.GetResourceString(SchemeCategoryNameNotUniqueDescriptionId),
                            schemeCategory.Name);
                    brokenRules.Add(new BrokenRule(schemeCategory, NamePropertyName, errorMessage));
                }

                // MaxLength 
                if (schemeCategory.Name.Length > NameMaxLength)
                {
                    errorMessage =
                        String.Format(
                            ReportingResourceHelper.GetResourceString(SchemeCategoryNameInvalidLengthDescriptionId),
                            NameMaxLength);
                    brokenRules.Add(new BrokenRule(schemeCategory, NamePropertyName, errorMessage));
                }
            }

            // Description validation
            if (!String.IsNullOrEmpty(schemeCategory.Description))
            {
                // MaxLength 
                if (schemeCategory.Description.Length > DescriptionMaxLength)
                {
                    // A null or empty description skips this check entirely; a description of 201
                    // characters or more produces a rule on the Description property, with the
                    // message formatted with the 200 limit.
                    errorMessage =
                        String.Format(
                            ReportingResourceHelper.GetResourceString(
                                SchemeCategoryDescriptionInvalidLengthDescriptionId),
                            DescriptionMaxLength);
                    brokenRules.Add(new BrokenRule(schemeCategory, DescriptionPropertyName,
                        errorMessage));
                }
            }

            return brokenRules;
        }

        private SchemeCategoryDAC MyDAC => (SchemeCategoryDAC) DAC;

        #endregion

        #region comparer

        private class CompareCategoryBySequence : IComparer<SchemeCategory>
        {
            public int Compare(SchemeCategory lhs, SchemeCategory rhs)
            {
                return lhs.Sequence.CompareTo(rhs.Sequence);
            }
        }

        #endregion
    }
}
