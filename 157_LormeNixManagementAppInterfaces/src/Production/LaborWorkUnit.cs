/*
 * Plain labour entry with a work type, decimal units and a description, serialized through its
 * public properties.
 */
namespace LormeNix.ManagementApp.Interfaces.Production
{
   public class LaborWorkUnit
   {
      public string WorkType { get; set; }

      public decimal WorkUnits { get; set; }

      public string Description { get; set; }
   }
}
