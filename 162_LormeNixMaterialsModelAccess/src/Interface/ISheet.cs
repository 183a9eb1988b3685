/*
 * A sheet extends the flat material with length, area, nominals and grade, plus a sheet product
 * type.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ISheet : IFlat, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasThickness, IHasLength, IHasArea, IHasNominals, IHasGrade
    {
        SheetProductType ProductType { get; }
    }
}
