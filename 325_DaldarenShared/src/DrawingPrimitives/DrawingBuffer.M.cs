using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A drawing is a sequence of its primitives (it adds and walks them already), so it can be
    /// written as a list of them (part 204's plates hand out a drawing of one group so).
    /// </summary>
    public partial class DrawingBuffer : IEnumerable<Primitive>
    {
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
