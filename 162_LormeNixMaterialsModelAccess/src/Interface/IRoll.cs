/*
 * A roll product with length, width, thickness and weight, a product type and a manufacturer id;
 * it does not extend IMaterial.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IRoll : IHasLength, IHasWidth, IHasThickness, IHasWeight
    {
        RollProductType ProductType { get; }
        Guid ManufacturerId { get; }
    }
}
