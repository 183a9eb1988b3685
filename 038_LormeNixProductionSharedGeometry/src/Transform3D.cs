namespace LormeNix.ProductionShared.Geometry
{
    public class Transform3D
    {
    }
}
