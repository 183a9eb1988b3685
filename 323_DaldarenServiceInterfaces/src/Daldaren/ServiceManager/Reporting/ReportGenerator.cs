using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FabricationView;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Foundation.Utilities.Collections;

// The member design report's pictures (part 186's member problem, linear and wall design queries
// make them), which no part holds: written from those callers, the report metafile data of part 204's
// wall and the late drawing changes of the fabrication view entities.
namespace Daldaren.ServiceManager.Reporting
{
    /// <summary>
    /// Makes the drawings a member report shows: the member's elevation, with, for a wall design
    /// report, only the members of the design grouping and the analysis joints marked.
    /// </summary>
    public static class ReportGenerator
    {
        /// <summary>The folder the member reports' pictures are written under.</summary>
        public const string MemberReportMetafileFolderName = "MemberReports";

        /// <summary>The radius of an analysis joint's mark, and the height of its number.</summary>
        private const float JointMarkSize = 2f;

        /// <summary>
        /// The member's report picture: the elevation drawing of each wall member to draw when the
        /// arguments name them (else, or when none of them draws, the entity's own elevation), and a
        /// circle with its number at each analysis joint the arguments give.
        /// </summary>
        public static DrawingBuffer CreateMemberDrawingBuffer(IEntity entity, MemberReportArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            if (args != null && args.WallMembersToDraw != null)
            {
                foreach (LormeNix.ModeledWall.IModeledWallMember member in args.WallMembersToDraw)
                {
                    IDraw drawableMember = member as IDraw;
                    if (drawableMember != null)
                    {
                        AddDrawing(buffer, drawableMember.GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default));
                    }
                }
            }
            if (buffer.Primitives.Count == 0)
            {
                IDraw drawable = entity as IDraw;
                if (drawable != null)
                {
                    AddDrawing(buffer, drawable.GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default));
                }
            }
            if (args != null && args.JointsToDraw != null)
            {
                foreach (KeyValuePair<int, FPoint> joint in args.JointsToDraw)
                {
                    PointF center = new PointF(joint.Value.X, joint.Value.Y);
                    buffer.Primitives.Add(new Circle(Mask.MinusOne, center, JointMarkSize));
                    buffer.Primitives.Add(new TextString(Mask.MinusOne, JointMarkSize, new PointF(center.X + JointMarkSize, center.Y + JointMarkSize), joint.Key.ToString()));
                }
            }
            return buffer;
        }

        /// <summary>
        /// The report pictures of the member, under the member: its elevation, in the member
        /// reports' folder, named after it.
        /// </summary>
        public static MultiMap<IEntity, ReportMetafileData> GetEntitiesMemberReportMetafileData(IMemberReportable reportableEntity, MemberReportArgs args)
        {
            MultiMap<IEntity, ReportMetafileData> result = new MultiMap<IEntity, ReportMetafileData>();
            if (reportableEntity != null)
            {
                DrawingBuffer drawing = CreateMemberDrawingBuffer(reportableEntity, args);
                result.Add(reportableEntity, new ReportMetafileData(ViewType.Elevation, MemberReportMetafileFolderName, reportableEntity.EntityName, drawing, null));
            }
            return result;
        }

        /// <summary>
        /// Lets each entity that changes its drawing after the main drawing pass (a fabrication view
        /// entity) change the groups of its report pictures, as it does its view's drawing.
        /// </summary>
        public static void LateModifyDrawingBuffer(MultiMap<IEntity, ReportMetafileData> metafileDataPerEntity, IJobPortalEx jobPortal)
        {
            if (metafileDataPerEntity == null)
            {
                return;
            }
            foreach (IEntity entity in new List<IEntity>(metafileDataPerEntity.Keys))
            {
                IFabricationViewEntity lateModifier = entity as IFabricationViewEntity;
                if (lateModifier == null)
                {
                    continue;
                }
                foreach (ReportMetafileData data in metafileDataPerEntity.GetValues(entity))
                {
                    if (data.DrawingBuffer == null)
                    {
                        continue;
                    }
                    foreach (Primitive primitive in new List<Primitive>(data.DrawingBuffer.Primitives))
                    {
                        GroupPrimitive group = primitive as GroupPrimitive;
                        if (group != null)
                        {
                            lateModifier.LateModifyDrawingBuffer(group, DrawingBufferArgs.Default);
                        }
                    }
                }
            }
        }

        private static void AddDrawing(DrawingBuffer target, DrawingBuffer drawing)
        {
            if (drawing != null)
            {
                target.AddRange(drawing);
            }
        }
    }
}
