// The vector scaled by a number, which part 215's plan view truss indicator reads (written from
// that caller).
namespace Daldaren.Shared
{
    public partial struct Vector2DStruct
    {
        /// <summary>
        /// The vector with both its parts multiplied by the factor.
        /// </summary>
        public static Vector2DStruct Scale(Vector2DStruct vector, float factor)
        {
            return new Vector2DStruct(vector.X * factor, vector.Y * factor);
        }
    }
}
