/*
 * Carries an array of calendar ids that is set as a whole.
 */
using System;

namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface ICalendarParameter
   {
      Guid[] CalendarIds { get; set; }
   }
}
