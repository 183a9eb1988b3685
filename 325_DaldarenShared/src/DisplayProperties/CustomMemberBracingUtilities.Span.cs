using System.Collections.Generic;
using System.Drawing;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A member whose unbraced lengths come from its span and its supports (part 204's wood wall
    /// header): its length along the span and, for each active support, where it begins and ends
    /// along the span (X the begin, Y the end).
    /// </summary>
    public interface IBracedSpanMember
    {
        float SpanLength { get; }

        IEnumerable<PointF> SupportExtents { get; }
    }
}
