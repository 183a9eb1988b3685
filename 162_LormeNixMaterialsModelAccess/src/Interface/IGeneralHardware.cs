/*
 * A hardware material with series and weight whose hardware type can be set as well as read.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IGeneralHardware : IMaterial, ISimpleProduct, IMaterialProduct, IHasSeries, IHasWeight
    {
        GeneralHardwareType GeneralHardwareType { get; set; }
    }
}
