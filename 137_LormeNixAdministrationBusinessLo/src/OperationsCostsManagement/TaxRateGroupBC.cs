/*
 * Handles tax rate groups held in a configuration block. On both insert and update, validation
 * checks that the name is unique through the data-access component. Loading a block's groups also
 * fills each group's assignments to other groups and its tax rate types, using sibling components
 * looked up through BCMapper. Custom functions chosen by enum value give in-use checks,
 * duplicate-name lookups and active name lists. Static helpers edit a group's assignment and type
 * lists together with a diagram's flat list while keeping SequenceOrder numbering, and Swap
 * exchanges the order of any two items of either kind.
 */
namespace LormeNix.Administration.BusinessLogic.OperationsCostsManagement
{
    #region Using Statements

    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Administration.DataAccess.OperationsCostsManagement;
    using LormeNix.Administration.Resources;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessLogic;
    using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
    using LormeNix.Common.ConfigurationBlockComponent;
    using LormeNix.Foundation.Core;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.ProjectManagement.BusinessEntities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    #endregion // Using Statements

    public sealed class TaxRateGroupBC : ConfigurationBlockItemBC<TaxRateGroup>, IElementDependency, IAssociatesProviderBC
    {
        #region Custom Functions

        /// <summary>
        /// Callers pass one of these values with an object array, and the typed
        /// ExecuteCustomFunction checks the array's shape for each value before casting.
        /// </summary>
        public enum CustomFunction
        {
            IsTaxRateGroupInUsed,
            GetDuplicateTaxRateGroupNameId,
            GetTaxRateGroupNames,
        }

        #endregion // Custom Functions

        /// <summary>
        /// Only TaxRateGroup entities are checked, so null or another type gives an empty list. The
        /// one rule is name uniqueness, reported against the Name property under the
        /// RateType_Name_NotUnique key.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            TaxRateGroup taxRateGroup = entity as TaxRateGroup;
            if ((taxRateGroup != null) && (MyDAC.IsTaxRateGroupNameUnique(taxRateGroup) == false))
            {
                brokenRules.Add(new BrokenRule(taxRateGroup, "Name", "RateType_Name_NotUnique"));
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // Update applies exactly the insert rules, so a name that is not unique fails in both
            // cases.
            return this.ValidateForDatabaseInsert(entity);
        }

        /// <summary>
        /// Returns null unless the parent is a ConfigurationBlock. The new group holds both the
        /// block object and its Id, and starts active.
        /// </summary>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            TaxRateGroup taxRateGroup = null;
            ConfigurationBlock block = parent as ConfigurationBlock;
            if (block != null)
            {
                taxRateGroup = new TaxRateGroup();
                taxRateGroup.ConfigurationBlock = block;
                taxRateGroup.ConfigurationBlockId = block.Id;
                taxRateGroup.IsActive = true;
            }
            return taxRateGroup;
        }

        #region Internal Functions

        /// <summary>
        /// Returns null for an empty block id. Otherwise each group from the data-access layer gets
        /// its assignments and types appended from separate per-group queries, so a block with n
        /// groups costs 2n extra calls. If either sibling component can't be resolved, the groups
        /// come back without children.
        /// </summary>
        internal List<TaxRateGroup> GetTaxRateGroupsByConfigurationBlock(Guid blockId)
        {
            List<TaxRateGroup> taxRateGroups = null;
            if (blockId != Guid.Empty)
            {
                TaxRateGroupAssignmentBC assignmentBC = BCMapper.Instance.GetBC(this.DataContext, typeof(TaxRateGroupAssignment).Name) as TaxRateGroupAssignmentBC;
                TaxRateGroupTypeBC typeBC = BCMapper.Instance.GetBC(this.DataContext, typeof(TaxRateGroupType).Name) as TaxRateGroupTypeBC;
                taxRateGroups = MyDAC.GetTaxRateGroupsByConfigurationBlock(blockId);
                if ((taxRateGroups != null) && (assignmentBC != null) && (typeBC != null))
                {
                    foreach (TaxRateGroup taxRateGroup in taxRateGroups)
                    {
                        // The result is cast to an array, and a null result means no assignments,
                        // which is skipped.
                        TaxRateGroupAssignment[] otherTaxRateGroups = (TaxRateGroupAssignment[])assignmentBC.GetByParent(typeof(TaxRateGroup), taxRateGroup.Id, null);
                        if (otherTaxRateGroups != null)
                        {
                            taxRateGroup.GetOtherTaxRateGroups().AddRange(otherTaxRateGroups);
                        }

                        TaxRateGroupType[] taxRateTypes = (TaxRateGroupType[])typeBC.GetByParent(typeof(TaxRateGroup), taxRateGroup.Id, null);
                        if (taxRateTypes != null)
                        {
                            taxRateGroup.GetTaxRateTypes().AddRange(taxRateTypes);
                        }
                    }
                }
            }

            return taxRateGroups;
        }

