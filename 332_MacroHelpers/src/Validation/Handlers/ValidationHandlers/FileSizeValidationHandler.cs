/*
 * Checks the job's file size against a baseline. Both node-listing methods yield nothing; instead,
 * GetValidationData_Job hands out a data object that captures the job portal, while selected
 * entities get null data. ValidationFileName measures the job through that portal and writes the
 * size and the default tolerance as baseline text named "FileSizeValidation". CreateValidation
 * builds a FileSizeValidation from the baseline path. HasChildNodes is false, so the check appears
 * as one leaf.
 */
using MacroHelpers.Validation.JobLoad;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class FileSizeValidationHandler : BaseClasses.BaseValidationHandler
    {
        public override BaseClasses.ValidationCategory Category => BaseClasses.ValidationCategory.FileSize;

        public override bool UtilizesBaselineFile => true;

        public override bool HasChildNodes => false;

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            return Enumerable.Empty<IMacroValidationNode>();
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            yield break;
        }

        /// <summary>
        /// Holds only the portal so the size can be measured later. ToString returns fixed text and
        /// never triggers the measurement.
        /// </summary>
        internal class FileSizeValidationData
        {
            public IJobPortalEx Portal { get; private set; }
            public FileSizeValidationData(IJobPortalEx portal)
            {
                this.Portal = portal;
            }

            public override string ToString()
            {
                return "File size validation data";
            }
        }

        public override object GetValidationData_Job(IViewRouter view)
        {
            // Calling this captures the portal but does not compute the size yet.
            return new FileSizeValidationData(view.JobPortalEx());
        }

        public override object GetValidationData_SelectedEntities(IViewRouter view)
        {
            return null;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // Exact type match, so only this handler's data object is claimed.
            return node.ValidationData.GetType() == typeof(FileSizeValidationData);
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            // The baseline path is passed on as given, even if null or blank. This differs from
            // handlers that require a path before building.
            var first = nodes.First();
            if (first.ValidationData is FileSizeValidationData)
            {
                //This doesn't need the node data passed to it, because it always just returns the current job's file size
                return new FileSizeValidation(baselineFilePath);
            }

            return null;
        }

        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            var first = nodes.First();
            if (first.ValidationData is FileSizeValidationData)
            {
                var fileSizeData = first.ValidationData as FileSizeValidationData;

                //If we're using this method then we need the file size, but this method gets called
                //often enough that we don't want to always do that calculation, so it has to be in here 
                //instead of something like the ToString.
                Dictionary<FileSizeValidation.FileSizeValidationItems, String> items = new Dictionary<FileSizeValidation.FileSizeValidationItems, String>();
                // Each key is added once, so Dictionary.Add cannot hit a duplicate. The size is
                // stored as its string form next to the default tolerance.
                items.Add(FileSizeValidation.FileSizeValidationItems.FileSize, FileSizeValidation.GetSizeOfJob(fileSizeData.Portal).ToString());
                items.Add(FileSizeValidation.FileSizeValidationItems.Tolerance, FileSizeValidation.DefaultTolerance.ToString());
                // Whatever GenerateBaselineFileData returns is concatenated without a separator to
                // form the file contents.
                fileData = string.Join("", FileSizeValidation.GenerateBaselineFileData(items));
                return "FileSizeValidation";
            }

            fileData = null;
            return null;
        }
    }
}
