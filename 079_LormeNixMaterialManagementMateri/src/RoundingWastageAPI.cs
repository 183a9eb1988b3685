using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.EntityTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessManagers.RoundingWastage;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Singleton facade for rounding, wastage and cost wastage lookups; reached through Instance
    /// only.
    /// </summary>
    public class RoundingWastageAPI
    {
        #region Fields

        private static readonly RoundingWastageAPI _instance = new RoundingWastageAPI();
        private readonly MaterialApi _materialApi;

        #endregion

        #region Constructor

        private RoundingWastageAPI()
        {
            _materialApi = MaterialApi.Instance;
        }

        #endregion

        #region Properties

        internal static RoundingWastageAPI Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the list of length and quantity based rounding and wastage schemes for the given organization.
        /// </summary>
        /// <param name="roundingWastageSchemeType">The rounding and wastage type.</param>
        /// <param name="org">The organization.</param>
        /// <returns>A list of length or quantity based length and wastage schemes for the given organization.</returns>
        public IList<IRoundingWastageScheme> GetRoundingWastageSchemes(MaterialSchemeType roundingWastageSchemeType, IOrganization org)
        {
            EntityCollection<RoundingWastageScheme> schemes = new EntityCollection<RoundingWastageScheme>();
            IConfigurationBlock configurationBlock = _materialApi.GetCostingConfigurationBlock(org);
            // With no costing configuration block for the organization, an empty list is returned.
            if (configurationBlock != null)
            {
                RoundingWastageSchemeManagerBC.GetByParent(configurationBlock, schemes);
            }

            // The returned scheme list might not be guarenteed to be the correct type
            return schemes.Where(scheme => (scheme.SchemeType).Equals(roundingWastageSchemeType)).Cast<IRoundingWastageScheme>().ToList();
        }

        /// <summary>
        /// Gets the <see cref="RoundingWastageSchemeModel"/>s in the block with the given id.
        /// </summary>
        /// <param name="blockId">The block Id</param>
        /// <returns></returns>
        public IEnumerable<IRoundingWastageScheme> GetRoundingWastageSchemeModels(Guid blockId)
        {
            return RoundingWastageSchemeManagerBC.GetRoundingWastageSchemeModelByBlock(blockId);
        }

        /// <summary>
        /// Gets the list of the length based rounding and wastage rules of the given scheme.
        /// </summary>
        /// <param name="scheme">The length rounding and wastage scheme.</param>
        /// <returns>A list of rounding and wastage scheme.</returns>
        public IList<ILengthRoundingWastageRule> GetRoundingWastageRules(RoundingWastageScheme scheme)
        {
            // scheme must not be null, since its Id is read straight away.
            return DataModel.Instance.LengthConsumptionRuleCache.GetByParent(scheme.Id)
                .Select(r => r.Entity)
                .ToList<ILengthRoundingWastageRule>();

        }

		/// <summary>
		/// Returns the model corresponding to the query.
		/// </summary>
		/// <param name="length">The length.</param>
		/// <param name="trussTypeID">The truss type</param>
		/// <param name="memberType">The member type</param>
		/// <param name="applicationCategoriesID">Application categories ID</param>
		/// <param name="materialCategoriesID">Material Categories ID</param>
		/// <param name="scheme">The length rounding and wastage scheme to use</param>
		/// <returns></returns>
		public ILengthRoundingWastageRule GetLengthRoundingWastageRule(float length, Guid trussTypeID, EntityTypeMember memberType, Guid applicationCategoriesID, Guid materialCategoriesID, LengthRoundingWastageScheme scheme)
        {
            // A missing scheme gives null instead of a rule.
            if (scheme == null)
            {
                return null;
            }

            return LengthRoundingWastageRuleManagerBC.GetRoundingWastageRule(length, trussTypeID, memberType, applicationCategoriesID, materialCategoriesID, scheme.LengthRoundingWastageRules);
        }

        /// <summary>
        /// Returns the model corresponding to the query.
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="trussTypeID">The truss type</param>
        /// <param name="memberType">The member type</param>
        /// <param name="applicationCategoriesID">Application categories ID</param>
        /// <param name="materialCategoriesID">Material Categories ID</param>
        /// <param name="schemeId">The Id of length rounding and wastage scheme to use</param>
        /// <returns></returns>
        public ILengthRoundingWastageRule GetLengthRoundingWastageRule(float length, Guid trussTypeID, EntityTypeMember memberType, Guid applicationCategoriesID, Guid materialCategoriesID, Guid schemeId)
        {
            LengthRoundingWastageScheme scheme = null;
            // Guid.Empty, or an id that does not belong to a length scheme, leads to a null scheme
            // and so to a null rule.
            if (schemeId != Guid.Empty)
            {
                scheme = RoundingWastageSchemeManagerBC.Get(schemeId) as LengthRoundingWastageScheme;
            }

            return GetLengthRoundingWastageRule(length, trussTypeID, memberType, applicationCategoriesID, materialCategoriesID, scheme);
        }

        /// <summary>
        /// Returns the first rule that matches the rules passed in.  
        /// </summary>
        /// <param name="schemesID">The scheme Id</param>
        /// <param name="materialsID">The material Id</param>
        /// <param name="applicationCategoriesID">The application category Id</param>
        /// <returns></returns>
        public IQuantityRoundingWastageRule GetQuantityRoundingWastageRule(Guid schemesID, Guid materialsID, Guid? applicationCategoriesID)
        {
            // An id that is not a quantity scheme gives null here; that null scheme is still
            // passed on to the rule lookup.
            QuantityRoundingWastageScheme scheme = RoundingWastageSchemeManagerBC.Get(schemesID) as QuantityRoundingWastageScheme;

            return QuantityRoundingWastageRuleManagerBC.GetQuantityRoundingWastageRule(scheme, materialsID, applicationCategoriesID);
        }

        /// <summary>
        /// Gets the quantity wastage.
        /// </summary>
        /// <param name="schemesID"></param>
        /// <param name="materialsID"></param>
        /// <param name="applicationCategoriesID"></param>
        /// <param name="calculatedQuantity"></param>
        /// <returns></returns>
        public float GetWastageQuantity(Guid schemesID, Guid materialsID, Guid? applicationCategoriesID, float calculatedQuantity)
        {
            IQuantityRoundingWastageRule quantityRoundingWastageRule = GetQuantityRoundingWastageRule(schemesID, materialsID, applicationCategoriesID);
            return QuantityRoundingWastageRuleManagerBC.GetWastageQuantity(quantityRoundingWastageRule, calculatedQuantity);
        }

		/// <summary>
		/// Returns the first C cost rule that matches the rules passed in or null.
		/// </summary>
		/// <param name="schemesId">The scheme Id.</param>
		/// <param name="productType">The material product type associated with the assemblies on which the cost is calcualted.</param>
		/// <param name="materialCategoriesId">The material cateory for the material that is being costed.</param>
		/// <returns></returns>
		public ICostWastageRule GetCostWastageRule(Guid schemesId, CostConsumptionProductTypeEnum productType, Guid materialCategoriesId)
        {
            // An empty scheme id means no cost wastage applies, and null is returned without a
            // lookup.
            if (schemesId == Guid.Empty) 
            {
                return null;
            }
            CostWastageScheme scheme = RoundingWastageSchemeManagerBC.Get(schemesId) as CostWastageScheme;

            return CostWastageRuleManagerBC.GetCostWastageRule(scheme, productType, materialCategoriesId);
        }


        /// <summary>
        /// Gets the cost wastage adjusted cost.
        /// </summary>
        /// <param name="schemesId">The scheme Id to use when adjusting cost</param>
        /// <param name="productType">The product type</param>
        /// <param name="materialCategoriesId">The material category</param>
        /// <param name="originalCost">The original cost</param>
        /// <returns>Percentage of cost the original cost should be adjusted by.</returns>
        public float GetCostWastageAdjustedCost(Guid schemesId, CostConsumptionProductTypeEnum productType, Guid materialCategoriesId, float originalCost)
        {
            ICostWastageRule costWastageRule = GetCostWastageRule(schemesId, productType, materialCategoriesId);
            // The rule may be null when no scheme or rule matches; that null is passed to the
            // adjustment call.
            return CostWastageRuleManagerBC.GetCostWastageAdjustedCost(costWastageRule, originalCost);
        }

        /// <summary>
        /// Invalidates all the data in this API
        /// </summary>
        public void Invalidate()
        {
        }
        #endregion
    }
}
