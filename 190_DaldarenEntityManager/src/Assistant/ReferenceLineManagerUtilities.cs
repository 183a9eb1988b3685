/*
 * Builds reference line entities from a line segment or a line equation, marking each as valid,
 * setting its temporary flag and recording the current view type. It also reads the display offset
 * default and picks the snapped line under the user input. When auto-mapping is switched on, it
 * turns a reference line into a workline through the workline manager.
 */
using System;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
    public partial class ReferenceLineManagerUtilities
    {
        /// <summary>
        /// The geometry comes from the segment, and the flags set afterwards record whether the
        /// line is temporary and which view it was made in.
        /// </summary>
        public static IReferenceLine CreateReferenceLineEntityFromLineSegment(IJobPortalEx jobPortal, LineSeg lineSeg, bool isTemp = false)
        {
            IReferenceLine referenceLine = ReferenceLineFactory.NewInstance();
            referenceLine.Create(lineSeg);
            referenceLine.IsReferenceLineValid = true;
            referenceLine.IsTempReferenceLine = isTemp;
            referenceLine.ViewTypeCreatedIn = jobPortal.CurrentView.ViewType;
            return referenceLine;
        }

        /// <summary>
        /// Takes the same steps as the segment overload, with the geometry taken from the line
        /// equation.
        /// </summary>
        public static IReferenceLine CreateReferenceLineEntityFromLineEquation(IJobPortalEx jobPortal, LineEq lineEq, bool isTemp = false)
        {
            IReferenceLine referenceLine = ReferenceLineFactory.NewInstance();
            referenceLine.Create(lineEq);
            referenceLine.IsReferenceLineValid = true;
            referenceLine.IsTempReferenceLine = isTemp;
            referenceLine.ViewTypeCreatedIn = jobPortal.CurrentView.ViewType;
            return referenceLine;
        }

        /// <summary>
        /// Checks to see if the Display settings offset xy property is not set to default of false.
        /// </summary>
        public static bool ShiftTurnsONOffset
        {
            get { return !LormeNix.DisplayProperties.ProgramSettings.ViewProperties.OffsetXYDefault; }
        }

        public static Tuple<LineSeg, EntitySegment> GetSelectedLineObjects(UserInput info, IJobPortalEx jobPortal, Type[] validTypes)
        {
            LineSeg lsc = null;
            EntitySegment es = null;

            // Snaps against all entity masks but only accepts validTypes, and returns the snapped
            // segment as Item1 and its entity segment as Item2.
            SnappingHelper.GetSnapLine(info, jobPortal, Mask.ALL_ENTITIES, validTypes, true, out lsc, out es);
            return new Tuple<LineSeg, EntitySegment>(lsc, es);
        }

        public static void AutoMapWorkline(IJobPortalEx jobPortal, IReferenceLine referenceLine) 
        {
            
            // When the auto-map setting is off, no workline is made at all.
            if (!jobPortal.SnappingAndSelectionSettings.AutoMapWorkline)
                return;



            // If no workline manager is registered, nothing is created.
            IWorklineManager manager = (IWorklineManager)jobPortal.AllManagers.FindManager(typeof(IWorklineManager));
            if (manager != null)
            {
                //check for additional length and add it
                if (jobPortal.SnappingAndSelectionSettings.HasAdditionalLength && referenceLine.ReferenceLineSeg != null && referenceLine.ReferenceLineSeg.Length() > 0)
                {
                    LineSeg linesegNewline = new LineSeg(referenceLine.ReferenceLineSeg);
                    if (jobPortal.SnappingAndSelectionSettings.AdditionalLength > 0)
                    {
                        float len = jobPortal.SnappingAndSelectionSettings.AdditionalLength;

                        // Points at distance -len from end 0 and from end 1 become the new
                        // segment's endpoints.
                        FPoint a = linesegNewline.FindPointDistFromEnd(-len, 0);
                        FPoint b = linesegNewline.FindPointDistFromEnd(-len, 1);
                        linesegNewline = new LineSeg(a, b);
                    }
                    // If AdditionalLength is zero or less, the unchanged copy is used.
                    manager.CreateWorkline(linesegNewline);
                }
                else
                {
                    // Reached when HasAdditionalLength is off or the segment is missing or has
                    // zero length.
                    CreateWorldBoundsWorkline(jobPortal, referenceLine);
                }
            }
        }
    }
}
