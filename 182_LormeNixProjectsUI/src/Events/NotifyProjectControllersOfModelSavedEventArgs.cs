/*
 * Extends ModelSavedEventArgs with the save time; model id and excluded structure ids go to the
 * base, which turns a null id list into an empty one.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Projects.UI.Events
{
    public class NotifyProjectControllersOfModelSavedEventArgs : ModelSavedEventArgs
    {
        private readonly DateTime _modelSavedDateTime;

        public NotifyProjectControllersOfModelSavedEventArgs(
            Guid modelId,
            IEnumerable<long> excludedStructureIds,
            DateTime modelSavedDateTime)
            : base(modelId, excludedStructureIds)
        {
            _modelSavedDateTime = modelSavedDateTime;
        }

        public DateTime ModelSavedDateTime
        {
            get { return _modelSavedDateTime; }
        }
    }
}
