using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        /// <summary>
        /// The drawing's primitives of the type (or derived from it), those inside groups too when
        /// recursive (part 204's wall reads its brickwork's faces so).
        /// </summary>
        public IEnumerable<T> GetAllPrimitivesOfType<T>(bool recursive) where T : Primitive
        {
            return Primitives.GetAllPrimitivesOfType(typeof(T), recursive).Cast<T>();
        }
    }
}
