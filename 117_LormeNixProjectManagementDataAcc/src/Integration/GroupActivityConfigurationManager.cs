/*
 * Chooses between insert and update for group activity settings by first reading the record with
 * the same Id. Deletes and reads pass straight through to a GroupActivitiesDAC it creates itself,
 * which therefore runs on that DAC's default data context.
 */
namespace LormeNix.ProjectManagement.DataAccess.Integration
{
    using System;
    using Administration.BusinessEntities.Integration;
    using ManagementApp.Interfaces.Production;

    public class GroupActivityConfigurationManager : IGroupActivityConfigurationManager
    {
        private readonly GroupActivitiesDAC _dac;

        public GroupActivityConfigurationManager()
        {
            _dac = new GroupActivitiesDAC();
        }

        public void InsertOrUpdateGroupActivities(GroupActivityConfiguration groupActivityConfiguration)
        {
            // Only Production takes this branch; any other GroupType value is handled as delivery.
            if (groupActivityConfiguration.GroupType == GroupType.Production)
            {
                // An existing row means update and a null read means insert. This costs one extra
                // read per save, and the check and the write run as separate calls.
                if (GetProductionActivities(groupActivityConfiguration.Id) != null)
                {
                    _dac.UpdateProductionGroupActivity(groupActivityConfiguration);
                }
                else
                {
                    _dac.InsertProductionActivity(groupActivityConfiguration);
                }
            }
            else
            {
                if (GetDeliveryActivities(groupActivityConfiguration.Id) != null)
                {
                    _dac.UpdateDeliveryGroupActivity(groupActivityConfiguration);
                }
                else
                {
                    _dac.InsertDeliveryActivity(groupActivityConfiguration);
                }
            }
        }

        public void DeleteProductionActivities(Guid groupConfigId)
        {
            _dac.DeleteProductionGroupActivityConfiguration(groupConfigId);
        }

        public void DeleteDeliveryActivities(Guid groupConfigId)
        {
            _dac.DeleteDeliveryGroupActivityConfiguration(groupConfigId);
        }

        public GroupActivityConfiguration GetProductionActivities(Guid groupConfigId)
        {
            return _dac.GetProductionGroupActivityConfiguration(groupConfigId);
        }

        public GroupActivityConfiguration GetDeliveryActivities(Guid groupConfigId)
        {
            return _dac.GetDeliveryGroupActivityConfiguration(groupConfigId);
        }
    }
}
