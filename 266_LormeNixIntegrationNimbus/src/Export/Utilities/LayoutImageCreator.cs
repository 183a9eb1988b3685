/*
 * Renders the job's plan view as an SVG string. GeneratePlanViewSvg first picks a visibility
 * checker for the plan view. It then builds a drawing buffer with one group per visible level,
 * filled with the drawing output of that level's walls, planes and trusses, and fades every level
 * except the current one. GenerateSvg measures the buffer, derives a unit scale and a flip
 * transform, and walks the primitives recursively, turning polylines into polygon elements and
 * lines into line elements. The checker, Scale and TransformAttribute are instance state set
 * before drawing and read by the drawing helpers, so these steps must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Defaults.Interfaces.DisplayProperties;
using Daldaren;
using Daldaren.Defaults.Interfaces;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.Defaults;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Primitive = Daldaren.Shared.DrawingPrimitives.Primitive;
using LormeNix.Integration.Nimbus;
using LormeNix.Integration.Nimbus.Plugin;
using LormeNix.Integration.Nimbus.Utilities;
using DrawingInfo = Daldaren.Shared.DrawingPrimitives.DrawingInfo;
using Point = System.Drawing.Point;

namespace LormeNix.Integration.Nimbus.Export.Utilities
{
    class LayoutImageCreator
    {
        /// <summary>
        /// Null means no display switches apply, in which case only the printable flag decides
        /// visibility.
        /// </summary>
        private VisibilityChecker _visibilityChecker;
        /// <summary>
        /// Conversion factor from internal units to inches, set in GenerateSvg before any primitive
        /// is drawn; every emitted coordinate is multiplied by it.
        /// </summary>
        private float Scale { get; set; } = 1.0f;
        private string TransformAttribute { get; set; } = "";

        public string GeneratePlanViewSvg(IJobPortalEx jobPortal)
        {
            InitViewExport(jobPortal, ViewType.PlanView);

            var buffer = new DrawingBuffer();
            // Levels are drawn in SortedNumber order; SVG paints later elements on top, so
            // higher-sorted levels cover earlier ones.
            var levels = jobPortal.Job.Levels.Filter<BribeLio>(false).OrderBy(l => l.SortedNumber);
            foreach (var level in levels)
            {
                if (level.Visible == false)
                    continue;

                var levelPrimitive = new GroupPrimitive(level.EntityName, level.ID);
                levelPrimitive.VisibilityCategory = SwitchCategory.Plan;
                levelPrimitive.MarkAsLevelPrimitive();

                // Walls are fetched non-recursively and drawn with the framing plan view, as
                // planes are; trusses use the plain plan view drawing.
                AddLevelPrimitives(level, levelPrimitive, typeof(ICommonWall), ViewType.FramingPlanView, false);
                AddLevelPrimitives(level, levelPrimitive, typeof(IPlane), ViewType.FramingPlanView);
                AddLevelPrimitives(level, levelPrimitive, typeof(IBasicTruss), ViewType.PlanView);

                // Every primitive of a non-current level, nested ones included, is marked faded,
                // which GetLineColor and GetFillColor turn into a fifth of the original alpha.
                if (level != jobPortal.Job.CurrentLevel)
                {
                    foreach (var primitive in levelPrimitive.Primitives.GetAllPrimitivesOfType<Primitive>())
                    {
                        primitive.Faded = true;
                    }
                }

                // Sets the group's mask from its primitives; IsVisible tests the group's mask
                // before DrawPrimitives descends into it, so this must follow filling the group.
                levelPrimitive.SetMaskFromPrimitives();

                buffer.Add(levelPrimitive);
            }

            // Runs only after every level is collected, since GenerateSvg needs the whole buffer
            // to compute bounds.
            return GenerateSvg(buffer);
        }

        private void AddLevelPrimitives(BribeLio level, GroupPrimitive levelGroupPrimitive, Type entityType, ViewType viewType, bool getRecursive = true)
        {
            // Each entity is cast to IDraw, and its drawing buffer for the requested view is
            // appended to the level group.
            var entities = level.GetAllEntitiesOfType(entityType, getRecursive);
            foreach (IDraw entity in entities)
            {
                var drawingBuffer = entity.GetDrawingBuffer(viewType, DrawingBufferArgs.Default);
                levelGroupPrimitive.Primitives.AddRange(drawingBuffer);
            }
        }

        private void InitViewExport(IJobPortalEx jobPortal, ViewType viewType)
        {
            // Cleared first so a checker from an earlier export never carries over.
            _visibilityChecker = null;
            // first check if current view is what we want
            if (jobPortal.CurrentView != null && jobPortal.CurrentView.ViewType == viewType)
            {
                _visibilityChecker = ((IViewRouterEx)jobPortal.CurrentView).ViewVisibilityChecker;
            }
            else
            {
                // check if the view is subscribed
                var subscribedViews = jobPortal.SubscribedViews;
                foreach (var subscribedView in subscribedViews)
                {
                    if (subscribedView.ViewType == viewType)
                    {
                        _visibilityChecker = subscribedView.ViewVisibilityChecker;
                        break;
                    }
                }
            }

            // Fallback for when neither the current view nor any subscribed view has this view
            // type; it may still leave the checker null.
            if (_visibilityChecker == null)
                _visibilityChecker = GetVisibilityChecker(jobPortal, viewType);
        }

        private static VisibilityChecker GetVisibilityChecker(IJobPortalEx jobPortal, ViewType viewType)
        {
            // When no display scheme type exists for the view, null is returned and no switch
            // filtering is applied.
            var type = DisplaySwitchViewPropertiesBase.GetSchemeDisplayType(viewType);
            if (type != null)
            {
                var displayProperties = (DisplaySwitchViewPropertiesBase) jobPortal.Job.CreatePropertiesFromType(type);
                var switchInfoCollection = displayProperties.Properties.SwitchInfoCollection;
                // The created switch collection is tagged with the view type before the checker is
                // built from it.
                switchInfoCollection.ViewType = viewType;

                return new VisibilityChecker(switchInfoCollection, new EntityVisibilitySwitches());
            }
            return null;
        }

        private bool IsVisible(Primitive primitive)
        {
            // Non-printable primitives are always dropped, whatever the display switches say.
            if (primitive.IsPrintable == false)
                return false;

            if (_visibilityChecker != null && _visibilityChecker.IsVisible(primitive.Mask) == false)
                return false;

            return true;
        }

        private string GenerateSvg(DrawingBuffer buffer)
        {
            // Bounds are measured with the current visibility checker; an empty result yields an
            // empty string instead of an SVG document.
            var bounds = buffer.GetWorldBounds(_visibilityChecker);
            if (bounds.IsEmpty)
                return string.Empty;

            Scale = UnitsFactory.DefaultInstance.InternalToDistance(1.0f, Daldaren.Shared.Units.LengthUnits.Inches);
#pragma warning disable IDE1006 // Naming Styles
            bounds = new RectangleF(bounds.Left * Scale, bounds.Top * Scale, bounds.Width * Scale, bounds.Height * Scale);
#pragma warning restore IDE1006 // Naming Styles
            // Inflate grows each side by 2, so width and height gain 4 scaled units as a margin
            // around the drawing.
            bounds.Inflate(2, 2);

            var size = bounds.Size;

            float min = Math.Min(size.Width, size.Height);
            float max = Math.Max(size.Width, size.Height);
            // Ratio of the shorter side to the longer, e.g. 100 by 50 gives 0.5; the negative y
            // factor flips the drawing so that y grows upward.
            float scaleFactor = min/max;

            var scale = string.Format(CultureInfo.InvariantCulture, "scale({0}, {1})", scaleFactor, -scaleFactor);
            TransformAttribute = scale;

            var doc = new XmlDocument();
            var root = doc.CreateElement("svg");

            // primitives
            DrawPrimitives(doc, root, buffer);

            root.SetAttribute("xmlns", "http://www.w3.org/2000/svg");
            root.SetAttribute("xmlns:xlink", "http://www.w3.org/1999/xlink");
            root.SetAttribute("xmlns:xml", "http://www.w3.org/XML/1998/namespace");
            root.SetAttribute("viewBox", FormattableString.Invariant($"{bounds.Left}, {bounds.Top}, {bounds.Width}, {bounds.Height}"));
            root.SetAttribute("transform", TransformAttribute);
            root.SetAttribute("preserveAspectRatio", "xMidYMid");
            root.SetAttribute("version", "1.1");

            doc.AppendChild(root);

            return doc.OuterXml;
        }

        private static Color GetLineColor(Primitive primitive, out string dasharray)
        {
            Color lineColor;
            float[] dashPattern;
            if (primitive.ColorLineStyle != null)
            {
                lineColor = primitive.ColorLineStyle.LineColor;
                dashPattern = primitive.ColorLineStyle.DashPattern;
            }
            else
            {
                // Without an explicit line style, color and dash pattern come from runtime drawing
                // data looked up by the primitive's color mask.
                var runtimeLineData = RuntimeDrawingDataManager.GetRuntimeDrawingData(primitive.ColorMask);
                lineColor = runtimeLineData.Color;
                dashPattern = runtimeLineData.DashPattern;
            }

            if (primitive.Faded && lineColor != Color.Transparent)
            {
                // Integer division of alpha by 5, e.g. 255 becomes 51; fully transparent lines are
                // left untouched.
                lineColor = Color.FromArgb(lineColor.A / 5,lineColor.R,lineColor.G, lineColor.B);
            }

            if (dashPattern != null && dashPattern.Length > 0)
            {
                // Each dash value is raised to at least 0.1 and multiplied by 10, e.g. { 0.5, 0.05
                // } becomes "5,1".
                dasharray = string.Join(",", dashPattern.Select(f => (Math.Max(f, 0.1)*10).ToString(CultureInfo.InvariantCulture)).ToArray());
            }
            else
            {
                dasharray = string.Empty;
            }

            
            return lineColor;
        }

        private static Color GetFillColor(Primitive primitive, Mask customFillMask)
        {
            Color fillColor;
            // Precedence is an explicit line style fill, then the custom fill mask when it is
            // non-zero, otherwise no fill.
            if (primitive.ColorLineStyle != null)
            {
                fillColor = primitive.ColorLineStyle.FillColor;
            }
            else if (customFillMask.IsZero == false)
            {
                fillColor = RuntimeDrawingDataManager.GetMaskFillColor(customFillMask);
            }
            else
            {
                fillColor = Color.Transparent;
            }

            if (primitive.Faded && fillColor != Color.Transparent)
            {
                fillColor = Color.FromArgb(fillColor.A / 5, fillColor.R, fillColor.G, fillColor.B);
            }

            return fillColor;
        }

        private void DrawPrimitives(XmlDocument document, XmlElement rootElement, PrimitiveBuffer buffer)
        {
            foreach (var primitive in buffer)
            {
                if (!IsVisible(primitive))
                    continue;

                // Groups are descended into only when their category is Plan; primitive types
                // other than groups, polylines and lines produce no output.
                switch (primitive)
                {
                    case GroupPrimitive group:
                        if (group.VisibilityCategory == SwitchCategory.Plan)
                        {
                            DrawPrimitives(document, rootElement, group.Primitives);
                        }
                        break;
                    case PolyLine poly:
                        DrawPoly(document, rootElement, poly);
                        break;
                    case Line line:
                        DrawLine(document, rootElement, line);
                        break;
                }
            }
        }

        private void DrawPoly(XmlDocument document, XmlElement rootElement, PolyLine polyLine)
        {
            // Fill and border each fall back to transparent when disabled; with no border the dash
            // array stays empty.
            var fill = polyLine.Fill ? GetFillColor(polyLine, polyLine.FillMask) : Color.Transparent;
            string dashArray = "";
            var line = polyLine.DrawBorder ? GetLineColor(polyLine, out dashArray) : Color.Transparent;

            // Points are scaled by the same factor as the viewBox, so geometry and bounds share
            // units.
            var points = string.Join(" ", polyLine.Points.Select(x => FormattableString.Invariant($"{x.X * Scale},{x.Y * Scale}")));

            var polyLineNode = document.CreateElement("polygon");
            polyLineNode.SetAttribute("points", points);
            polyLineNode.SetAttribute("style", FormattableString.Invariant($"fill:{fill.ToHex()};fill-opacity:{fill.Opacity()};stroke:{line.ToHex()};stroke-opacity:{line.Opacity()};stroke-dasharray:{dashArray};"));
            rootElement.AppendChild(polyLineNode);
        }

        private void DrawLine(XmlDocument document, XmlElement rootElement, Line line)
        {
            // Lines always get a stroke color, unlike polylines, whose border is optional.
            var lineColor = GetLineColor(line, out string dashArray);

            var lineNode = document.CreateElement("line");
            lineNode.SetAttribute("x1", FormattableString.Invariant($"{line.Start.X * Scale}"));
            lineNode.SetAttribute("y1", FormattableString.Invariant($"{line.Start.Y * Scale}"));
            lineNode.SetAttribute("x2", FormattableString.Invariant($"{line.End.X * Scale}"));
            lineNode.SetAttribute("y2", FormattableString.Invariant($"{line.End.Y * Scale}"));
            lineNode.SetAttribute("style", FormattableString.Invariant($"stroke:{lineColor.ToHex()};stroke-opacity:{lineColor.Opacity()};stroke-dasharray:{dashArray};"));
            rootElement.AppendChild(lineNode);
        }
    }
}
