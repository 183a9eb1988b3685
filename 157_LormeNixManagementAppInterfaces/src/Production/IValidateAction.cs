/*
 * Validates item data for a facility under a named validation action.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IValidateAction
    {
        void Validate(IEnumerable<ItemData> itemData, Guid facilityId);

        string ValidationActionName { get; }
    }
}
