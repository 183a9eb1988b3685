/*
 * Boundary conditions with explicit values: None -1, Rigid 0, Pin 1, SemiRigid 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BoundaryCondition
    {
        None = -1,
        Rigid = 0,
        Pin = 1,
        SemiRigid = 2,
    }
}
