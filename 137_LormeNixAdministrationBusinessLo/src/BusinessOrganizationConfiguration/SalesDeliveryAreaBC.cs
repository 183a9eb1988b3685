using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.DataAccess.UserManagement;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
	/// <summary>
	/// BusinessComponent class for the Sales Delivery Area.
	/// </summary>
    public class SalesDeliveryAreaBC : ConfigurationBlockItemBC<SalesDeliveryArea>, IAssociatesProviderBC
    {
		#region Fields

		/// <summary>
		/// Determines the jump level to navigate to this form.
		/// </summary>
		/// <remarks>The JumpLevel constants are private as they are not expected to be used outside the application.</remarks>
		private const byte JUMPLEVEL_ONE = 1;
		private const byte JUMPLEVEL_TWO = 2;
        
		#endregion Fields
        
		/// <summary>
        /// Removes the sales people.
        /// </summary>
        /// <param name="salesDeliveryArea">The sales delivery area.</param>
        public static void RemoveSalesPeople(SalesDeliveryArea salesDeliveryArea)
        {
            salesDeliveryArea.GetSalesPeople().Clear();
        }

        /// <summary>
        /// Assigns the sales person.
        /// </summary>
        /// <param name="salesDeliveryArea">The sales delivery area.</param>
        /// <param name="employee">The employee.</param>
        /// <returns></returns>
        public static BrokenRule AssignSalesPerson(SalesDeliveryArea salesDeliveryArea, Employee employee)
        {
            // Duplicates are matched on EmployeeId alone, so assigning an employee already in the
            // area adds nothing. Both paths return null, so callers never get a broken rule here.
            foreach (SalesPerson salesPerson in salesDeliveryArea.SalesPeople)
            {				
                if (salesPerson.EmployeeId == employee.Id)
                {
                    return null;
                }
            }

            // Employee and EmployeeId are both set so the new salesperson carries the object and
            // the key from the start.
            SalesPerson sp = new SalesPerson();
            sp.Employee = employee;
            sp.EmployeeId = employee.Id;
            // The new salesperson is added through GetSalesPeople(), which is also the collection
            // cleared and removed from elsewhere in this class.
            salesDeliveryArea.GetSalesPeople().Add(sp);
            return null;
        }

        /// <summary>
        /// Removes a sales person from sales person collection
        /// </summary>
        /// <param name="salesDeliveryArea">The sales delivery area.</param>
        /// <param name="salesPerson">The sales person.</param>
        public static BrokenRule RemoveSalesPerson(SalesDeliveryArea salesDeliveryArea, SalesPerson salesPerson)
        {
            // Membership is checked on the SalesPeople view before removal. A salesperson that is
            // not in the area gives a generic broken rule instead of a silent no-op.
            if (salesDeliveryArea.SalesPeople.Contains(salesPerson))
            {
                // Removal goes through BCHelper and not a plain List.Remove, so the shared helper
                // decides how the entity leaves the collection.
                BCHelper.RemoveEntityFromCollection(salesDeliveryArea.GetSalesPeople(), salesPerson);
                return null;
            }
            return new BrokenRule(Resource.BrokenRule_BrokenRuleMessageNotDefined);
        }

        #region BC Overrides

        /// <summary>
        /// Creates the entity by parent.
        /// </summary>
        /// <param name="parent">The parent.Pass the Configuration Block Object</param>
        /// <returns></returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            if (parent is ConfigurationBlock)
            {
                SalesDeliveryArea salesDeliveryArea = new SalesDeliveryArea();
                salesDeliveryArea.ConfigurationBlock = (ConfigurationBlock)parent;
                salesDeliveryArea.ConfigurationBlockId = ((ConfigurationBlock)parent).Id;
            }
            return base.CreateEntityByParent(parent);
        }

        /// <summary>
        /// Gets the business rules to check for database insert
        /// </summary>
        /// <returns>A collection of broken rules, otherwise empty list</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            // Insert and update share one rule set, so a new area must pass the same
            // name-uniqueness check as an edited one.
            return ValidateForDatabaseUpdate(entity);
        }

        /// <summary>
        /// Validate for database update, only check for unique name.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> isDuplicate = new List<BrokenRule>();
            // Any entity that is not a SalesDeliveryArea passes with an empty list.
            SalesDeliveryArea tempsalesDeliveryArea = entity as SalesDeliveryArea;
            if (tempsalesDeliveryArea != null)
            {
                if (!IsEntityUnique(tempsalesDeliveryArea))
                {
                   // "Name" is the property the rule is reported against, and the third argument
                   // is a message key, not display text.
                   BrokenRule brokenRule = new BrokenRule(tempsalesDeliveryArea, "Name", "SalesDeliveryArea_Name_Unique");
                   isDuplicate.Add(brokenRule);
                }
            }
            return isDuplicate;
        }

        /// <summary>
        /// Determines whether the specified entity is unique.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>
        ///   <c>true</c> if the specified entity is unique; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsEntityUnique(BaseEntity entity)
        {
            // The default is false, so a null entity, a non-SalesDeliveryArea or an empty
            // ConfigurationBlockId all count as not unique. An area must belong to a block before
            // it can be saved.
            bool isUnique = false;

            SalesDeliveryArea salesDeliveryArea = entity as SalesDeliveryArea;

            if (salesDeliveryArea != null && salesDeliveryArea.ConfigurationBlockId != Guid.Empty)
            {
                // Uniqueness is scoped to the configuration block. The area's own Id is passed,
                // presumably so that saving an area under its current name does not count as a
                // duplicate.
                isUnique = ((SalesDeliveryAreaDAC)this.DAC).IsUniqueSalesDeliveryAreaName(salesDeliveryArea.Id, salesDeliveryArea.Name, salesDeliveryArea.ConfigurationBlockId);
            }
            return isUnique;
        }

        /// <summary>
        /// Loads the areas of one block and fills each with its salespeople. It returns null, not
        /// an empty list, when the DAC is not a SalesDeliveryAreaDAC.
        /// </summary>
        internal List<SalesDeliveryArea> GetSalesDeliveryAreasByConfigurationBlock(Guid blockId)
        {
            SalesDeliveryAreaDAC dAC = this.DAC as SalesDeliveryAreaDAC;
            if (dAC != null)
            {
                List<SalesDeliveryArea> salesDeliveryAreas = dAC.GetSalesDeliveryAreasByConfigurationBlock(blockId);
                foreach (SalesDeliveryArea salesDeliveryArea in salesDeliveryAreas)
                {
                    // The SalesPersonBC is resolved with the same DataContext, so the child reads
                    // share this component's context.
                    SalesPersonBC salesPersonBC = BCMapper.Instance.GetBC(this.DataContext, typeof(SalesPerson).Name) as SalesPersonBC;
                    if (salesPersonBC != null)
                    {
                        // This cast assumes GetByParent returns a SalesPerson array. Any other
                        // array type throws InvalidCastException.
                        SalesPerson[] salesPersons = (SalesPerson[])salesPersonBC.GetByParent(salesDeliveryArea.GetType(),salesDeliveryArea.Id);                        
                        // AddRange appends to what the area already holds, so each area gets one
                        // database round trip.
                        salesDeliveryArea.GetSalesPeople().AddRange(salesPersons);
                    }
                }
                return salesDeliveryAreas;
            }
            return null;
        }

        #endregion Bc Overrides

        #region IAssociatesProviderBC Members

        /// <summary>
        /// For any master container type, only SalesDeliveryArea is reported as the parent of
        /// associated children.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(SalesDeliveryArea) };
        }

        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
        {
            // Turns the current reader row into the area's id and name for the associates
            // provider.
            return ((SalesDeliveryAreaDAC)this.DAC).GetSalesAreaIdAndName(dataReader);            
        }

        #endregion IAssociatesProviderBC Members
    }
}
