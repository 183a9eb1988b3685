/*
 * Turns the wireframe dimensions in a rendered frame diagram into DimensionSegmentDefinitions in
 * structure coordinates. For each dimension artefact in the diagram, the code reuses the style's
 * grouping with the same ID or builds a new one. It then converts the dimension's points to local
 * distances, shifts them by the offset, keeps those inside the allowed extents and drops
 * duplicates. The orientation mapping translates the diagram's orientation enum into the shared
 * one. GenerateFrameDimensionInfo asks the factory's plug-in provider for a truss's dimension
 * info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.FrameImage;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.TrussBase;
using LormeNix.Foundation.PluginsAPI;

namespace Daldaren.Entity.AutoDimension
{
    public static class FrameDimensionHelper
    {
        /// <summary>
        /// Creates a collection of DimensionSegmentDefinitions based based on the Frame IDiagram
        /// </summary>
        /// <param name="diagram">An IDiagram created from the .NET Frame Diagram rendering.</param>
        /// <param name="style">The dimension style being used for the segmentDefinition.</param>
        /// <param name="offset">The offset being applied.</param>
        /// <param name="allowedExtents">Extents inside which we are allowed to use dimension points.</param>
        /// <returns>A new collection of DimensionSegmentDefinitions.</returns>
        public static IEnumerable<DimensionSegmentDefinition> CreateSegmentDefinitionsFromFrameDimensions(IDiagram diagram, FrameDimensionStyleInfo style, FPoint offset, FRect allowedExtents)
        {
            List<DimensionSegmentDefinition> segmentDefinitions = new List<DimensionSegmentDefinition>();

            IList<IBaseInteractive> interactives = diagram.QueryArtefacts(ArtefactType.WireFrameDimension);
            // Artefacts returned for the wireframe-dimension type that do not implement IDimension
            // are silently skipped here.
            IEnumerable<IDimension> frameDimensions = interactives.OfType<IDimension>();

            foreach (IDimension frameDimension in frameDimensions)
            {
                DimensionSegmentDefinition segmentDefinition = CreateSegmentDefinitionFromFrameDimension(frameDimension, diagram, style, offset, allowedExtents);

                if (segmentDefinition != null)
                {
                    segmentDefinitions.Add(segmentDefinition);
                }
            }

            return segmentDefinitions;
        }

        /// <summary>
        /// This method converts the reporting orientation to a frame orientation.
        /// </summary>
        /// <param name="reportingOrientation">The orientation from the .NET Frame Diagram rendering.</param>
        /// <returns>An orientation based on an enumeration from Shared.</returns> 
        public static DimensioningOrientation ConvertReportingOrientationToStructure(DimensionOrientation reportingOrientation)
        {
            // Every case below overwrites this start value. Note that a reporting Auto maps to
            // Aligned, not to Auto: only values absent from the list fall through to the default
            // Auto.
            DimensioningOrientation frameOrientation = DimensioningOrientation.Auto;

            switch(reportingOrientation)
            {
                case DimensionOrientation.Auto:
                // Revert is treated like Auto, and both become Aligned.
                case DimensionOrientation.Revert:
                    frameOrientation = DimensioningOrientation.Aligned;
                    break;
                case DimensionOrientation.Horizontal:
                // Both horizontal variants collapse into the single Horizontal value.
                case DimensionOrientation.Horizontal2:
                    frameOrientation = DimensioningOrientation.Horizontal;
                    break;
                case DimensionOrientation.Vertical:
                    frameOrientation = DimensioningOrientation.Vertical;
                    break;
                case DimensionOrientation.Forty_Five:
                    frameOrientation = DimensioningOrientation.Angle45;
                    break;
                case DimensionOrientation.Nor_East:
                    frameOrientation = DimensioningOrientation.AngleEast;
                    break;
                case DimensionOrientation.North_West:
                    frameOrientation = DimensioningOrientation.AngleNorth;
                    break;
                case DimensionOrientation.South_East:
                    frameOrientation = DimensioningOrientation.AngleSouth;
                    break;
                default:
                    frameOrientation = DimensioningOrientation.Auto;
                    break;
            }
            
            return frameOrientation;
        }

        private static DimensionSegmentDefinition CreateSegmentDefinitionFromFrameDimension(IDimension dimension, IDiagram diagram, FrameDimensionStyleInfo style, FPoint offset, FRect allowedExtents)
        {
            // The dimension's id is turned into a Guid so it can be compared with the IDs of the
            // style's groupings.
            Guid dimensionID = new Guid(dimension.Id);
            FrameDimensionStyleInfo.FrameDimensionGroupingInfo dimensionGrouping = null;

            if (style.DimensionGroupings != null)
            {
                // Null entries are skipped. If two groupings share the ID, the first one wins.
                dimensionGrouping = style.DimensionGroupings.FirstOrDefault(
                        grouping => grouping != null && grouping.ID == dimensionID);

                if (dimensionGrouping != null)
                {
                    // This writes into the grouping object held by the style, so the style's
                    // stored orientation is replaced by the diagram's current one.
                    dimensionGrouping.Orientation = ConvertReportingOrientationToStructure(dimension.Orientation);
                }
            }

            if (dimensionGrouping == null)
            {
                // Used when the style has no groupings or none matches. The new grouping takes the
                // dimension's label and mapped orientation, and it is not added back to the style.
                dimensionGrouping = new FrameDimensionStyleInfo.FrameDimensionGroupingInfo(dimensionID, dimension.Label, ConvertReportingOrientationToStructure(dimension.Orientation));
            }

            IEnumerable<IDimensionPoint> dimensionPoints = dimension.DimensionPoints;

            IEnumerable<FPoint> points = GetLocalDimensionPoints(dimension.DimensionPoints, offset, allowedExtents);
            
            DimensionSegmentDefinition dimensionSegment = new DimensionSegmentDefinition(points, dimensionGrouping);
            return dimensionSegment;
        }

        private static List<FPoint> GetLocalDimensionPoints(IEnumerable<IDimensionPoint> points, FPoint offset, FRect allowedExtents)
        {
            List<FPoint> dimensionPoints = new List<FPoint>();

            foreach (IDimensionPoint sourceDimensionPoint in points)
            {
                LormeNix.Reporting.Utilities.MathHelper.Vector2 sourceDimensionPointLocation = sourceDimensionPoint.SourcePosition;
                // Each source coordinate is converted with DistanceFromSuite and then shifted by
                // the offset. For example, a converted X of 120 with an offset of (10, -5) gives a
                // local X of 130.
                FPoint framePoint = new FPoint(Shared.UnitsFactory.DefaultInstance.DistanceFromSuite((float)sourceDimensionPointLocation.X) + offset.X, Shared.UnitsFactory.DefaultInstance.DistanceFromSuite((float)sourceDimensionPointLocation.Y) + offset.Y);

                // A null extents rectangle means no filtering. The bounds are inclusive, and Top
                // is treated as the upper Y bound. With Left 0, Right 100, Bottom 0 and Top 50,
                // the point (100, 50) is kept while (100.1, 50) is dropped.
                if (allowedExtents == null
                    || (framePoint.X >= allowedExtents.Left && framePoint.X <= allowedExtents.Right && framePoint.Y <= allowedExtents.Top && framePoint.Y >= allowedExtents.Bottom))
                {
                    // Duplicates, as judged by FPoint equality, are dropped and the first
                    // occurrence keeps its place. The result therefore holds distinct points in
                    // source order.
                    if (!dimensionPoints.Contains(framePoint))
                    {
                        dimensionPoints.Add(framePoint);
                    }
                }
            }

            return dimensionPoints;
        }

        /// <summary>
        /// Generate <see cref="IFrameDimensionInfo"/> from an <see cref="ITruss"/>
        /// </summary>
        /// <param name="truss">truss to use to generate dimension info</param>
        /// <returns>frame dimension info</returns>
        public static IFrameDimensionInfo GenerateFrameDimensionInfo(LormeNix.TrussBase.ITruss truss)
        {
            IFrameDimensionInfo frameDimensionInfo = null;
            // The factory loads the plug-in once under a lock and caches the result, including a
            // null one, so a failed load is not retried.
            var frameDimInfoProvider = FrameDimensionInfoProviderFactory.CreateFrameDimensionInfoProvider();

            // When no provider could be loaded, the method returns null instead of throwing.
            if (frameDimInfoProvider != null)
            {
                frameDimensionInfo = frameDimInfoProvider.GetFrameDimensionInfo(truss);
            }
            return frameDimensionInfo;
        }
    }
}
