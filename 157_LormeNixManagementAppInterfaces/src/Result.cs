/*
 * Data contract reporting the outcome of an operation as an error flag plus a message.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
   [DataContract]
   public class Result
   {
      [DataMember]
      public bool HasErrors { get; set; }

      [DataMember]
      public string ResultMessage { get; set; }
   }
}
