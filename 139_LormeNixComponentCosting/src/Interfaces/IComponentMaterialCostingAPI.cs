using LormeNix.Common.BusinessEntities;
using LormeNix.EntityTypes;
using LormeNix.Integration.FramingModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;

namespace LormeNix.ComponentCosting.Interfaces
{
    /// <summary>
    /// API definition for Material Costing.
    /// </summary>
    public interface IComponentMaterialCostingAPI
    {
        #region PUBLIC METHODS

        /// <summary>
        /// Uses the same resolution order from Repositories to retrieve material cost categories for the selected <paramref name="facilityId"/>
        /// Absence of cost categories in all setup facility resolution chain will result in an empty list of <see cref="IdValuePair"/>.
        /// </summary>
        /// <param name="facilityId"></param>
        IEnumerable<IdValuePair> GetMaterialCostCategories(Guid facilityId);

        /// <summary>
        /// API method to calculate and return cost of truss passed as parameter in the specified inputs.
        /// </summary>
        /// <param name="truss">The truss for which cost needs to be calculated.</param>
        /// <param name="facilityId">ID of Facility.</param>
        /// <param name="date">Date for which cost needs to be calculated which will be used for material pricing lookup.</param>
        /// <param name="materialCostCategoryId">ID of material cost category which contains all the material costing properties related to truss cost calculation.</param>
        /// <param name="lengthRoundingSchemeId">ID of length rounding scheme.</param>
        /// <param name="costWastageSchemeId">ID of cost wastage scheme.</param>
        /// <returns>Calculated truss cost.</returns>
        decimal GetMaterialCost(ITruss truss, Guid facilityId, DateTime date, Guid materialCostCategoryId = default, Guid lengthRoundingSchemeId = default, Guid costWastageSchemeId = default);

        /// <summary>
        /// Get material cost
        /// </summary>
        /// <param name="woodWall">The wood wall<see cref="IWoodWall"/></param>
        /// <param name="facilityId">The facility id<see cref="Guid"/></param>
        /// <param name="date">The date<see cref="DateTime"/></param>
        /// <param name="materialCostCategoryId">The material cost category id<see cref="Guid"/></param>
        /// <param name="lengthRoundingSchemeId">The length rounding scheme id<see cref="Guid"/></param>
        /// <param name="costWastageSchemeId">The cost wastage scheme id<see cref="Guid"/></param>
        /// <returns>Calculated wall cost.</returns>
        decimal GetMaterialCost(IWoodWall woodWall, Guid facilityId, DateTime date, Guid materialCostCategoryId = default, Guid lengthRoundingSchemeId = default, Guid costWastageSchemeId = default);

        /// <summary>
        /// The GetLengthRuleForMember <see cref="LengthConsumptionRuleHandle"/>
        /// </summary>
        /// <param name="memberType">The memberType <see cref="EntityTypeMember"/></param>
        /// <param name="entityTypeId">The entityTypeId <see cref="Guid"/></param>
        /// <param name="applicationCategoryId">The applicationCategoryId<see cref="Guid"/></param>
        /// <param name="materialCategoryId">The materialCategoryId<see cref="Guid"/></param>
        /// <param name="roundingWastageSchemeId">The roundingWastageSchemeId<see cref="Guid"/></param>
        /// <param name="actualLength">The actualLength<see cref="float"/></param>
        LengthConsumptionRuleHandle GetLengthRuleForMember(EntityTypeMember memberType, Guid entityTypeId, Guid applicationCategoryId, Guid materialCategoryId, Guid roundingWastageSchemeId, float actualLength);

        /// <summary>
        /// Method to get cost length for given truss member.
        /// </summary>
        /// <param name="materialCostCategory">Substitution for the truss that is being costed. See <see cref="CostCategoryHandle"/>.</param>
        /// <param name="usage">Member's stock length usage type. See <see cref="Usage"/>.</param>
        /// <param name="materialKey">MaterialKey for the truss member. For more information see, <see cref="MaterialKey"/>.</param>
        /// <param name="actualLength">The actual length of the truss member in Imperial (Inches) units.</param>
        /// <param name="useAlternateLengthCost">True if cost should use alternate length costs.</param>
        /// <param name="lengthRule">Length consumption rule. <see cref="LengthConsumptionRuleHandle"/>.</param>
        /// <returns>Calculated cost length for the truss.</returns>
        float GetCostLengthForMember(CostCategoryHandle materialCostCategory, Usage usage, MaterialKey materialKey, float actualLength,
                                     bool useAlternateLengthCost, LengthConsumptionRuleHandle lengthRule);

        /// <summary>
        /// Gets the cost length for a member
        /// </summary>
        /// <param name="materialCostCategory">The substitution to cost by <see cref="CostCategoryHandle"/></param>
        /// <param name="usage">The member's stock length usage <see cref="StockLengthUsageTypes"/></param>
        /// <param name="materialKey">The material key for the member <see cref="MaterialKey"/></param>
        /// <param name="actualLength">The actual length in inch</param>
        /// <param name="useAlternateLengthCost">True if cost should use alternate length costs</param>
        /// <param name="lengthRule">The length consumption rule <see cref="LengthConsumptionRuleHandle"/></param>
        float GetCostLengthForMember(CostCategoryHandle materialCostCategory, StockLengthUsageTypes usage, MaterialKey materialKey, float actualLength,
                                     bool useAlternateLengthCost, LengthConsumptionRuleHandle lengthRule);

        #endregion PUBLIC METHODS
    }
}
