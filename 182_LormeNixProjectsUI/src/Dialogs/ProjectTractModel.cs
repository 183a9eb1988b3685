/*
 * Wraps a project for the dialog, exposing its name and reference. The numbering system is chosen
 * once, in the constructor, from the project's facility under the Project category. A new project
 * (one without a DatabaseId) gets a reference generated as soon as it is constructed.
 * AutoGenerateReference asks the numbering system manager for a reference and leaves a
 * CancelSequenceNumber callback that releases the sequence number if it goes unused.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Dialogs
{
    public class ProjectTractModel : TractReferenceModel
    {
        private readonly NumberingSystem _numberingSystem;
        private readonly Project _project;

        private string _sequenceNumber;

        public ProjectTractModel(Project project, INumberingSystemManagerBC nsmbc) : base(project)
        {
            _project = project;
            // The numbering system has to be fetched before GenerateReference below, because
            // reference generation reads NumberingSystem.
            _numberingSystem = nsmbc.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.Project);
            // Saved projects keep their stored reference.
            if (!_project.DatabaseId.HasValue)
                GenerateReference();
        }

        public override string Name
        {
            get
            {
                return _project.Name;
            }
            set
            {
                _project.Name = value;
            }
        }

        public override string Reference
        {
            get
            {
                return _project.Reference;
            }
            set
            {
                _project.Reference = value;
                OnPropertyChanged("Reference");
            }
        }
        public override string ValidatorRulesPath
        {
            get
            {
                return "Project.Reference";
            }
        }
        protected override NumberingSystem NumberingSystem
        {
            get
            {
                return _numberingSystem;
            }
        }

        internal override bool AutoGenerateReference()
        {
            if (NumberingSystem.NumberingMethod != NumberingMethod.None)
            {
                // The old sequence number is cleared first, so a failed call does not leave a
                // stale value behind.
                _sequenceNumber = null;
                // The local copy pins the callback to the numbering system in use at generation
                // time.
                var numberingSystem = _numberingSystem;
                var nsmbc = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
                var brokenRule = nsmbc.GenerateReferenceNumberForProject(
                    NumberingSystem,
                    _project.Facility,
                    _project.Id,
                    _project.DatabaseId,
                   out _sequenceNumber,
                   out string reference);
                // The error is shown, but the reference returned by the call is still assigned
                // below.
                if (brokenRule != null)
                {
                    NumberingSystemManagerBC.ShowErrorMessages(brokenRule, null);
                }

                CancelSequenceNumber = () =>
                {
                    // The callback passes the _sequenceNumber field as it stands when the callback
                    // runs; every other id is null because only the project is involved.
                    nsmbc.HandleUnusedSequenceNumber(
                        numberingSystem,
                        _sequenceNumber,
                        _project.Reference,
                        _project.Facility.Business.Id,
                        _project.Facility.Id,
                        customerId: null,
                        salesmanId: null,
                        _project.Id,
                        orderTransactionId: null,
                        structureId: null,
                        _project.DatabaseId,
                        statusId: null);
                    // Clearing the number and the callback makes the release run once only.
                    _sequenceNumber = null;
                    CancelSequenceNumber = null;
                };
                Reference = reference;
                return true;
            }
            return false;
        }
    }
}
