/*
 * Data contract naming a saved search by Guid and name, along with its SearchType.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
   [DataContract]
   public class Search
   {
      [DataMember]
      public Guid Id { get; set; }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public SearchType SearchType { get; set; }
   }
}
