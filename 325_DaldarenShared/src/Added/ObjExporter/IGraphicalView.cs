using System.Collections.Generic;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// A view that draws primitives (part 020's drawing views): what it shows and how it decides.
    /// </summary>
    public interface IGraphicalView
    {
        VisibilityChecker ViewVisibilityChecker { get; }

        IEnumerable<Primitive> GetActiveDrawingPrimitives();
    }
}
