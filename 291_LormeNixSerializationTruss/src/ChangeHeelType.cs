/*
 * Kinds of heel change, from CT_GEOMETRY (0) to CT_MDSM_SLIDER (4).
 */
namespace LormeNix.Serialization.Truss
{
    public enum ChangeHeelType
    {
        CT_GEOMETRY,
        CT_PLATE_INCR,
        CT_PLATE_ADD,
        CT_DESIGN_RQST,
        CT_MDSM_SLIDER,
    };
}
