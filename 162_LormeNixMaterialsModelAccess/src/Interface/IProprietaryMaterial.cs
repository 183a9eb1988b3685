/*
 * Marks a material as proprietary by exposing its manufacturer id.
 */
using System;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IProprietaryMaterial
    {
        Guid ManufacturerId { get; }
    }
}
