/*
 * Crops the selected PDF trace through a modal crop dialog, making one new trace for each crop
 * region the dialog returns. It first resets the entity to zero rotation, unit scale and origin
 * position, so that its drawing buffer and the crop rectangles share the entity's local
 * coordinates. For each region it copies the entity, clips the copy's primitives to the rectangle
 * and shifts them back to the origin. It then places the copy at the world position of the
 * rectangle's corner, using the saved transform. The original is deleted when at least one copy is
 * made; otherwise its saved rotation, scale and position are restored.
 */
using System.Linq;
using System.Windows.Forms;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Interfaces.Crop;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ErrorProvider.SDK;
using Daldaren.EntityManager;
using Daldaren.EntityManager.Assistant;
using System.Drawing;
using Daldaren.Shared.Graphics2D;
using Daldaren.LocalizedStrings;

namespace Daldaren.EntityManager.PDFTrace
{
    public class CropPDFCommand : BaseCommand
    {
        private enum CropPDFState
        {
            Done,
            ShowDialogAndCrop
        }

        /// <summary>
        /// RouteCommand resets the state to ShowDialogAndCrop, and the single step always ends in
        /// Done.
        /// </summary>
        CropPDFState commandState = CropPDFState.ShowDialogAndCrop;
        /// <summary>
        /// The view type from RouteCommand; it is used for every drawing buffer this command
        /// requests.
        /// </summary>
        ViewType viewType;

        private PDFTraceManager ParentManager
        {
            get
            {
                // A direct cast, so this throws InvalidCastException if the entity manager is not
                // a PDFTraceManager.
                return (PDFTraceManager)EntityManager;
            }
        }

        public CropPDFCommand(int id, IJobPortalEx jobPortal, IEntityManager entityManager)
            :base(id, jobPortal, entityManager)
        {

        }

        /// <summary>
        /// Route the command.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="viewType"></param>
        public override bool RouteCommand(Command command, ViewType viewType)
        {
            // set states
            this.viewType = viewType;
            commandState = CropPDFState.ShowDialogAndCrop;
            return true;
        }

        public override bool CommandComplete
        {
            get
            {
                return commandState == CropPDFState.Done;
            }
        }

        /// <summary>
        /// Start the command
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public override bool StartCommand(ViewType viewType)
        {
            return base.StartCommand(viewType);
        }

