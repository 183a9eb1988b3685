/*
 * Data contract pairing a calendar name with a decimal count of units.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   [DataContract]
   public class CalendarData
   {
      [DataMember]
      public string CalendarName { get; set; }

      [DataMember]
      public decimal CalendarUnits { get; set; }
   }

}
