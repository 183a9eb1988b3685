using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using System;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    /// <summary>
    /// Business component for cost breakdown rows, which are children of component, individual or
    /// composite items. It saves them in bulk and adds no rules of its own at any save stage.
    /// </summary>
    public class ItemCostBreakdownBC : ChildEntityBC<ItemCostBreakdown>, ISaveBulkChangesBC
    {

        /// <summary>
        /// Returns parent types for children of given master container type.
        /// </summary>
        /// <param name="masterContainerType">The type of master container.</param>
        /// <returns></returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The same three parent types are returned whatever master container type is passed
            // in.
            return new Type[] { typeof(ComponentItem), typeof(IndividualItem), typeof(CompositeItem) };
        }

        /// <summary>
        /// Executes defined custom function.
        /// </summary>
        /// <param name="customFunction">The function to be executed.</param>
        /// <param name="parameters">Function custom parameters.</param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Rejects any enum value that is not a CustomFunction before the cast below, so a
            // value from another enum never reaches the switch.
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Names of the functions this component accepts through ExecuteCustomFunction.
        /// </summary>
        public enum CustomFunction
        {
            GetItemCostBreakdownWorkUnitTotalsByItemID
        }

        /// <summary>
        /// Typed dispatch for custom functions. Callers pass the arguments in the object array in
        /// the order each case expects.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.GetItemCostBreakdownWorkUnitTotalsByItemID:
                    {
                        // This function takes one argument, the item ids, which must be an
                        // IEnumerable of long at index 0.
                        this.VerifyParameters<IEnumerable<long>>(customFunction, parameters);
                        result = this.GetWorkUnitTotalsByItemID((IEnumerable<long>)parameters[0]);
                        break;
                    }
                default:
                    {
                        // Reached only by a CustomFunction value with no case above, in which case
                        // result stays null.
                        this.VerifyNotImplementedFunction(customFunction);
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Gets the item cost breakdown work unit totals by item ID.
        /// </summary>
        /// <param name="itemIds">The item ids.</param>
        /// <returns>The dictionary of item ids to dictionary of component ids to total work units.</returns>
        private Dictionary<long, Dictionary<Guid, decimal?>> GetWorkUnitTotalsByItemID(IEnumerable<long> itemIds)
        {
            // The cast assumes the data access component attached to this class is an
            // ItemCostBreakdownDAC. Any other type throws InvalidCastException here.
            ItemCostBreakdownDAC dac = (ItemCostBreakdownDAC)this.DAC;
            return dac.GetWorkUnitTotalsByItemID(itemIds);
        }

        /// <summary>
        /// Runs the after database delete.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            // The before and after hooks and the validate methods all return an empty list, so a
            // bulk save of cost breakdowns never reports a broken rule from this class.
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the after database insert.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the after database update.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the before database delete.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the before database insert.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Runs the before database update.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // Insert, Update and Delete pass straight to the base bulk helpers, and the parent
            // info is forwarded unchanged.
            return this.InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return this.UpdateBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return this.DeleteBulkChanges(entities);
        }

        /// <summary>
        /// Validates for database delete.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Validates for database insert.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="entityParentInfoCollection">The entity parent information collection.</param>
        /// <returns>The list of broken rules.</returns>
        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }
    }
}
