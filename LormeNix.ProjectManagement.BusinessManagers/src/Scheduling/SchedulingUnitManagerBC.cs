using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.DataAccess.Scheduling;
using LormeNix.Infrastructure.ManagerBC;
using AdministrationResource = LormeNix.Administration.Resources.Resource;
using SchedulingUnitType = LormeNix.Administration.BusinessEntities.Scheduling.SchedulingUnitType;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The manager controller of scheduling units.
    /// </summary>
    public partial class SchedulingUnitManagerBC : ChildEntityManagerBC<SchedulingUnit, SchedulingUnitManagerBC>, ISchedulingUnitManagerBC
    {
        private const string SchedulingUnitsFieldName = "_schedulingUnitsCollection";

        protected override bool Realize(SchedulingUnit entity)
        {
            return true;
        }

        /// <summary>
        /// Gives the facility's uncompleted order transactions, structures, items or groups (the
        /// calendar's scheduling level) that its triggers reach a scheduling unit of the calendar,
        /// behind the dialog service's progress window. Those that already have one keep it, unless
        /// <paramref name="recalculate"/> is set: then the calendar's units are all made anew. The
        /// unit's size is worked out when it is saved. Gives the rules broken.
        /// </summary>
        public IEnumerable<BrokenRule> CreateAndCalculateSchedulingUnitsForExistingEntities(Calendar calendar, Guid facilityId, ICommonDialogService dialogService, bool recalculate)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            var brokenRules = new List<BrokenRule>();
            var task = new Task(() => brokenRules.AddRange(CreateSchedulingUnits(calendar, facilityId, recalculate)));
            dialogService.ShowProgressDialog(task, AdministrationResource.SchedulingUnits_ProgressWindowTitle, AdministrationResource.SchedulingUnits_ProgressStatusText);
            if (task.Exception != null)
            {
                throw task.Exception.InnerException;
            }

            return brokenRules;
        }

        private IEnumerable<BrokenRule> CreateSchedulingUnits(Calendar calendar, Guid facilityId, bool recalculate)
        {
            var schedulingUnitDAC = (SchedulingUnitDAC)DAC;
            var brokenRules = new List<BrokenRule>();
            if (recalculate)
            {
                brokenRules.AddRange(schedulingUnitDAC.DeleteByCalendarId(calendar));
                if (brokenRules.Any())
                {
                    return brokenRules;
                }
            }

            Type ownerType;
            List<KeyValuePair<Guid, long?>> owners;
            switch (calendar.SchedulingLevel)
            {
                case BusinessObjectType.OrderTransaction:
                case BusinessObjectType.Structure:
                case BusinessObjectType.Item:
                    ownerType = calendar.SchedulingLevel == BusinessObjectType.OrderTransaction ? typeof(OrderTransaction)
                        : calendar.SchedulingLevel == BusinessObjectType.Structure ? typeof(Structure) : typeof(Item);
                    owners = schedulingUnitDAC.GetUncompletedOTStructureOrItemIdsByFacility(calendar, facilityId).SelectMany(pair => pair.Value).ToList();
                    break;
                default:
                    if (!Enum.TryParse(calendar.SchedulingLevel.ToString(), out GroupType groupType))
                    {
                        return brokenRules;
                    }

                    ownerType = typeof(Group);
                    owners = schedulingUnitDAC.GetUncompletedGroupIdsByFacility(calendar, groupType, facilityId)
                        .Select(pair => new KeyValuePair<Guid, long?>(pair.Key, pair.Value)).ToList();
                    break;
            }

            var ownersWithUnits = recalculate ? new HashSet<long>() : new HashSet<long>(schedulingUnitDAC.GetScheduledUnitSizesbyCalendar(calendar.Id).Select(map => map.OwnerID));
            SchedulingUnitType unitType = calendar.FacilityCalendarsCollection.FirstOrDefault(facilityCalendar => facilityCalendar.FacilitiesId == facilityId)?.SchedulingUnitType ?? default(SchedulingUnitType);
            ChangedEntity[] changes = owners
                .Where(owner => !owner.Value.HasValue || !ownersWithUnits.Contains(owner.Value.Value))
                .Select(owner => new ChangedEntity(ownerType, owner.Key, SchedulingUnitsFieldName,
                    new SchedulingUnit(Guid.NewGuid(), calendar.Id, owner.Key, unitType, calendar.SchedulingLevel), ChangedStatus.Added))
                .ToArray();
            if (changes.Length > 0)
            {
                brokenRules.AddRange(TransactionManager.DefaultInstance.Save(changes));
            }

            return brokenRules;
        }
    }
}
