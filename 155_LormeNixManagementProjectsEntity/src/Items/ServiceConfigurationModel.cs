/*
 * Maps a service's Guid and name, along with the transaction service rows that reference it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.Items
{
   [Table("BusinessMgmt.Services")]
   public class ServiceConfigurationModel
   {
      [Column("ServicesId")]
      public Guid Id { get; internal set; }

      [Column("ServiceName")]
      public string Name { get; internal set; }

      /// <summary>
      /// Initialized to an empty list, so it is never null on a new instance.
      /// </summary>
      [InverseProperty("ServiceConfiguration")]
      internal ICollection<TransactionServiceModel> TransactionServices { get; } = 
         new List<TransactionServiceModel>();
   }
}
