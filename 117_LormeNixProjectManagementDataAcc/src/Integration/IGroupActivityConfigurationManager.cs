/*
 * Reads a group's delivery or production activity configuration, looked up by the group
 * configuration's Guid.
 */
using System;
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.ProjectManagement.DataAccess.Integration
{
    public interface IGroupActivityConfigurationManager
    {
        GroupActivityConfiguration GetDeliveryActivities(Guid groupConfigId);
        GroupActivityConfiguration GetProductionActivities(Guid groupConfigId);
    }
}
