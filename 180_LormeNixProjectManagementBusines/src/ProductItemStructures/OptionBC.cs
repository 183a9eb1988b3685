/*
 * Builds new Option entities under a parent Structure or a parent Option, copying the parent's
 * identifiers so the option stays tied to the same structure and transaction, and gives each new
 * option one Pricing. CreateByParent picks the parent and hands off to CreateEntityByParent. Two
 * static helpers name an option uniquely among its siblings: one gathers the sibling names and the
 * other adds a numbered suffix until no case-insensitive clash remains. The bulk save contract
 * adds no rules: hooks and validators report nothing, and insert, update and delete pass to the
 * base bulk methods.
 */
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class OptionBC : RootEntityBC<Option>, ISaveBulkChangesBC
    {

        /// <summary>
        /// Typed view of the base DAC; the explicit cast throws InvalidCastException if the DAC is
        /// not an OptionDAC.
        /// </summary>
        private OptionDAC MyDAC
        {
            get { return (OptionDAC)this.DAC; }
        }

        /// <summary>
        /// Returns parent types for children of given master container type.
        /// </summary>
        /// <param name="masterContainerType">The type of master container.</param>
        /// <returns></returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The argument is ignored, because options can hang either directly under a structure
            // or under another option.
            return new Type[] { typeof(Structure), typeof(Option) };
        }

        #region Create entity by parent

        public Option CreateByParent(Structure parentStructure, Option parentOption)
        {
            Option mainOption;

            // A parent option wins over the structure; if both are null, CreateEntityByParent
            // receives null and throws NotSupportedException.
            if (parentOption != null)
            {
                mainOption = CreateEntityByParent(parentOption) as Option;
            }
            else
            {
                mainOption = CreateEntityByParent(parentStructure) as Option;
            }

            return mainOption;
        }

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            Option result = new Option();

            Structure parentStructure = parent as Structure;
            if (parentStructure != null)
            {
                // The structure's own Id is used, while its database id is copied only when
                // present, so an unsaved structure leaves StructureDbId at its default.
                result.StructureId = parent.Id;
                result.TransactionId = parentStructure.TransactionsId;
                result.TransactionDbId = parentStructure.TransactionsDbId;
                if (parentStructure.DatabaseId != null)
                {
                    result.StructureDbId = (long)parentStructure.DatabaseId;
                }
            }
            else
            {
                Option parentOption = parent as Option;
                if (parentOption != null)
                {
                    // The parent link uses the parent's OptionReferenceId rather than its Id, and
                    // the structure and transaction ids are inherited so a sub-option stays in its
                    // parent's structure.
                    result.SetParentId(parentOption.OptionReferenceId);
                    result.TransactionId = parentOption.TransactionId;
                    result.StructureId = parentOption.StructureId;

                    result.SetParentDbId(parent.DatabaseId);
                    result.TransactionDbId = parentOption.TransactionDbId;
                    result.StructureDbId = parentOption.StructureDbId;
                }
                else
                {
                    // Only Structure and Option parents are supported.
                    throw new NotSupportedException();
                }
            }

            // Every new option starts with exactly one Pricing owned by it.
            result.GetPricings().Add(new Pricing() { OwnerId = result.Id, OwnerType = PricingOwnerType.Option });

            return result;
        }

        #endregion

        #region Name generation

        public static string CreateDefaultOptionName(BaseEntity parentEntity, Option optionEntity, string initialName, string parentOptionName = "")
        {
            IEnumerable<Option> existingOptions = new List<Option>();

            Structure parentStructure = parentEntity as Structure;
            if (parentStructure != null)
            {
                // Siblings are the structure's Options or the parent option's SubOptions; any
                // other parent, or an empty collection, leaves an empty list so the initial name
                // is kept.
                if (parentStructure.Options?.Any<Option>() == true)
                {
                    existingOptions = parentStructure.Options;
                }
            }
            else
            {
                Option parentOption = parentEntity as Option;
                if (parentOption != null)
                {
                    if (parentOption.SubOptions?.Any<Option>() == true)
                    {
                        existingOptions = parentOption.SubOptions;
                    }
                }
            }


            string name = GenerateUniqueOptionName(initialName, existingOptions?.Select(s => s.Name));
            // Writes the chosen name onto the option and returns it, so optionEntity must not be
            // null.
            optionEntity.Name = name;
            return name;
        }

        public static string GenerateUniqueOptionName(string initialName, IEnumerable<string> existingOptionNames)
        {
            string name = initialName;
            int counter = 1;
            bool valid = false;
            do
            {
                // Despite its name, valid is true when a clash was found, and the loop repeats
                // until a pass finds none. Example: initialName "Option" with existing names
                // "option" and "Option 001" gives "Option 001" on the first pass, "Option 002" on
                // the second, and returns that on the third.
                valid = false;
                if (existingOptionNames != null)
                {
                    foreach (string existingName in existingOptionNames)
                    {
                        if (String.Compare(existingName, name, true) == 0)
                        {
                            valid = true;
                            // Suffixes are padded to three digits, so counter 7 gives "Option
                            // 007"; past 999 the number simply widens.
                            name = $"{initialName} {counter:000}";
                            break;
                        }
                    }
                }
                // The counter grows on every pass, so each retry tests a new suffix.
                counter++;
            }
            while (valid);

            return name;
        }
        #endregion
        #region Save methods

        /// <summary>
        /// None of the hooks or validators adds rules; each returns an empty sequence.
        /// </summary>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();

        /// <summary>
        /// Persistence is delegated unchanged to the base class's bulk operations.
        /// </summary>
        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities) => this.DeleteBulkChanges(entities);
        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection) => this.InsertBulkChanges(entities, entityParentInfoCollection);
        public IEnumerable<BrokenRule> Update(BaseEntity[] entities) => this.UpdateBulkChanges(entities);

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection) => Enumerable.Empty<BrokenRule>();
        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities) => Enumerable.Empty<BrokenRule>();


        #endregion
    }
}
