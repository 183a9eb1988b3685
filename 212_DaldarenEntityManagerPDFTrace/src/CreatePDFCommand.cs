/*
 * Converts the selected drawable objects into one new PDF trace entity. It flattens each object's
 * drawing buffer for the current view and keeps only primitives of a few named types. It then
 * shifts them so their bounding box starts at the origin and builds the trace at the box's
 * original location. The trace is added to the current level, and each selected object that
 * supports simple modification is deleted. The whole conversion runs in the first
 * GetNextCommandStep call, and a later call aborts the command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ErrorProvider.SDK;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.CAD;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using System.Drawing;

namespace Daldaren.EntityManager.PDFTrace
{
    public class CreatePDFCommand : BaseCommand
    {
        /// <summary>
        /// Command states
        /// </summary>
        private enum CreatePDFState
        {
            /// <summary>
            /// RouteCommand and the field initializer start in EditProperties, and the single work
            /// step moves to Done.
            /// </summary>
            Done,
            EditProperties,
        }
        private CreatePDFState commandState = CreatePDFState.EditProperties;

        /// <summary>
        /// ParentManager 
        /// </summary>
        private PDFTraceManager ParentManager
        {
            get
            {
                return EntityManager as PDFTraceManager;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="jobPortal"></param>
        /// <param name="entityManager"></param>
        public CreatePDFCommand(int id, IJobPortalEx jobPortal, IEntityManager entityManager)
            : base(id, jobPortal, entityManager)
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
            commandState = CreatePDFState.EditProperties;
            return true;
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
        /// Matches by the exact runtime class name, so a subclass or renamed primitive type is
        /// dropped from the conversion.
        /// </summary>
        private bool SupportedPrimitiveType(Primitive primitive)
        {
            var typeName = primitive.GetType().Name;
            if (typeName == "Line" || typeName == "RectanglePrimitive" || typeName == "PolyLine" || typeName == "TextString" || typeName == "FileImage")
                return true;
            return false;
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
                case CreatePDFState.Done:
                    // Reached only after the conversion step, and it asks the job portal to abort
                    // the command.
                    ParentManager.JobPortal.AbortCommand();
                    break;
                case CreatePDFState.EditProperties:
                    {
                        // 1. Collect all the convertible types
                        var selectedDrawObjects = JobPortal.Job.SelectedItems.GetAllOfType<IDraw>();
                        // Primitives are generated for the current view's type, so the result
                        // reflects what that view draws.
                        var viewType = JobPortal.CurrentView.ViewType;
                        var drawingArgs = DrawingBufferArgs.Default;
                        var primitives = new PrimitiveBuffer();
                        foreach(var so in selectedDrawObjects)
                        {
                            var pf = PrimitiveBuffer.FlattenPrimitives(so.GetDrawingBuffer(viewType, drawingArgs), false).Where(p => SupportedPrimitiveType(p));
                            primitives.AddRange(pf);
                        }

                        // 2. Adjust for bounds position
                        var bounds = primitives.WorldBounds;
                        // Example: bounds at X=10, Y=20 give a translation of (-10, -20), so the
                        // primitives start at (0, 0) while Position keeps (10, 20).
                        var translate = new Transform();
                        translate.Translate(new PointF(-bounds.X, -bounds.Y));
                        primitives.GeometricTransform(translate); // move to 0,0

                        // 3. Create the PDFTrace object with the primitives.
                        var pdfTraceArgs = new PDFTraceEntityArgs();
                        // The fixed name is not localized.
                        pdfTraceArgs.Name = "Generated PDF Trace Object";
                        pdfTraceArgs.Position = bounds.Location;
                        // The page size is the size of the combined bounds of the kept primitives,
                        // before any scaling.
                        pdfTraceArgs.PageSize = bounds.Size;
                        pdfTraceArgs.Scale = new PointF(1.0f, 1.0f);

                        // The new entity is created by the manager and then added to the job's
                        // current level, not to the level of the source objects.
                        var v = ParentManager.CreatePDFTraceObject(primitives, pdfTraceArgs);
                        JobPortal.Job.CurrentLevel.AddEntity(v);

                        // 4. Delete the old selected objects.
                        foreach (var primitiveObject in selectedDrawObjects)
                        {
                            // Only objects that implement ISimpleModify are deleted; any others
                            // stay in the drawing next to the new trace.
                            if(primitiveObject is ISimpleModify entity)
                            {
                                entity.Parent.InitiateEntityDelete(entity);
                            }
                        }

                        // Completes in the same call; there is no property editing step despite
                        // the state name.
                        commandState = CreatePDFState.Done;
                        cs.CommandCurrentStatus = CommandStep.CommandStatus.CommandComplete;
                        break;
                    }
            }
            return cs;
        }

        /// <summary>
        /// Store User results from the CommandStep
        /// </summary>
        /// <param name="step"></param>
        /// <returns></returns>
        public override bool CommandStepUserResults(CommandStep step)
        {
            // No state reads user results, so this always returns false.
            bool retVal = false;
            switch(commandState)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Abort the pending command no matter what state it is in.
        /// </summary>
        /// <returns>whether the abort was successful</returns>
        public override bool Abort()
        {
            // Aborting marks the command as finished; a conversion that has already run is not
            // undone.
            commandState = CreatePDFState.Done;
            return true;
        }

        /// <summary>
        /// Mouse button event. 
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if the key has been processed, false otherwise</returns>
        public override bool MouseButton(UserInput info)
        {
            return (base.MouseButton(info));
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            cmd.Enabled = true;
            cmd.Visible = true;
        }

        public override bool CommandComplete
        {
            get
            {
                return commandState == CreatePDFState.Done;
            }
        }
    }
}