        /// <summary>
        /// Execute the next commandStep
        /// </summary>
        /// <returns></returns>
        public override CommandStep GetNextCommandStep()
        {

            CommandStep cs = new CommandStep();

            switch (commandState)
            {
                case CropPDFState.Done:
                    cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                    commandState = CropPDFState.Done;
                    break;
                case CropPDFState.ShowDialogAndCrop:
                {
                    // Expects a selected PDF trace; UpdateUIClues enables the command only when
                    // exactly one item is selected.
                    var pdfEntity = ParentManager.GetSelectedPDFTraceEntity();
                    var props = pdfEntity.Properties;
                    var parent = pdfEntity.ContainingLevel;
                    // Saves the transform before the reset below so it can be restored or
                    // reapplied to the cropped copies.
                    var angle = pdfEntity.AngleRadians;
                    var scale = (FPoint)pdfEntity.Scale;
                    var position = (FPoint)pdfEntity.Position;
                    var restoreOriginalState = true;

                    // Setting the identity transform makes the buffer, and so the crop rectangles,
                    // use the entity's local, untransformed coordinates.
                    pdfEntity.AngleDegrees = 0;
                    pdfEntity.Scale = new System.Drawing.PointF(1, 1);
                    pdfEntity.Position = new System.Drawing.PointF(0, 0);

                    // This buffer is shown in the dialog for picking; each copy builds its own
                    // buffer again below.
                    var primitives = new DrawingBuffer(pdfEntity.GetDrawingBuffer(viewType, DrawingBufferArgs.Default));
                    var sizer = new CropViewModel(new CropPickerCollection(new CropPicker(primitives)));
                    CropDialog form = new CropDialog(sizer);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        var output = sizer.GenerateCropDetails().Pickers;
                        // Each picker that yields a boundary adds one new entity, so several
                        // regions split the trace into several entities.
                        for (int i = 0; i < output.Count; ++i)
                        {
                            RectangleF cropBoundary = new RectangleF();
                            if (output[i].TryGetCroppingBoundary(out cropBoundary))
                            {
                                // The copy is taken while the original has the identity transform,
                                // so its buffer is in local coordinates as well.
                                var newPDFEntity = pdfEntity.Copy() as PDFTraceEntity;
                                var newProps = newPDFEntity.Properties;
                                primitives = new DrawingBuffer(newPDFEntity.GetDrawingBuffer(viewType, DrawingBufferArgs.Default));
                                restoreOriginalState = false;

                                // get world location of pdf
                                var preTransform = new Transform();
                                // Builds a local-to-world transform from the saved position, angle
                                // and scale. For example, with angle 0 and scale 1, a crop corner
                                // at (5, 3) and a position of (100, 50) gives (105, 53).
                                preTransform.Translate(new FPoint(position.X, position.Y));
                                preTransform.Rotate(angle);
                                preTransform.Scale(scale);

                                // move the bounds according to the loc location, relative space is 0,0
                                var wLoc = preTransform.TransformPoint(cropBoundary.Location);

                                // clip to the bounds the primitives, e.g. goes from the 0,0 - 10,10 region
                                primitives = new DrawingBuffer(DrawingPrimitiveUtility.ClipToBounds(primitives, cropBoundary));

                                // convert points back to [0,0]
                                var translate = new Transform();
                                // Shifts the clipped primitives so the crop rectangle's corner
                                // becomes (0, 0), matching the new page size set below.
                                translate.Translate(new FPoint(-cropBoundary.Location.X, -cropBoundary.Location.Y));
                                primitives.GeometricTransform(translate); // move back to 0,0

                                // The new page size is the crop rectangle's size in local units;
                                // the saved scale is applied again to the copy.
                                newProps.PageHeight = cropBoundary.Height;
                                newProps.PageWidth = cropBoundary.Width;
                                newProps.Position = wLoc;
                                // Copies the original rotation and scale to the new entity, so
                                // only its page area and position change.
                                newPDFEntity.Scale = scale;
                                newPDFEntity.AngleRadians = angle;

                                newPDFEntity.SetPrimitiveStream(primitives);

                                newPDFEntity.EntityChanged(newPDFEntity, EntityChangeType.Properties);
                                // An entity with no containing level is added to the job root
                                // instead.
                                if (parent == null)
                                {
                                    JobPortal.Job.AddEntity(newPDFEntity);
                                }
                                else
                                {
                                    parent.AddEntity(newPDFEntity);
                                }
                            }
                            // The status is set only inside this loop, so if the dialog is
                            // cancelled or returns no pickers, the step returns without it, even
                            // though the state still becomes Done.
                            cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                        }
                        // Removes the original only when at least one picker gave a boundary.
                        if (!restoreOriginalState)
                            pdfEntity.Delete();
                    }
                    // Releases the dialog on both the OK path and the cancel path.
                    form.Dispose();
                    // restore angle if we didn't crop

                    if (restoreOriginalState)
                    {
                        // Runs when the dialog was cancelled or no picker produced a boundary, and
                        // puts the original entity back where it was.
                        pdfEntity.AngleRadians = angle;
                        pdfEntity.Position = position;
                        pdfEntity.Scale = scale;
                    }
                    // Always ends after one call; a later call only reports completion again.
                    commandState = CropPDFState.Done;
                    break;
                }
            }
            return cs;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            // Requires exactly one selected item but does not check its type here.
            cmd.Enabled = JobPortal.Job.SelectedItems.Count == 1;
            cmd.Visible = true;
        }

    }
}
