using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceInterfaces.NailingRegionComponents.Drawing
{
    // Holder of the namespace the wood wall imports for its nailing region drawing.
    internal static class NailingRegionDrawingNamespace
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The panel nailing settings a wall nailing template holds, one of each kind.
    /// </summary>
    public enum PanelNailingLibraryPropertiesType
    {
        Panel,
        Sheathing,
        Subcomponent,
        Header,
        JackKingStud,
        Junction,
        Opening
    }

    /// <summary>
    /// The polygons of one nailing region: the region itself and, inside it, where its lines'
    /// supports take the field fastening and where each edge's; with the mirror line a wall
    /// that starts at its right end reads them across.
    /// </summary>
    [Serializable]
    public partial class NailingRegionPolygonComponents
    {
        public NailingRegionPolygonComponents()
        {
        }

        public NailingRegionPolygonComponents(LineEq mirrorLine, bool startsAtRightEnd)
        {
            MirrorLine = mirrorLine;
            StartsAtRightEnd = startsAtRightEnd;
        }

        /// <summary>A copy with its own lists of (the same) polygons.</summary>
        public NailingRegionPolygonComponents(NailingRegionPolygonComponents source)
        {
            MirrorLine = source.MirrorLine;
            StartsAtRightEnd = source.StartsAtRightEnd;
            RegionPolygon = source.RegionPolygon;
            FieldNailingSupportPolygons = new List<PolygonN>(source.FieldNailingSupportPolygons);
            TopEdgeNailingSupportPolygons = new List<PolygonN>(source.TopEdgeNailingSupportPolygons);
            BottomEdgeNailingSupportPolygons = new List<PolygonN>(source.BottomEdgeNailingSupportPolygons);
            LeftEdgeNailingSupportPolygons = new List<PolygonN>(source.LeftEdgeNailingSupportPolygons);
            RightEdgeNailingSupportPolygons = new List<PolygonN>(source.RightEdgeNailingSupportPolygons);
            ComplexRegionPolygons = new List<PolygonN>(source.ComplexRegionPolygons);
        }

        public LineEq MirrorLine { get; }

        public bool StartsAtRightEnd { get; }

        public PolygonN RegionPolygon { get; set; }

        public List<PolygonN> FieldNailingSupportPolygons { get; set; } = new List<PolygonN>();

        public List<PolygonN> TopEdgeNailingSupportPolygons { get; set; } = new List<PolygonN>();

        public List<PolygonN> BottomEdgeNailingSupportPolygons { get; set; } = new List<PolygonN>();

        public List<PolygonN> LeftEdgeNailingSupportPolygons { get; set; } = new List<PolygonN>();

        public List<PolygonN> RightEdgeNailingSupportPolygons { get; set; } = new List<PolygonN>();

        /// <summary>
        /// Whether the region has anything to nail: its polygon, and a support polygon (in its
        /// field or at an edge) to take fastening (part 204 drops the regions that have none).
        /// </summary>
        public bool Any()
        {
            return RegionPolygon != null && AllSupportPolygons().Any(list => list.Count > 0);
        }

        /// <summary>A polygon with an area: at least three corners, wider and taller than the tolerance.</summary>
        public static bool IsValidFastenerSupportPolygon(PolygonN polygon)
        {
            if (polygon == null || polygon.NumPoints < 3)
            {
                return false;
            }
            FPoint[] points = polygon.Points;
            return points.Max(p => p.X) - points.Min(p => p.X) > Units.ToleranceDistance &&
                   points.Max(p => p.Y) - points.Min(p => p.Y) > Units.ToleranceDistance;
        }

        public void AddNailingSupportPolygon(PolygonN polygon, NailingSupportRegionType supportRegionType)
        {
            List<PolygonN> list = SupportPolygons(supportRegionType);
            if (list != null && polygon != null)
            {
                list.Add(polygon);
            }
        }

        public void ClearNailingSupportPolygons()
        {
            foreach (List<PolygonN> list in AllSupportPolygons())
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Cuts every support polygon to the region polygon, dropping those left without an area.
        /// </summary>
        public void ClipNailingSupportPolygons()
        {
            if (RegionPolygon == null)
            {
                return;
            }
            foreach (List<PolygonN> list in AllSupportPolygons())
            {
                List<PolygonN> clipped = new List<PolygonN>();
                foreach (PolygonN polygon in list)
                {
                    foreach (PolygonN piece in PolygonN.GenericClip(polygon, RegionPolygon).OfType<PolygonN>())
                    {
                        if (IsValidFastenerSupportPolygon(piece))
                        {
                            clipped.Add(piece);
                        }
                    }
                }
                list.Clear();
                list.AddRange(clipped);
            }
        }

        /// <summary>
        /// Takes the given area out of every support polygon.
        /// </summary>
        public void RemoveFromNailingSupportPolygons(PolygonN area)
        {
            foreach (List<PolygonN> list in AllSupportPolygons())
            {
                List<PolygonN> kept = new List<PolygonN>();
                foreach (PolygonN polygon in list)
                {
                    if (!polygon.Overlaps(area))
                    {
                        kept.Add(polygon);
                        continue;
                    }
                    kept.AddRange(PolygonN.Difference(polygon, area).OfType<PolygonN>().Where(IsValidFastenerSupportPolygon));
                }
                list.Clear();
                list.AddRange(kept);
            }
        }

        /// <summary>
        /// Splits a line that crosses the region's boundary: the first piece of it inside the
        /// region becomes a new line of the same settings, and the source keeps the rest on its
        /// side of that piece. False for a line wholly inside or outside.
        /// </summary>
        public bool TrySplitNailingLineToRegionPolygon(NailingLine sourceNailingLine, out NailingLine splitNailingLine)
        {
            splitNailingLine = null;
            if (RegionPolygon == null || sourceNailingLine == null)
            {
                return false;
            }
            LineSeg line = sourceNailingLine.CenterLine;
            List<LineSeg> inside = RegionPolygon.GetIntersectLineSegments(line);
            if (inside == null || inside.Count == 0)
            {
                return false;
            }
            LineSeg piece = inside[0];
            float tol = Units.ToleranceDistance;
            if (piece.Length() < tol || piece.Length() > line.Length() - tol)
            {
                return false;
            }
            // The piece runs the way the line does.
            if (piece.StartPoint.Distance(line.StartPoint) > piece.EndPoint.Distance(line.StartPoint))
            {
                piece = new LineSeg(piece.EndPoint, piece.StartPoint);
            }
            LineSeg rest = piece.StartPoint.Distance(line.StartPoint) < tol
                ? new LineSeg(piece.EndPoint, line.EndPoint)
                : new LineSeg(line.StartPoint, piece.StartPoint);
            splitNailingLine = new NailingLine(sourceNailingLine);
            splitNailingLine.SetCenterLine(piece);
            sourceNailingLine.SetCenterLine(rest);
            return true;
        }

        private List<PolygonN> SupportPolygons(NailingSupportRegionType supportRegionType)
        {
            switch (supportRegionType)
            {
                case NailingSupportRegionType.FIELD:
                    return FieldNailingSupportPolygons;
                case NailingSupportRegionType.TOP:
                    return TopEdgeNailingSupportPolygons;
                case NailingSupportRegionType.BOTTOM:
                    return BottomEdgeNailingSupportPolygons;
                case NailingSupportRegionType.LEFT_VERT:
                    return LeftEdgeNailingSupportPolygons;
                case NailingSupportRegionType.RIGHT_VERT:
                    return RightEdgeNailingSupportPolygons;
                default:
                    return null;
            }
        }

        private IEnumerable<List<PolygonN>> AllSupportPolygons()
        {
            yield return FieldNailingSupportPolygons;
            yield return TopEdgeNailingSupportPolygons;
            yield return BottomEdgeNailingSupportPolygons;
            yield return LeftEdgeNailingSupportPolygons;
            yield return RightEdgeNailingSupportPolygons;
        }
    }

    /// <summary>
    /// The nailing regions of a panel (a wood wall): made anew by the panel (RefreshCollection),
    /// cut against each other, and applied to the panel's nailing lines.
    /// </summary>
    [Serializable]
    public partial class NailingRegionComponentCollection : IEnumerable<NailingRegionComponent>
    {
        [NonSerialized]
        private readonly IProvideNailingRegionComponents provider;
        private readonly List<NailingRegionComponent> components = new List<NailingRegionComponent>();

        public NailingRegionComponentCollection(IProvideNailingRegionComponents provider)
        {
            this.provider = provider;
        }

        /// <summary>A copy of the regions (each copied), kept apart from any panel.</summary>
        public NailingRegionComponentCollection(NailingRegionComponentCollection source)
        {
            foreach (NailingRegionComponent component in source)
            {
                components.Add(new NailingRegionComponent(component));
            }
        }

        public int Count
        {
            get { return components.Count; }
        }

        /// <summary>Makes the regions anew from the panel.</summary>
        public void RefreshCollection()
        {
            if (provider != null)
            {
                provider.RefreshNailingRegionComponents(AddOrUpdate);
            }
        }

        /// <summary>
        /// The region of that id takes the new polygons (its properties stay, but for a new
        /// region, which takes the given ones).
        /// </summary>
        public void AddOrUpdate(Guid regionID, NailingRegionPolygonComponents polygonComponents, NailingRegionProperties regionProperties, bool isMirrored)
        {
            NailingRegionComponent existing = components.FirstOrDefault(c => c.RegionID == regionID);
            if (existing != null)
            {
                existing.PolygonComponents = polygonComponents;
                existing.IsMirrored = isMirrored;
                return;
            }
            components.Add(new NailingRegionComponent(regionID, polygonComponents, regionProperties, isMirrored));
        }

        /// <summary>Cuts each region's support polygons to the region.</summary>
        public void ClipNailingRegionComponents()
        {
            foreach (NailingRegionComponent component in components)
            {
                if (component.PolygonComponents != null)
                {
                    component.ClipComponentSupportPolygons();
                }
            }
        }

        /// <summary>
        /// Takes the regions of the kinds chosen out of the support polygons of the regions of the
        /// given kind.
        /// </summary>
        public void ClipNailingSupportPolygonsByType(NailingRegionType regionType, Func<NailingRegionType, bool> clippingTypes)
        {
            foreach (NailingRegionComponent component in components.Where(c => c.Properties != null && c.Properties.RegionType == regionType && c.PolygonComponents != null))
            {
                foreach (NailingRegionComponent other in components)
                {
                    if (ReferenceEquals(other, component) || other.Properties == null || other.PolygonComponents == null ||
                        other.PolygonComponents.RegionPolygon == null || !clippingTypes(other.Properties.RegionType))
                    {
                        continue;
                    }
                    component.PolygonComponents.RemoveFromNailingSupportPolygons(other.PolygonComponents.RegionPolygon);
                }
            }
        }

        public void RemoveAllManualNailingRegionComponents()
        {
            components.RemoveAll(c => c.Properties != null && c.Properties.RegionType == NailingRegionType.ManualNailRegion);
        }

        /// <summary>Splits the line at the first region whose boundary it crosses.</summary>
        public bool TrySplitNailingLineToComponents(NailingLine nailingLine, ref NailingLine newLine)
        {
            foreach (NailingRegionComponent component in components)
            {
                NailingLine split;
                if (component.PolygonComponents != null && component.TrySplitNailingLineToRegionPolygon(nailingLine, out split))
                {
                    newLine = split;
                    return true;
                }
            }
            return false;
        }

        /// <summary>The properties of the region over the same polygon.</summary>
        public bool TryGetNailingRegionPropertiesForRegionPolygon(PolygonN regionPolygon, ref NailingRegionProperties regionProperties)
        {
            foreach (NailingRegionComponent component in components)
            {
                PolygonN polygon = component.PolygonComponents == null ? null : component.PolygonComponents.RegionPolygon;
                if (polygon != null && regionPolygon != null && polygon.Equals(regionPolygon, Units.ToleranceDistance))
                {
                    regionProperties = component.Properties;
                    return true;
                }
            }
            return false;
        }

        /// <summary>Gives each line the fastening of the region its support lies in.</summary>
        public void ApplyWallNailingRegionProperties(NailingLineCollection nailingLines)
        {
            foreach (NailingRegionComponent component in components)
            {
                if (component.PolygonComponents != null && component.PolygonComponents.RegionPolygon != null)
                {
                    component.UpdateNailingLineProperties(nailingLines);
                }
            }
        }

        public IEnumerator<NailingRegionComponent> GetEnumerator()
        {
            return components.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A panel (a wood wall) whose sheets are nailed by regions: its regions and nailing lines,
    /// the making and editing of them, and its nailing template. Written from its implementation
    /// (part 204's wood wall) and callers (the panel reports and exports).
    /// </summary>
    public interface IProvideNailingRegionComponents
    {
        NailingRegionComponentCollection NailingRegionComponents { get; set; }

        PropertiesBase SelectedNailingLibraryTemplate { get; set; }

        Mask GetEditModeVisibilityOnMasks();

        bool IsValidForEditNailLinesCommand(ViewType viewType);

        NailingLineCollection GetNailingLines();

        NailingLineCollection GetCombinedNailingLines();

        void RefreshNailingRegionComponents(Action<Guid, NailingRegionPolygonComponents, NailingRegionProperties, bool> updateComponentsCallback);

        void SetStaggeredSeamLines();

        void RemoveManualNailingComponents();

        void RemoveAllNailingComponents();

        void SplitNailingLines();

        void CopyNailingRegionProperties(NailingRegionComponentCollection sourceCollection);

        void NailingRegionPropertiesChanged();

        void SetSheathingAndFastenerAttachment(Attachment attachment);

        void LibraryPropertiesSet();

        bool TryGetWallPanelNailingLibraryProperties(PanelNailingLibraryPropertiesType panelLibraryType, out NailingRegionProperties libraryNailingProperties);

        LineEq GetWallMirrorLine();

        bool GetWallStartsAtRightEnd();

        float GetWallLength();
    }
}
