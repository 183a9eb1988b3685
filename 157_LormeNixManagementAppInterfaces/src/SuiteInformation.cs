/*
 * Data contract carrying the suite version as a string.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
   [DataContract]
   public class SuiteInformation
   {
      [DataMember]
      public string SuiteVersion { get; set; }
   }
}
