using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.ServiceInterfaces.IFCExporter.Walls;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.ServiceInterfaces.IFCExporter
{
    /// <summary>
    /// What the IFC and MCAD exports read of a wall opening's settings: whether it is a door (else
    /// a window), and its rough width and height (part 320's rough opening settings).
    /// </summary>
    public interface IRoughWallOpeningSettings
    {
        bool IsDoor { get; }

        float RoughOpeningWidth { get; }

        float RoughOpeningHeight { get; }
    }

    /// <summary>
    /// A wall opening that gives its hole in its wall's elevation (the common wall's rough opening).
    /// </summary>
    public interface IRoughWallOpeningHole
    {
        PolygonN CalcAbsoluteOpeningHolePolygon(IWall parentWall, bool accountForArch = false);
    }

    public static partial class IFCExportArgsUtilities
    {
        /// <summary>
        /// The opening of a wall as the IFC export shows it: a door or window the size of its
        /// rough opening, whose solid (the hole through the wall, from the assembly's bottom up,
        /// drawn into the group) is its mesh, with the opening assembly's framing as the wall
        /// component that goes with it.
        /// </summary>
        public static WallComponentIFCExportArgs GetRoughWallOpening(IRoughWallOpeningSettings settings, IRoughWallOpeningHole roughOpening,
            WallComponentIFCExportArgs exportArgs, GroupPrimitive parentPrimitive, float bottomHeight, IEntityParent parent)
        {
            OpeningIFCExportArgs opening = new OpeningIFCExportArgs();
            opening.ID = exportArgs.ID;
            opening.Name = exportArgs.Name;
            opening.Mask = exportArgs.Mask;
            opening.VisibleFullMask = exportArgs.VisibleFullMask;
            opening.Color = exportArgs.Color;
            opening.Transform = exportArgs.Transform;
            opening.TypeName = exportArgs.TypeName;
            opening.ElementTypeName = exportArgs.ElementTypeName;
            opening.Material = exportArgs.Material;
            opening.CreationTags.AddRange(exportArgs.CreationTags);
            opening.OpeningType = settings != null && settings.IsDoor ? IfcOpeningType.DOOR : IfcOpeningType.WINDOW;
            opening.OverallWidth = settings == null ? 0f : settings.RoughOpeningWidth;
            opening.OverallHeight = settings == null ? 0f : settings.RoughOpeningHeight;
            opening.WallComponents.Add(exportArgs);
            Solid3D hole = RoughWallOpeningSolid(roughOpening, parent as IWall, bottomHeight, opening.OverallHeight, exportArgs.Mask);
            if (hole != null && parentPrimitive != null)
            {
                parentPrimitive.Primitives.Add(hole);
                opening.Mesh = ProcessPrimitive(parentPrimitive, new Matrix3D());
            }
            else
            {
                opening.Mesh = new Mesh();
            }
            return opening;
        }

        /// <summary>
        /// The hole of the opening through its wall, in the wall's frame (x along the wall, y
        /// across it from its primary face, z up): its run along the wall as its hole in the
        /// elevation gives it, from the bottom height up by its height (the hole's own when no
        /// height is given). Null when the opening or its wall gives no hole.
        /// </summary>
        internal static Solid3D RoughWallOpeningSolid(IRoughWallOpeningHole roughOpening, IWall wall, float bottomHeight, float height, Mask mask)
        {
            if (roughOpening == null || wall == null)
            {
                return null;
            }
            PolygonN hole = roughOpening.CalcAbsoluteOpeningHolePolygon(wall, true);
            if (hole == null || hole.NumPoints < 3)
            {
                return null;
            }
            float left = hole.Points.Min(p => p.X);
            float right = hole.Points.Max(p => p.X);
            if (height <= 0f)
            {
                height = hole.Points.Max(p => p.Y) - hole.Points.Min(p => p.Y);
            }
            float bottom = bottomHeight;
            float top = bottomHeight + height;
            float thickness = wall.Thickness;
            Point3D[] near =
            {
                new Point3D(left, 0f, bottom), new Point3D(right, 0f, bottom), new Point3D(right, 0f, top), new Point3D(left, 0f, top)
            };
            Point3D[] far =
            {
                new Point3D(left, thickness, bottom), new Point3D(right, thickness, bottom), new Point3D(right, thickness, top), new Point3D(left, thickness, top)
            };
            Solid3D solid = new Solid3D(mask);
            solid.AddFace(near);
            solid.AddFace(far.Reverse());
            for (int i = 0; i < 4; i++)
            {
                int j = (i + 1) % 4;
                solid.AddFace(new List<Point3D> { near[i], far[i], far[j], near[j] });
            }
            return solid;
        }

        /// <summary>
        /// The wall at the simple level of detail: the wall itself (its outline, kind and layers)
        /// with its openings only, each a door or window of its size without its framing.
        /// </summary>
        public static WallCollectionIFCExportArgs FullWallToLod200(WallCollectionIFCExportArgs full)
        {
            WallCollectionIFCExportArgs simple = CopyWall(full);
            foreach (WallComponentIFCExportArgs component in full)
            {
                OpeningIFCExportArgs opening = component as OpeningIFCExportArgs;
                if (opening != null)
                {
                    OpeningIFCExportArgs bare = new OpeningIFCExportArgs();
                    CopyArgs(opening, bare);
                    bare.OpeningType = opening.OpeningType;
                    bare.OverallWidth = opening.OverallWidth;
                    bare.OverallHeight = opening.OverallHeight;
                    simple.Add(bare);
                }
            }
            return simple;
        }

        /// <summary>
        /// The wall at the full level of detail: the wall with each component that holds something
        /// to show (members, plates, components of its own, or its own solid); components with
        /// nothing in them are left out.
        /// </summary>
        public static WallCollectionIFCExportArgs FullWallToLod350(WallCollectionIFCExportArgs full)
        {
            WallCollectionIFCExportArgs detailed = CopyWall(full);
            foreach (WallComponentIFCExportArgs component in full)
            {
                bool hasSolid = component.Mesh != null && component.Mesh.Faces.Count > 0;
                if (component.HasBuildingElements || component.SubComponents.Count > 0 || hasSolid || component is OpeningIFCExportArgs)
                {
                    detailed.Add(component);
                }
            }
            return detailed;
        }

        private static WallCollectionIFCExportArgs CopyWall(WallCollectionIFCExportArgs full)
        {
            WallCollectionIFCExportArgs copy = new WallCollectionIFCExportArgs();
            CopyArgs(full, copy);
            copy.Type = full.Type;
            copy.IsLoadBearing = full.IsLoadBearing;
            copy.PrimarySide = full.PrimarySide;
            copy.MaterialLayerCollection = full.MaterialLayerCollection;
            return copy;
        }

        private static void CopyArgs(IFCExportArgs source, IFCExportArgs target)
        {
            target.ID = source.ID;
            target.Name = source.Name;
            target.Mask = source.Mask;
            target.VisibleFullMask = source.VisibleFullMask;
            target.Mesh = source.Mesh;
            target.Color = source.Color;
            target.Transform = source.Transform;
            target.TypeName = source.TypeName;
            target.ElementTypeName = source.ElementTypeName;
            target.Material = source.Material;
            target.CreationTags.AddRange(source.CreationTags);
        }
    }
}

namespace Daldaren.ServiceInterfaces.MCADExporter
{
    using Daldaren.ServiceInterfaces.IFCExporter;

    public static partial class MCADExportArgsUtilities
    {
        /// <summary>
        /// The opening of a wall as the MCAD export shows it: the opening assembly's framing with
        /// the hole through the wall (from the assembly's bottom up, as high as the rough opening,
        /// drawn into the group) as its mesh.
        /// </summary>
        public static WallComponentMCADExportArgs GetRoughWallOpening(IRoughWallOpeningSettings settings, IRoughWallOpeningHole roughOpening,
            WallComponentMCADExportArgs exportArgs, GroupPrimitive parentPrimitive, float bottomHeight, IEntityParent parent)
        {
            float height = settings == null ? 0f : settings.RoughOpeningHeight;
            Solid3D hole = IFCExportArgsUtilities.RoughWallOpeningSolid(roughOpening, parent as IWall, bottomHeight, height, Mask.Zero);
            if (hole != null && parentPrimitive != null)
            {
                parentPrimitive.Primitives.Add(hole);
                exportArgs.Mesh = ProcessPrimitive(parentPrimitive, new Matrix3D());
            }
            return exportArgs;
        }
    }
}
