/*
 * A lookup row for a sales delivery area, holding a Guid key and a name, both settable only inside
 * the class.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
	[Table("BusinessMgmt.SalesDeliveryAreas")]
	public sealed class SalesDeliveryAreaModel
	{
		#region Properties

		[Column("SalesDeliveryAreasId")]
		public Guid Id { get; private set; }

		[Column("SaleDeliveryAreaName")]
		public String Name { get; private set; }
		
		#endregion
	}
}
