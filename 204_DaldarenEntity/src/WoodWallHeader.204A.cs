using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The wood wall header as a designable member: whether it is designed (and shown in its
    /// elevation), and its span and supports for its unbraced lengths.
    /// </summary>
    public partial class WoodWallHeader : IBracedSpanMember
    {
        /// <summary>
        /// Whether the header is designed: its material is a design material with a product
        /// chosen, and it gives a horizontal member problem.
        /// </summary>
        public bool IsDesignableMember
        {
            get { return DesignMaterial != null && DesignMaterial.SelectedDesignMaterial != null && MPHorizontal != null; }
        }

        /// <summary>The header's length along its span: the width of its elevation outline.</summary>
        float IBracedSpanMember.SpanLength
        {
            get
            {
                PolygonN poly = ElevationPoly;
                return poly == null ? 0f : poly.Right() - poly.Left();
            }
        }

        /// <summary>Where each active support of the header's member problem begins and ends along
        /// its span (the member problem measures from the header's left end).</summary>
        IEnumerable<PointF> IBracedSpanMember.SupportExtents
        {
            get
            {
                if (MPHorizontal == null)
                    return Enumerable.Empty<PointF>();
                return MPHorizontal.GetSupports().Where(support => support.Active)
                    .Select(support => new PointF(support.GetBegPoint().X, support.GetEndPoint().X)).ToList();
            }
        }
    }
}
