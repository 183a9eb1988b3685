/*
 * Static, stateless helpers that turn wood wall components into data for the framing model. They
 * build hole records from rough openings, work out an overall size from material regions or from
 * member and header outlines, and read template and group names. Every distance passes through
 * UnitsFactory.DefaultInstance.DistanceToSuite before it is returned, and empty inputs give a zero
 * size or empty names rather than an exception from these methods.
 */
using Daldaren.Geometry;
using Daldaren.Geo_Utilities;
using Daldaren.Woodwall.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Shared;
using LormeNix.Integration.FramingModel;
using Daldaren.Woodwall;
using Size = System.Windows.Size;
using IWoodWallComponent = Daldaren.Entity.IWoodWallComponent;

namespace LormeNix.Structure.Integration
{
    internal sealed class WoodWallComponentHelper
    {
        /// <summary>
        /// An iterator, so nothing runs until the result is enumerated, and each enumeration
        /// computes the projections again; an entity that does not contain rough openings yields an
        /// empty sequence.
        /// </summary>
        public static IEnumerable<IHoleEx> CreateHoles(IWallComponent entity)
        {
            if (entity is IContainRoughOpenings wall)
            {
                foreach (var roughOpening in wall.ContainedRoughOpenings)
                {
                    // The opening's elevation extents are projected against the entity's parent
                    // wall, so ParentWall must be set for this call.
                    var rePoly = roughOpening.CalcOpeningElevProjExtents(true, entity.ParentWall);
                    // Each polygon point is converted to suite units, while the Width and Height
                    // below are taken from the unconverted polygon and then converted.
                    var polyToPoints = new List<PointF>(rePoly.Points.Select(point => new PointF(UnitsFactory.DefaultInstance.DistanceToSuite(point.X),
                                                                                                 UnitsFactory.DefaultInstance.DistanceToSuite(point.Y))));

                    // The rout flag is read only from RoughOpening and
                    // CustomComponentRoughOpening; any other opening type keeps false.
                    var routOpening = false;
                    if (roughOpening is RoughOpening reg)
                        routOpening = reg.Properties.RoutOpening;
                    else if (roughOpening is CustomComponentRoughOpening cst)
                        routOpening = cst.Properties.RoutOpening;

                    // Width and height are the absolute spans of the projected polygon, so its
                    // orientation does not matter; for example, Left 10 and Right 40 give a width
                    // of 30 before conversion.
                    LormeNix.Integration.FramingModel.Implementation.HoleEx dataHole = new LormeNix.Integration.FramingModel.Implementation.HoleEx(
                                                                 roughOpening.SheetThroughOpening(),
                                                                 routOpening,
                                                                 polyToPoints)
                                                             {
                                                                 Width = UnitsFactory.DefaultInstance.DistanceToSuite(Math.Abs(rePoly.Left() - rePoly.Right())),
                                                                 Height = UnitsFactory.DefaultInstance.DistanceToSuite(Math.Abs(rePoly.Top() - rePoly.Bottom()))
                                                             };

                    yield return dataHole;
                }
            }
        }

        /// <summary>
        /// Uses the overall extents of the material regions; for example, StartMostX 0 and EndMostX
        /// 48 give a width of 48 before conversion, and an empty region collection gives a zero
        /// size.
        /// </summary>
        public static Size GetComponentSize(IWoodWallComponent component)
        {
            // Get the regions for the Sheathing Material;
            Daldaren.Woodwall.Utilities.Region2DCollection regions = component.MaterialRegions;
            // If we have a valid set of regions then we have an overall size
            if (regions.Count > 0)
            {
                var width = UnitsFactory.DefaultInstance.DistanceToSuite(regions.EndMostX - regions.StartMostX);
                var height = UnitsFactory.DefaultInstance.DistanceToSuite(regions.TopMostY - regions.BottomMostY);
                return new Size(width, height);
            }
            return new Size(0, 0);
        }

