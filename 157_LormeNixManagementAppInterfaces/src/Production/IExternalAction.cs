/*
 * An action that an external product offers, named by product and action IDs and run on GroupData.
 */
using System;
using System.Collections.Generic;
using Prism.Events;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IExternalAction
    {
        Guid ProductId { get; }
        Guid ActionId { get; }
        string ProductName { get; }
        string ActionName { get; }
        void ExecuteAction(IEnumerable<GroupData> jobData);
    }
}
