/*
 * Manages labor cost schemes inside configuration blocks. It covers name validation on insert and
 * update, creation under a ConfigurationBlock parent, custom functions for uniqueness and
 * facility-based availability, and block-level copy, delete and dependency updates through
 * LaborCostSchemeDAC. GetLaborCostSchemesByConfigurationBlock assembles full schemes by asking the
 * LaborCostSchemeFacility, LaborCostSchemeCategory and LaborCostCategory components, resolved
 * through BCMapper with the same DataContext, for each scheme's children. Static helpers edit a
 * scheme's facility collection and test its category collections without an instance.
 */
namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Administration.BusinessEntities;
	using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
	using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
	using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
	using LormeNix.Administration.Resources;
    using LormeNix.Common;
    using LormeNix.Common.BusinessEntities.ManufactureConfiguration.Process;
    using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
    using LormeNix.Common.ConfigurationBlockComponent;
    using LormeNix.Infrastructure.BC;
	using LormeNix.Infrastructure.DAC;
	using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Foundation.Validation;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

    public class LaborCostSchemeBC : RootEntityBC<LaborCostScheme>, IElementDependency, IAssociatesProviderBC
	{
		public enum CustomFunction
		{
			/// <summary>
			/// parameters[0]= LaborCostScheme.Id
			/// return: true or false, if Labor Cost Scheme is being currently used in Master of Materials Costs
			/// </summary>
			IsLaborCostSchemeInUse,

			/// <summary>
			/// parameters[0]= BaseEntity ( LaborCostScheme)
			/// return: List<BrokenRule>, if Labor Cost Scheme Name is unique
			/// </summary>
			IsLaborCostSchemeUnique,

            /// <summary>
            /// Gets available Labor Cost Schemes based on facility associated with labors.
            /// parameters[0]= Facility Id
            /// return: Tuple<Guid, string, bool> list( containing available labor cost schemes Id and Name )
            /// </summary>
            GetAvailableLaborCostSchemes
		}

		/// <summary>
		/// Insert and update share IsNameUnique, so an empty name or a duplicate within the block
		/// produces rules for both.
		/// </summary>
		public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
		{
			return this.IsNameUnique(entity);
		}

		public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
		{
			return this.IsNameUnique(entity);
		}

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            LaborCostScheme scheme = null;
            // Only a ConfigurationBlock parent yields a scheme; any other parent, or null, returns
            // null. Both the navigation property and the block id are set on the new scheme.
            ConfigurationBlock configurationBlock = parent as ConfigurationBlock;
            if (configurationBlock != null)
            {
                scheme = new LaborCostScheme();
                scheme.ConfigurationBlock = configurationBlock;
                scheme.ConfigurationBlockId = configurationBlock.Id;
            }

            return scheme;
        }

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Rejects enums other than CustomFunction before the cast to the typed overload.
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;

            // IsLaborCostSchemeUnique returns the broken-rule list, not a bool, while
            // GetAvailableLaborCostSchemes returns the DAC's tuples for the facility id. Functions
            // without a case go to VerifyNotImplementedFunction and return null.
            switch (customFunction)
            {
                case CustomFunction.IsLaborCostSchemeUnique:
                    this.VerifyParameters<BaseEntity>(customFunction, parameters);
                    returnValue = this.IsNameUnique((BaseEntity)parameters[0]);
                    break;
                case CustomFunction.GetAvailableLaborCostSchemes:
                    this.VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = this.GetAvailableLaborCostSchemes((Guid)parameters[0]);
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Stamps the facility with the scheme's Id before adding it, so the child points at its
        /// owner. The return is always null, so no rule ever comes back.
        /// </summary>
        public static BrokenRule AddCostSchemeFacility(LaborCostScheme costScheme, LaborCostSchemeFacility costSchemeFacility)
        {
            costSchemeFacility.LaborCostSchemeId = costScheme.Id;
            costScheme.LaborCostSchemeFacilitiesCollection.Add(costSchemeFacility);

            return null;
        }

        /// <summary>
        /// Removal is delegated to BCHelper.RemoveEntityFromCollection, and the return is always
        /// null.
        /// </summary>
        public static BrokenRule RemoveCostSchemeFacility(LaborCostScheme costScheme, LaborCostSchemeFacility costSchemeFacility)
        {
            BCHelper.RemoveEntityFromCollection(costScheme.LaborCostSchemeFacilitiesCollection, costSchemeFacility);
            return null;
        }

        public static bool DoesLaborCostSchemeContainsLaborCostCategories(LaborCostScheme costScheme)
        {
            bool doesLaborCostSchemeContainsLaborCostCategories = false;
            // True as soon as any one of the floor, panel, roof or manufactured category
            // collections has an entry; for example, a scheme with only roof categories returns
            // true.
            if (costScheme.CostSchemeCategoriesForFloor.Count > 0 ||
                costScheme.CostSchemeCategoriesForPanel.Count > 0 ||
                costScheme.CostSchemeCategoriesForRoof.Count > 0 ||
                costScheme.CostSchemeCategoriesForManufactured.Count > 0)
            {
                doesLaborCostSchemeContainsLaborCostCategories = true;
            }

            return doesLaborCostSchemeContainsLaborCostCategories;
        }

        internal IList<BrokenRule> CopyLaborCostSchemesToNewBlock(IConfigurationBlock newBlock, IConfigurationBlock parentBlock)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // The DAC reports success as a bool. A false result becomes a single resource-based
            // rule; otherwise the returned list is empty.
            if (!MyDAC.CopyLaborCostSchemesToNewBlock(newBlock.Id, parentBlock.Id))
            {
                brokenRules.Add(new BrokenRule(Resource.ConfigurationBlock_CannotCopy_LaborCostSchemes));
            }

            return brokenRules;
        }

        internal IList<BrokenRule> DeleteLaborCostSchemesFromBlock(IConfigurationBlock block)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // Follows the same pattern as the copy: one rule on failure, an empty list on success.
            if (!MyDAC.DeleteLaborCostSchemesFromBlock(block.Id))
            {
                brokenRules.Add(new BrokenRule(Resource.ConfigurationBlock_CannotDelete_LaborCostSchemes));
            }

            return brokenRules;
        }

        internal List<LaborCostScheme> GetLaborCostSchemesByConfigurationBlock(Guid blockId)
        {

            List<LaborCostScheme> laborCostSchemes = new List<LaborCostScheme>();
            // An empty block id returns an empty list, not null, without touching the data layer.
            if (blockId != Guid.Empty)
            {
                // Each scheme is loaded by id, then filled with its facilities and categories
                // before it is added to the result.
                Guid[] ids = DAC.GetIdsByParent(typeof(ConfigurationBlock), blockId);
                foreach (Guid id in ids)
                {
                    LaborCostScheme laborCostScheme = DAC.Get(id) as LaborCostScheme;

                        // Facilities
                        LaborCostSchemeFacilityBC facilityBC
                            = BCMapper.Instance.GetBC(this.DataContext,
                                                        typeof(LaborCostSchemeFacility).Name) as LaborCostSchemeFacilityBC;

                        if (facilityBC != null)
                        {
                            // Facility children are looked up by the scheme's runtime type and id,
                            // and each one is loaded and added to the scheme's facility
                            // collection.
                            Guid[] facilityIds = facilityBC.GetIdsByParent(laborCostScheme.GetType(), laborCostScheme.Id);
                            if (ids != null && ids.Length > 0)
                            {
                                foreach (Guid facId in facilityIds)
                                {
                                    laborCostScheme.LaborCostSchemeFacilitiesCollection.Add(facilityBC.Get(facId) as LaborCostSchemeFacility);
                                }
                            }
                        }

                        // Category
                        LaborCostSchemeCategoryBC laborCategoryBC
                            = BCMapper.Instance.GetBC(this.DataContext,
                                                        typeof(LaborCostSchemeCategory).Name) as LaborCostSchemeCategoryBC;
                        if (laborCategoryBC != null)
                        {
                            // Categories are fetched by parent as an array; a result that is not a
                            // LaborCostSchemeCategory[] leaves the category collection untouched.
                            LaborCostSchemeCategory[] laborCostSchemeCategories
                                = laborCategoryBC.GetByParent(typeof(LaborCostScheme), laborCostScheme.Id) as LaborCostSchemeCategory[];
                            if (laborCostSchemeCategories != null)
                            {
                                LaborCostCategoryBC categoryBC
                                    = BCMapper.Instance.GetBC(this.DataContext,
                                                                typeof(LaborCostCategory).Name) as LaborCostCategoryBC;
                                // After the loop, the collection is cast to
                                // OrderedEntityCollection and sorted, so categories come back in
                                // its order rather than in fetch order.
                                foreach (LaborCostSchemeCategory category in laborCostSchemeCategories)
                                {
                                    // Each category gets its LaborCostCategory resolved by
                                    // LaborCostCategoriesId before it is added.
                                    category.LaborCostCategory
                                        = categoryBC.Get(category.LaborCostCategoriesId) as LaborCostCategory;
                                    laborCostScheme.CostSchemeCategoriesCollection.Add(category);
                                }

                                (laborCostScheme.CostSchemeCategoriesCollection as OrderedEntityCollection<LaborCostSchemeCategory>).Sort();
                            }
                        }

                        //Add labor cost scheme here
                        laborCostSchemes.Add(laborCostScheme);
                }
            }

            return laborCostSchemes;
        }

        public IList<BrokenRule> UpdateElementDependency(IConfigurationBlock block,
                                                                Type blockElementType,
                                                                Guid oldId,
                                                                Guid newId)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                // Replaces oldId with newId for the block in the DAC. A thrown exception is passed
                // to HandleException and becomes a rule only if that returns one; otherwise it is
                // swallowed and the list is empty.
                MyDAC.UpdateElementDependency(block.Id, oldId, newId);
            }
            catch (Exception ex)
            {
                BrokenRule rule = HandleException(ex);
                if (rule != null)
                {
                    brokenRules.Add(rule);
                }
            }

            return brokenRules;
        }

        private List<BrokenRule> IsNameUnique(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            LaborCostScheme costScheme = entity as LaborCostScheme;
            if (costScheme != null)
            {
                // Both checks run independently: an empty name adds the blank-name rule and the
                // DAC uniqueness check still runs, so one entity can get two rules.
                if (string.IsNullOrEmpty(costScheme.Name))
                {
                    brokenRules.Add(new BrokenRule(Resource.LaborCostScheme_LaborCostSchemeNameNoBlankMsg));
                }

                // The scheme's own Id is passed along with the name and block id, and uniqueness
                // is scoped to that block.
                if (!MyDAC.IsCostSchemeNameUnique(costScheme.Id, costScheme.Name, costScheme.ConfigurationBlockId))
                {
                    brokenRules.Add(new BrokenRule(Resource.LaborCostScheme_LaborCostSchemeNameUniqueMsg));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Returns a list of available and selected labor cost schemes.
        /// </summary>
        /// <param name="facilityId"></param>
        /// <returns></returns>
        private IEnumerable<Tuple<Guid, string, bool>> GetAvailableLaborCostSchemes(Guid facilityId)
        {
            return MyDAC.GetAvailableLaborCostSchemes(facilityId);
        }

        /// <summary>
        /// Unchecked cast of the inherited DAC; GetPropertiesOfAssociate casts the same way inline.
        /// </summary>
        private LaborCostSchemeDAC MyDAC { get { return (LaborCostSchemeDAC)DAC; } }

	    #region Override Methods

	    /// <summary>
	    /// Ignores masterContainerType and always names LaborCostScheme itself as the parent type.
	    /// </summary>
	    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(LaborCostScheme) };
	    }

        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
	    {
            
            // Project and Structure owners get the production-group scheme names; every other
            // owner type gets id and name pairs.
            if (ownerType == typeof(Project)
                || ownerType == typeof(Structure))
            {
                return ((LaborCostSchemeDAC)DAC).GetLaborCostSchemeNamesForProductionGroups(dataReader);
            }

	        return ((LaborCostSchemeDAC) DAC).GetCostSchemesIdAndName(dataReader);
	    }

        #endregion
    }
}