        /// <summary>
        /// Builds a bounding box from the segment end points of wall members and the polygon points
        /// of headers; any other entity kind adds nothing.
        /// </summary>
        public static Size GetComponentSize(IBaseWallComponent component)
        {
            if (component.Entities.Any())
            {
                // I thought about just using the rect calculated by the junction visual, but the rect is kind of exact and 'pointy'.

                // So in order to emulate the way this looks in WW3 (soft corners), I'll just calculate what the size is
                // as if I was going through framing members.

                float minX = float.MaxValue;
                // The extremes start inverted so the first point sets all four bounds.
                float maxX = float.MinValue;
                float minY = float.MaxValue;
                float maxY = float.MinValue;

                foreach (var entity in component.Entities)
                {
                    if (entity is IWallMember wallMember)
                    {
                        UpdateExtents(wallMember.LeftSegment.StartPoint, ref minX, ref maxX, ref minY, ref maxY);
                        UpdateExtents(wallMember.LeftSegment.EndPoint, ref minX, ref maxX, ref minY, ref maxY);
                        UpdateExtents(wallMember.RightSegment.StartPoint, ref minX, ref maxX, ref minY, ref maxY);
                        UpdateExtents(wallMember.RightSegment.EndPoint, ref minX, ref maxX, ref minY, ref maxY);
                    }
                    else if (entity is IHeader header)
                    {
                        foreach (var point in header.HeaderPoly)
                        {
                            UpdateExtents(point, ref minX, ref maxX, ref minY, ref maxY);
                        }
                    }
                }

                // If no member or header added a point, min is still MaxValue and exceeds max, so
                // a zero size is returned instead of a huge negative span.
                if (minX > maxX || minY > maxY)
                    return new Size(0, 0);

                var width  = UnitsFactory.DefaultInstance.DistanceToSuite(maxX - minX);
                var height = UnitsFactory.DefaultInstance.DistanceToSuite(maxY - minY);
                var size   = new Size(width, height);

                return size;
            }

            return new Size(0, 0);
        }

        /// <summary>
        /// Widens the running box by one point; the bounds are passed by ref so the caller's totals
        /// are updated directly.
        /// </summary>
        private static void UpdateExtents(FPoint point, ref float minX, ref float maxX, ref float minY, ref float maxY)
        {
            minX = Math.Min(point.X, minX);
            maxX = Math.Max(point.X, maxX);
            minY = Math.Min(point.Y, minY);
            maxY = Math.Max(point.Y, maxY);
        }

        /// <summary>
        /// The type checks run in order and the first match wins, so a component matching more than
        /// one branch takes the earliest; junctions without a template and unmatched types get
        /// empty strings.
        /// </summary>
        public static TemplateDetails GetTemplateDetails(IWallComponent component)
        {
            TemplateDetails result = new TemplateDetails();

            if (component is CustomComponent cc)
            {
                result.TemplateName = cc.Template.Properties.TemplateName;
                result.GroupName = cc.Template.Properties.LibraryName;
            }
            else if (component is Subassembly subassembly)
            {
                result.TemplateName = subassembly.Template.Properties.Name;
                result.GroupName = subassembly.Template.Properties.GroupName;
            }
            else if (component is IOpeningAssembly openingAssembly)
            {
                result.TemplateName = openingAssembly.ContainedRoughOpening.Properties.Template.Label;
                result.GroupName = openingAssembly.ContainedRoughOpening.Properties.Template.LibraryName;
            }
            else if (component is IJunction junction)
            {
                result.TemplateName = (junction.Template != null) ? junction.Template.Name : "";
                result.GroupName = "";
            }
            else
            {
                result.TemplateName = "";
                result.GroupName = "";
            }

            return result;
        }

        public static bool SavedAsOpening(IWallComponent component)
        {
            // The && stops evaluation for anything that is not a Subassembly before the cast, so
            // those components return false; a Subassembly returns its template's IsOpening flag.
            return (component is Subassembly && ((Subassembly)component).Template.Properties.IsOpening);
        }

        /// <summary>
        /// Plain holder of the two names returned by GetTemplateDetails.
        /// </summary>
        internal class TemplateDetails
        {
            public string GroupName { get; set; }
            public string TemplateName { get; set; }
        }
    }
}
