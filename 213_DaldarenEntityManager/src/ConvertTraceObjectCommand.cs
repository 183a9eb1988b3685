/*
 * Converts the selected 3D trace entities that carry MXF data by deleting them and importing their
 * MXF data again as a new job import. RouteCommand only arms the command. A single
 * GetNextCommandStep call then does all of the work: it collects the traces, removes them, runs
 * MXFJobImporter, ends the command through the entity manager and reports completion.
 */
using System;
using System.Collections.Generic;

using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.MxfImporter;
using Daldaren.Entity;
using Daldaren.MxfUtilities;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.EntityManager
{
    internal class ConvertTraceObjectCommand : BaseCommand
    {
        public enum InputState
        {
            ConvertObject,
            Done
        };

        /// <summary>
        /// Starts as Done, so GetNextCommandStep does nothing and returns an empty step until
        /// RouteCommand sets ConvertObject.
        /// </summary>
        private InputState currentState = InputState.Done;

        public ConvertTraceObjectCommand(int cmdID, IJobPortalEx theJobPortal)
            : base(cmdID, theJobPortal, null)
        {

        }

        public override bool RouteCommand(ViewType viewType)
        {
            currentState = InputState.ConvertObject;
            return true;
        }

        public override CommandStep GetNextCommandStep()
        {
            CommandStep retVal = new CommandStep();

            // Both lists are filled in the same branch, so importList holds the MXF data of
            // exactly the traces that get deleted, in the same order.
            List<ITraceEntity3D> tracesToRemove = new List<ITraceEntity3D>();
            List<MxfImportData> importList = new List<MxfImportData>();

            switch (currentState)
            {
                case InputState.ConvertObject:
                    foreach (HitTestDetail item in JobPortal.Job.SelectedItems)
                    {
                        ITraceEntity3D trace = item.Entity as ITraceEntity3D;
                        if (trace != null && trace.MXFData != null)
                        {
                            // A trace for which FindParent finds an ITraceEntity3D parent is
                            // skipped; only traces with no trace parent are converted.
                            if (trace.FindParent<ITraceEntity3D>() == null)
                            {
                                tracesToRemove.Add(trace);
                                importList.Add(trace.MXFData);
                            }
                        }
                    }

                    // The deletes run in a second pass, so the scan of SelectedItems ends before
                    // any entity is removed.
                    foreach (ITraceEntity3D trace in tracesToRemove)
                    {
                        // The parent is told about the removal before the trace itself is deleted.
                        trace.Parent.EntityRemoved(trace);
                        trace.Delete();
                    }

                    // If no selected item qualified, no importer is created and the command still
                    // completes.
                    if (importList.Count > 0)
                    {
                        MXFJobImporter importer = new MXFJobImporter();
                        importer.ImportData(importList, JobPortal);
                    }

                    // Sets the state back to Done, so a further call returns a default step and
                    // does no more work.
                    JobPortal.CurrentEntityManager.AbortCommand();
                    currentState = InputState.Done;
                    retVal.CommandCurrentStatus = CommandStep.CommandStatus.Completed;
                    break;
                default:
                    break;
            }
            return retVal;
        }

        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            bool canConvert = false;
            switch (cmd.MenuCategory)
            {
                case MenuCategories.DetailTrace3DMenu:
                    // The command is shown and enabled only in the detail trace menu, and only
                    // when the selection holds at least one trace. In every other menu category
                    // canConvert stays false, which hides the command.
                    canConvert = JobPortal.Job.SelectedItems.Count > 0 
                        && JobPortal.Job.SelectedItems.Contains(typeof(ITraceEntity3D));
                    break;
            }
            cmd.Enabled = cmd.Visible = canConvert;
        }

    }
}
