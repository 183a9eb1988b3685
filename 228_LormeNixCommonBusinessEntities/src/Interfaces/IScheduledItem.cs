/*
 * Exposes an item's scheduled date and priority, both of them read-only.
 */
using System;


namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface IScheduledItem
   {
      DateTime ScheduledDate { get; }
      int ScheduledPriority { get; }
   }
}
