// The conversion of a surface point to the geometry's point that part 190's input reads.
namespace Daldaren.Shared
{
    public partial struct Vector2DStruct
    {
        public static implicit operator Daldaren.Geometry.FPoint(Vector2DStruct v)
        {
            return new Daldaren.Geometry.FPoint(v.X, v.Y);
        }
    }
}
