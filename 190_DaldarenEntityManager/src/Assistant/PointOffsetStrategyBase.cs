using Daldaren.Shared;
using Daldaren.Geometry;
using Daldaren.Interfaces;

namespace Daldaren.EntityManager.Assistant
{
    /// <summary>
    /// Holds the shift, popup and job-state settings that decide whether an X-Y offset dialog
    /// appears; subclasses supply the dialog and the offset maths.
    /// </summary>
    abstract class PointOffsetStrategyBase : IPointOffsetStrategy
    {
        // If true we disable the XY offset dialog -- used if this strategy instance should not popup an X-Y dialog
        bool disableXYOffsetDialog;

        // Switches interpretation of the shift key, pressing it turns the XY dialog on
        bool shiftTurnsONOffsetXY;

        // If true, then we add a few rules to suppress the XY offset dialog from happening when we don't want it to.
        bool enableSuppressAdditionalXYOffset;

        // we want to keep track of how many times the strategy returned "true" to ShowDialog().
        int xyDisplayCount;

        bool shiftDown;
        bool offsetDialogPopupReversed;
        int jobEntityCount;

        // AutoSetStartAtOriginInEmptyJob 'true' implies we silently want the offset to the origin in an empty job
        bool autoSetStartAtOriginInEmptyJob;
        protected bool DisableXYOffsetDialog
        {
            get { return disableXYOffsetDialog; }
            set { disableXYOffsetDialog = value; }
        }

        protected bool ShiftTurnsONOffsetXY
        {
            get { return shiftTurnsONOffsetXY; }
            set { shiftTurnsONOffsetXY = value; }
        }

        protected bool EnableSuppressAdditionalXYOffset
        {
            get { return enableSuppressAdditionalXYOffset; }
            set { enableSuppressAdditionalXYOffset = value; }
        }

        protected int XyDisplayCount
        {
            get { return xyDisplayCount; }
            set { xyDisplayCount = value; }
        }

        protected bool ShiftDown
        {
            get { return shiftDown; }
            set { shiftDown = value; }
        }

        protected bool OffsetDialogPopupReversed
        {
            get { return offsetDialogPopupReversed; }
            set { offsetDialogPopupReversed = value; }
        }

        protected int JobEntityCount
        {
            get { return jobEntityCount; }
            set { jobEntityCount = value; }
        }

        protected bool AutoSetStartAtOriginInEmptyJob
        {
            get { return autoSetStartAtOriginInEmptyJob; }
            set { autoSetStartAtOriginInEmptyJob = value; }
        }

        /// <summary>
        /// Private so every subclass has to pass the full set of dialog rules through the public
        /// constructor.
        /// </summary>
        private PointOffsetStrategyBase() { }

        public PointOffsetStrategyBase(bool shiftTurnsONOffsetXY, bool enableSuppressAdditionalXYOffset, int xyDisplayCount, bool shift, bool offsetDialogPopupReversed, int jobEntityCount, bool autoSetStartAtOriginInEmptyJob)
        {
            ShiftTurnsONOffsetXY = shiftTurnsONOffsetXY;
            EnableSuppressAdditionalXYOffset = enableSuppressAdditionalXYOffset;
            XyDisplayCount = xyDisplayCount;
            ShiftDown = shift;
            OffsetDialogPopupReversed = offsetDialogPopupReversed;
            JobEntityCount = jobEntityCount;
            AutoSetStartAtOriginInEmptyJob = autoSetStartAtOriginInEmptyJob;
        }

        protected IViewInputTransformer GetViewInputTransformer(IGraphicalView graphicalView = null)
        {
            // With no view, or a view without a transformer, input is taken as is through an
            // identity transformer.
            var retv = (graphicalView?.InputTransformer) ?? new ViewIdentityInputTransformer();
            return retv;
        }

        /// <summary>
        /// Determine if dialog should be shown.
        /// </summary>
        /// <returns>true if the dialog should display, false otherwise</returns>
        public virtual bool ShowDialog()
        {
            // The disable flag overrides every other rule, including a held shift key.
            if (DisableXYOffsetDialog)
            {
                return false;
            }
			
            // Default when shift turns the dialog on: it shows only while shift is down.
            bool showDialog = shiftDown;
            // Suppression rules apply only when shift is not the key that turns the dialog on.
            if (!ShiftTurnsONOffsetXY && EnableSuppressAdditionalXYOffset)
            {
                if (shiftDown)
                {
                    // Here shift suppresses the dialog.
                    showDialog = false;
                }
                else if (AutoSetStartAtOriginInEmptyJob)
                {
                    // In an empty or single-entity job the first point goes to the origin
                    // silently, so the dialog shows only for the first point once the job has more
                    // than one entity.
                    showDialog = ((xyDisplayCount == 0) && (JobEntityCount > 1));
                }
                else
                {
                    // Only the first display is allowed; later points are placed without the
                    // dialog.
                    showDialog = (xyDisplayCount == 0);
                }

                // Never true as written, because shift down already forced the value to false
                // above.
                if (!showDialog && shiftDown && (xyDisplayCount > 0))
                {
                    showDialog = true;
                }
            }
            else if (!ShiftTurnsONOffsetXY && !OffsetDialogPopupReversed)
            {
                // Normal mode: the dialog shows by default and shift skips it; the reversed flag
                // leaves the shift-only default in place.
                showDialog = !shiftDown;
            }
            return showDialog;
        }

        /// <summary>
        /// Sets up the offset dialog.
        /// </summary>
        /// <param name="step">step.Prompt must contain the prompt text.
        /// Upon complete, step.ModalGridStyle must contain the grid style and the data
        /// </param>
        public abstract void GetDialog(CommandStep step);

        /// <summary>
        /// Computes the offset point from the dialog data.
        /// </summary>
        /// <param name="step">step.ModalGridStyle must contain the grid data.</param>
        /// <param name="pointToOffset">the point to offset</param>
        /// <param name="view">the view the input came from</param>
        /// <param name="succeeded">true on success, false on error or user cancel</param>
        /// <returns>the offset point</returns>
        public abstract Vector3DStruct HandleDialog(CommandStep step, Point3D pointToOffset, IGraphicalView view, ref bool succeeded);
    }
}
