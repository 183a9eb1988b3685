/*
 * Supplies what pricing needs about one item: its identity, item type, name, manual category and
 * pricing record, its quantity, volume and lineal length, and two type strings returned by
 * methods.
 */
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing
{
    public interface IPricingContextProvider
    {
        Guid Id { get; }

        ItemAndPieceType ItemType { get; }

        string Name { get; }

        string ManualCategory { get; }

        IPricingRecord Pricing { get; }

        /// <summary>
        /// Quantity and volume are float, while lineal length is double.
        /// </summary>
        float TotalQuantity { get; }

        float NominalVolume { get; }

        double LinealLength { get; }

        string GetTrussType();

        string GetItemType();
    }
}
