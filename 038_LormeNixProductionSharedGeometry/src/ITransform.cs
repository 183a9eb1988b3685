namespace LormeNix.ProductionShared.Geometry
{
    public interface ITransform
    {
    }

    public interface IMatrix
    {
    }
}
