/*
 * Adds plan-view points to dimensions and builds dimensions from their options, as part of the
 * Diagram class. AddFramePlanPoints acts only on plan diagrams, and only when the dimension's
 * requested plan focus matches the output selection's focus. It looks up a pair of end points on
 * the main shape, and only when both are found does it add joint points and then the pair.
 * CreateDimension makes a dimension from options and sets its orientation and definition, the
 * latter from the option id. It takes its text format from the first point option that has one.
 */
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper.Collections;
using LormeNix.Reporting.SystemHelper.Interfaces;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Enumerations = LormeNix.Reporting.FrameImageHelper.Enumerations;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal partial class Diagram : ILoggable
    {

        #region 8

        private void AddFramePlanPoints(LormeNix.Reporting.FrameImageRenderer.Dimension dimension, LormeNix.Reporting.FrameImageRenderer.DimensionPointOptions dimensionInfo)
        {
            // Non-plan diagrams get no plan points, and the method returns without touching the
            // dimension.
            if (IsPlanDiagram)
            {
                string value;
                Vector2 pt;
                // The point collection and the label list are filled in step, so index i of each
                // describes the same point; the capacity of 2 matches the two lookups per branch.
                List<string> list = new List<string>(2);
                Vector2Collection vector2Collection = new Vector2Collection();
                // Structural is passed as the fallback value for this property lookup.
                Settings.PlanPointFocus enumPropertyValue = dimensionInfo.PointOptions.GetEnumPropertyValue("PlanPointFocus", Settings.PlanPointFocus.Structural);
                // The dimension's setting and the output selection must agree; a mismatch, such as
                // Architectural requested while the output focus is Structural, adds nothing.
                if (enumPropertyValue == Settings.PlanPointFocus.Architectural && _outputSelection.PlanFocus == PlanFocus.Architectural)
                {
                    if (_mainShape.TryFindPoint(out pt, out value, Settings.TrussPoint.PlanOuterLeft, dimensionInfo.Part))
                    {
                        vector2Collection.Add(pt);
                        list.Add(value);
                    }

                    if (_mainShape.TryFindPoint(out pt, out value, Settings.TrussPoint.PlanOuterRight, dimensionInfo.Part))
                    {
                        vector2Collection.Add(pt);
                        list.Add(value);
                    }

                    // If only one of the two outer ends is found, the pair is dropped rather than
                    // added as half a dimension.
                    if (vector2Collection.Count == 2)
                    {
                        AddJointPoints(dimension, JointType.BentSplice, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.LoadBearingBend, dimensionInfo);
                        AddJointPoints(dimension, JointType.Splice, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.LoadBearingBend, dimensionInfo);
                        // The end pair is added only when the dimension holds at least one point
                        // after the joint calls.
                        if (dimension.Points.Count > 0)
                        {
                            AddPointList(dimension, dimensionInfo, dimension.Orientation, vector2Collection, list);
                        }
                    }
                }
                else if (enumPropertyValue == Settings.PlanPointFocus.Structural && _outputSelection.PlanFocus == PlanFocus.Structural)
                {
                    if (_mainShape.TryFindPoint(out pt, out value, Settings.TrussPoint.LoadBearingStart, dimensionInfo.Part))
                    {
                        vector2Collection.Add(pt);
                        list.Add(value);
                    }

                    if (_mainShape.TryFindPoint(out pt, out value, Settings.TrussPoint.LoadBearingEnd, dimensionInfo.Part))
                    {
                        vector2Collection.Add(pt);
                        list.Add(value);
                    }

                    // The same rule as the architectural branch applies: both load-bearing ends
                    // must be found.
                    if (vector2Collection.Count == 2)
                    {
                        AddJointPoints(dimension, JointType.BentSplice, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.ArchitecturalBend, dimensionInfo);
                        AddJointPoints(dimension, JointType.Splice, LormeNix.Reporting.FrameImageHelper.FrameData.CutMemberType.ArchitecturalBend, dimensionInfo);
                        if (dimension.Points.Count > 0)
                        {
                            AddPointList(dimension, dimensionInfo, dimension.Orientation, vector2Collection, list);
                        }
                    }
                }
            }
        }

        private LormeNix.Reporting.FrameImageRenderer.Dimension CreateDimension(LormeNix.Reporting.FrameImageRenderer.DimensionOptions options, LormeNix.Reporting.FrameImageHelper.Enumerations.DimensionOrientation orientation)
        {
            Dimension dimension = new Dimension(options, _options);
            dimension.Orientation = orientation;
            dimension.Definition = options.Id.ToString();
            // The first point option with a non-empty format wins, and later formats are ignored;
            // if none has one, FormatText keeps whatever the constructor gave it.
            foreach (DimensionPointOptions item in options.Points)
            {
                if (!string.IsNullOrEmpty(item.TextFormat))
                {
                    dimension.FormatText = item.TextFormat;
                    break;
                }
            }

            return dimension;
        }

        #endregion
    }
}