        /// <summary>
        /// The block id scopes the duplicate-name lookup, and the matching ids come straight from
        /// the data-access layer.
        /// </summary>
        internal List<Guid> GetDuplicateTaxRateGroupNameId(TaxRateGroup taxRateGroup, Guid blockId)
        {
            return MyDAC.GetDuplicateTaxRateGroupNameId(taxRateGroup, blockId);
        }

        #endregion // Internal Functions

        #region IElementDependency Members

        /// <summary>
        /// Repoints references within the block from oldId to newId. An exception is turned into a
        /// broken rule by HandleException instead of escaping. If HandleException returns null, the
        /// list stays empty even though the update failed.
        /// </summary>
        public IList<BrokenRule> UpdateElementDependency(IConfigurationBlock block, Type blockElementType, Guid oldId, Guid newId)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                MyDAC.UpdateElementDependency(block.Id, blockElementType, oldId, newId);
            }
            catch (Exception ex)
            {
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules.Add(brokenRule);
                }
            }
            return brokenRules;
        }

        #endregion // IElementDependency Members

        #region Custom Functions

        /// <summary>
        /// The general enum is checked against CustomFunction before it is cast and passed to the
        /// typed overload.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            // This Guid check runs for every function before the switch, and two cases then run
            // their own parameter checks.
            VerifyParameters<Guid>(customFunction, parameters);

            switch (customFunction)
            {
                case (CustomFunction.IsTaxRateGroupInUsed):
                    // A group counts as in use when customers or transactions reference it.
                    // Because of the short-circuit, transactions are queried only when no customer
                    // link is found.
                    return this.IsTaxRateGroupInUsed((Guid)parameters[0]);

                case (CustomFunction.GetDuplicateTaxRateGroupNameId):
                    VerifyParameters<TaxRateGroup, Guid>(customFunction, parameters);
                    // The as cast yields null when the first parameter is not a TaxRateGroup.
                    return this.GetDuplicateTaxRateGroupNameId(parameters[0] as TaxRateGroup, (Guid)parameters[1]);

                case (CustomFunction.GetTaxRateGroupNames):
                    VerifyParameters<Guid>(customFunction, parameters);
                    // The Guid is passed on as a configuration block id.
                    return this.GetTaxRateGroupNamesByType((Guid)parameters[0]);

                default:
                    // Values without a case go to VerifyNotImplementedFunction, and null is
                    // returned if it returns.
                    VerifyNotImplementedFunction(customFunction);
                    return null;
            }
        }

        /// <summary>
        /// Gives only the active groups of the block, as id/value pairs.
        /// </summary>
        private IEnumerable<IdValuePair> GetTaxRateGroupNamesByType(Guid blockID)
        {
            return this.MyDAC.GetActiveTaxRateGroupNamesByConfigurationBlock(blockID);
        }

        private bool IsTaxRateGroupInUsed(Guid taxRateGroupId)
        {
            return MyDAC.IsTaxRateGroupAssociateWithCustomers(taxRateGroupId) || MyDAC.IsTaxRateGroupAssociateWithTransactions(taxRateGroupId);
        }

        #endregion // Custom Functions

        #region TaxRateGroup TaxRateType Diagram Helpers

        /// <summary>
        /// Does nothing if any argument is null. Otherwise it links the entity to the assigned
        /// group through a new assignment with a fresh Guid, and adds it to both the group's list
        /// and the diagram list.
        /// </summary>
        public static void AddTaxRateGroup(TaxRateGroup entity, TaxRateGroup assignedTaxRateGroup, EntityCollection<BaseEntity> list)
        {
            if (entity != null && assignedTaxRateGroup != null && list != null)
            {
                TaxRateGroupAssignment taxRateGroupAssignment = new TaxRateGroupAssignment(Guid.NewGuid(), entity.Id, assignedTaxRateGroup.Id, 0, null);
                taxRateGroupAssignment.AssignedTaxRateGroup = assignedTaxRateGroup;
                // The new item is numbered after everything already in the diagram list. For
                // example, a list of 3 items gives SequenceOrder 4.
                taxRateGroupAssignment.SequenceOrder = list.Count + 1;

                if (!entity.OtherTaxRateGroups.Contains(taxRateGroupAssignment))
                {
                    entity.GetOtherTaxRateGroups().Add(taxRateGroupAssignment);
                }

                if (!list.Contains(taxRateGroupAssignment))
                {
                    list.Add(taxRateGroupAssignment);
                }
            }
        }

        /// <summary>
        /// Each assignment is removed from both the group's own collection and the diagram list, so
        /// the two stay in step.
        /// </summary>
        public static void RemoveTaxRateGroups(TaxRateGroup taxRateGroup, IEnumerable<TaxRateGroupAssignment> assignedTaxRateGroups, EntityCollection<BaseEntity> list)
        {
            if (taxRateGroup != null && assignedTaxRateGroups != null)
            {
                foreach (TaxRateGroupAssignment assignedGroup in assignedTaxRateGroups)
                {
                    BCHelper.RemoveEntityFromCollection(taxRateGroup.GetOtherTaxRateGroups(), assignedGroup);
                    BCHelper.RemoveEntityFromCollection(list, assignedGroup);
                }
            }
        }

        /// <summary>
        /// Matches on AssignedTaxRateGroupId against the candidate's Id with a linear scan, and
        /// stops at the first hit.
        /// </summary>
        public static bool IsAssignedTaxRateGroup(IEnumerable<TaxRateGroupAssignment> assignedTaxRateGroups, BaseEntity taxRateGroup)
        {
            foreach (TaxRateGroupAssignment taxRateGroupAssign in assignedTaxRateGroups)
            {
                if (taxRateGroupAssign.AssignedTaxRateGroupId == taxRateGroup.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Numbering continues from the diagram list's current count. For example, 2 existing items
        /// and 3 types give the types SequenceOrder 3, 4 and 5.
        /// </summary>
        public static void AddTaxRateTypes(TaxRateGroup entity, TaxRateGroupType[] assignedTaxRateTypes, EntityCollection<BaseEntity> list)
        {
            if (entity != null && assignedTaxRateTypes != null && list != null)
            {
                int start = list.Count;

                foreach (TaxRateGroupType assignedType in assignedTaxRateTypes)
                {
                    // SequenceOrder is reassigned even when the type is already in one of the
                    // lists.
                    assignedType.SequenceOrder = ++start;
                    if (!entity.TaxRateTypes.Contains(assignedType))
                    {
                        entity.GetTaxRateTypes().Add(assignedType);
                    }

                    if (!list.Contains(assignedType))
                    {
                        list.Add(assignedType);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors RemoveTaxRateGroups for types and removes each one from the group's collection
        /// and the diagram list.
        /// </summary>
        public static void RemoveTaxRateTypes(TaxRateGroup taxRateGroup, IEnumerable<TaxRateGroupType> assignedTaxRateTypes, EntityCollection<BaseEntity> list)
        {
            if (taxRateGroup != null && assignedTaxRateTypes != null && list != null)
            {
                foreach (TaxRateGroupType assignedType in assignedTaxRateTypes)
                {
                    BCHelper.RemoveEntityFromCollection(taxRateGroup.GetTaxRateTypes(), assignedType);
                    BCHelper.RemoveEntityFromCollection(list, assignedType);
                }
            }
        }

        /// <summary>
        /// Copies a non-generic list into a typed collection, so every element must be a
        /// TaxRateGroupType for the copy into the typed array to succeed. A null list gives an
        /// empty collection.
        /// </summary>
        public static EntityCollection<TaxRateGroupType> UpdateAssignedTaxRateTypes(IList entities)
        {
            EntityCollection<TaxRateGroupType> assignedTaxRateTypes = new EntityCollection<TaxRateGroupType>();
            if (entities != null)
            {
                TaxRateGroupType[] assignedTypes = new TaxRateGroupType[entities.Count];
                entities.CopyTo(assignedTypes, 0);
                assignedTaxRateTypes.AddRange(assignedTypes);
            }
            return assignedTaxRateTypes;
        }

        /// <summary>
        /// Matches on TaxRateTypeId against the candidate's Id, not on the assignment's own Id.
        /// </summary>
        public static bool IsAssignedTaxRateType(IEnumerable<TaxRateGroupType> assignedTaxRateTypes, BaseEntity taxRateType)
        {
            foreach (TaxRateGroupType taxRateGroupType in assignedTaxRateTypes)
            {
                if (taxRateGroupType.TaxRateTypeId == taxRateType.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the group has neither assigned groups nor tax rate types.
        /// </summary>
        public static bool IsMissingTaxRateTypesOrOtherTaxRateGroups(TaxRateGroup taxRateGroup)
        {
            return taxRateGroup.OtherTaxRateGroups.Count == 0 && taxRateGroup.TaxRateTypes.Count == 0;
        }

        /// <summary>
        /// Exchanges SequenceOrder between two items, each of which may be an assignment or a group
        /// type. Mixed pairs are allowed, so both kinds share one ordering. For example, first at 2
        /// and second at 5 become 5 and 2. If either object is neither kind, nothing changes.
        /// </summary>
        public static void Swap(object firstObject, object secondObject)
        {
            TaxRateGroupAssignment firstTaxRateGroup = firstObject as TaxRateGroupAssignment;
            TaxRateGroupAssignment secondTaxRateGroup = secondObject as TaxRateGroupAssignment;

            TaxRateGroupType taxRateTypeFirst = firstObject as LormeNix.Administration.BusinessEntities.OperationsCostsManagement.TaxRateGroupType;
            TaxRateGroupType taxRateTypeSecond = secondObject as LormeNix.Administration.BusinessEntities.OperationsCostsManagement.TaxRateGroupType;

            int sequence = 0;

            if (firstTaxRateGroup != null)
            {
                if (secondTaxRateGroup != null)
                {
                    sequence = secondTaxRateGroup.SequenceOrder;
                    secondTaxRateGroup.SequenceOrder = firstTaxRateGroup.SequenceOrder;
                    firstTaxRateGroup.SequenceOrder = sequence;
                    return;
                }
                else if (taxRateTypeSecond != null)
                {
                    sequence = taxRateTypeSecond.SequenceOrder;
                    taxRateTypeSecond.SequenceOrder = firstTaxRateGroup.SequenceOrder;
                    firstTaxRateGroup.SequenceOrder = sequence;
                    return;
                }
            }
            else if (taxRateTypeFirst != null)
            {
                if (secondTaxRateGroup != null)
                {
                    sequence = secondTaxRateGroup.SequenceOrder;
                    secondTaxRateGroup.SequenceOrder = taxRateTypeFirst.SequenceOrder;
                    taxRateTypeFirst.SequenceOrder = sequence;
                    return;
                }
                else if (taxRateTypeSecond != null)
                {
                    sequence = taxRateTypeSecond.SequenceOrder;
                    taxRateTypeSecond.SequenceOrder = taxRateTypeFirst.SequenceOrder;
                    taxRateTypeFirst.SequenceOrder = sequence;
                    return;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the inherited DAC to TaxRateGroupDAC, and every data call in this class goes
        /// through it.
        /// </summary>
        private TaxRateGroupDAC MyDAC
        {
            get { return (TaxRateGroupDAC)DAC; }
        }

        #endregion // Properties

        /// <summary>
        /// Ignores the container type and names TaxRateGroup as the only parent type.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(TaxRateGroup) };
        }

        /// <summary>
        /// Ignores ownerType and reads active group names from the given reader.
        /// </summary>
        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
        {
            return MyDAC.GetActiveTaxRateGroupNamesByBlockId(dataReader);
        }
    }
}
