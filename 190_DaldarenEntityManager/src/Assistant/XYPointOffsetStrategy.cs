/*
 * Offsets a picked point by X and Y values entered in a modal dialog. GetDialog sets up the step
 * with XYOffsetProperties for the configured offset method. HandleDialog then reads those
 * properties back, shifts the point in the view's surface coordinates and converts it back to a
 * world point. The shared shift and display settings go to PointOffsetStrategyBase; this class
 * keeps only the dialog-disable flag and the offset method.
 */
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant
{
    internal class XYPointOffsetStrategy : PointOffsetStrategyBase
    {
        XYOffsetProperties.OffsetMethods _offsetMethod;
        public XYPointOffsetStrategy(bool disableXYOffsetDialog, bool shiftTurnsONOffsetXY, bool enableSuppressAdditionalXYOffset, int xyDisplayCount, bool shift, bool offsetDialogPopupReversed, int jobEntityCount, bool autoSetStartAtOriginInEmptyJob, XYOffsetProperties.OffsetMethods offsetMethod) : base(shiftTurnsONOffsetXY, enableSuppressAdditionalXYOffset, xyDisplayCount, shift, offsetDialogPopupReversed, jobEntityCount, autoSetStartAtOriginInEmptyJob)
        {
            this.DisableXYOffsetDialog = disableXYOffsetDialog;
            this._offsetMethod = offsetMethod;
        }

        /// <summary>
        /// The properties object created here is the one HandleDialog later expects to find in
        /// step.ModalGridStyle.Properties.
        /// </summary>
        public override void GetDialog(CommandStep step)
        {
            XYOffsetProperties xyOffsetProperties = new (_offsetMethod, suppressModelessCheckBox: false);
   
            step.ModalGridStyle = new PropertyGridDesignedFormStyle(xyOffsetProperties.DisplayPropertyName, xyOffsetProperties, typeof(XYOffsetDialog));
            step.Prompt = xyOffsetProperties.DisplayPropertyName; //For the StatusDialog
        }

        /// <summary>
        /// Fails, returning Vector3DStruct.Empty with succeeded false, when the step's grid
        /// properties are not XYOffsetProperties.
        /// </summary>
        public override Vector3DStruct HandleDialog(CommandStep step, Point3D pointToOffset, IGraphicalView view, ref bool succeeded)
        {
            succeeded = false;

            Vector3DStruct newPoint = Vector3DStruct.Empty;

            if (step.ModalGridStyle.Properties is XYOffsetProperties properties)
            {
                IViewInputTransformer transformer = GetViewInputTransformer(view);
                System.Drawing.PointF surfacePoint = (System.Drawing.PointF)transformer.GetSurfacePoint(pointToOffset);

                // The offsets are applied in the view's surface plane, not in world axes. For
                // example, surface point (10, 5) with offsets 2 and -1 becomes (12, 4) before
                // conversion back to world coordinates.
                surfacePoint = new FPoint(surfacePoint.X + properties.XOffset.Value, surfacePoint.Y + properties.YOffset.Value);

                newPoint = transformer.GetWorldPoint(surfacePoint);
                succeeded = true;
            }
            return newPoint;
        }
    }
}
