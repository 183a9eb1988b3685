/*
 * Data contract for one user permission: its Guid, a Privilege, a name, and optional facility and
 * dynamic entity Guids, where null means none was given.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Security
{
   [DataContract]
   public class UserPermission
   {
      [DataMember]
      public Guid PermissionId { get; set; }

      [DataMember]
      public Privilege Privilege { get; set; }

      [DataMember]
      public Guid? FacilityId { get; set; }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public Guid? DynamicEntityId { get; set; }
   }
}
