/*
 * Building rigidity classification: flexible (0) or rigid (1).
 */
namespace LormeNix.Serialization.Truss
{
    public enum BuildingRigidityClassification
    {
        Flexible,
        Rigid
    }
}
