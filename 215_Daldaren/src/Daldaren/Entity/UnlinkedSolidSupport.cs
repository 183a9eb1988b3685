using System;
using System.Drawing;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Support;
using Lormenix.Design;

// A support of a solid member as its elevation view shows it (parts 087 and 204), which no part
// holds: written from its callers.
namespace Daldaren.Entity
{
    /// <summary>
    /// A support under a solid member in its elevation view: a block under the member over the
    /// length the support bears on, numbered, with its design when the member has been designed.
    /// </summary>
    public class UnlinkedSolidSupport : EntityBase, IDraw
    {
        public UnlinkedSolidSupport(IMemberConnection connection, ISupport support, PolygonN solidPolygon, string label, SupportSolution solution)
        {
            Connection = connection;
            Support = support;
            SolidPolygon = solidPolygon;
            Label = label;
            Solution = solution;
        }

        public IMemberConnection Connection { get; }

        public ISupport Support { get; }

        /// <summary>
        /// The member's elevation outline the support is drawn under.
        /// </summary>
        public PolygonN SolidPolygon { get; }

        public string Label { get; }

        /// <summary>
        /// The support's design, or null when the member has not been designed.
        /// </summary>
        public SupportSolution Solution { get; }

        public override string EntityName
        {
            get { return Label; }
        }

        public override string EntityTypeName
        {
            get { return "Support"; }
        }

        /// <summary>
        /// The block under the member, as high as half the member is deep, between the begin and
        /// end of the connection.
        /// </summary>
        public PolygonN SupportPolygon
        {
            get
            {
                float bottom = SolidPolygon.Bottom();
                float height = 0.5f * (SolidPolygon.Top() - bottom);
                float begin = Math.Min(Connection.GetBegPoint().X, Connection.GetEndPoint().X);
                float end = Math.Max(Connection.GetBegPoint().X, Connection.GetEndPoint().X);
                return new PolygonN(new FPoint(begin, bottom - height), new FPoint(begin, bottom), new FPoint(end, bottom), new FPoint(end, bottom - height));
            }
        }

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            var buffer = new DrawingBuffer();
            if (viewType != ViewType.Elevation)
                return buffer;

            Mask mask = Types.MaskDetail(FamilyType.SolidDesignEngine, SolidDesignEngineLinearFramingLineIDs.Supports);
            var group = new GroupPrimitive(ID, Primitive.VisibilityCheckType.OrMask);
            PolygonN polygon = SupportPolygon;
            group.Primitives.Add(new PolyLine(mask, polygon) { FillMask = mask });
            float height = polygon.Top() - polygon.Bottom();
            var location = new PointF(0.5f * (polygon.Left() + polygon.Right()), polygon.Bottom() - 0.5f * height);
            string text = Solution == null ? Label : Label + (Solution.Pass ? string.Empty : " !");
            group.Primitives.Add(new TextString(mask, 0.5f * height, location, text, 0f, FontStyle.Regular, Daldaren.Shared.DisplayProperties.TextJustificationStyles.Center, true, TextString.DefaultFontName));
            group.SetMaskFromPrimitives();
            buffer.Add(group);
            return buffer;
        }
    }
}
