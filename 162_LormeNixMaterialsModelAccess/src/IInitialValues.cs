/*
 * Holds two settable Guid identifiers: a block ID and a material category ID.
 */
using System;

namespace LormeNix.Materials.ModelAccess
{
    public interface IInitialValues
    {
        Guid BlockID { get; set; }
        Guid MaterialCategoryID { get; set; }
    }
}
