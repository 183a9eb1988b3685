/*
 * Carries the inputs and results of one refresh of auto-assigned work stations. The owner type and
 * progress dialog are set once in the constructor and only read afterwards. The error dictionary
 * and the refreshed flag are the parts that change, filled in by whatever code performs the
 * refresh.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI
{
    public class RefreshAutoAssignWorkStationsArgs
    {
        private readonly BusinessObjectType _ownerType;
        private readonly IProgressDialogWindowViewModel _progressDialogWindow;
        /// <summary>
        /// Created here and never replaced, so all callers write broken rules into this one shared
        /// instance. Each scheduled entity can appear only once as a key, with its rules kept in
        /// that entry's list.
        /// </summary>
        private readonly Dictionary<ScheduledEntityDetails, List<BrokenRule>> _errors = new Dictionary<ScheduledEntityDetails, List<BrokenRule>>();
        private bool _hasRefreshedWorkStations;
        public RefreshAutoAssignWorkStationsArgs(BusinessObjectType ownerType, IProgressDialogWindowViewModel progressDialogWindow)
        {
            _ownerType = ownerType;
            _progressDialogWindow = progressDialogWindow;
        }

        public BusinessObjectType OwnerType => _ownerType;

        public IProgressDialogWindowViewModel ProgressDialogWindow => _progressDialogWindow;

        public Dictionary<ScheduledEntityDetails, List<BrokenRule>> Errors => _errors;

        public bool HasRefreshedWorkStations
        {
            get => _hasRefreshedWorkStations;
            set => _hasRefreshedWorkStations = value;
        }
    }
}
