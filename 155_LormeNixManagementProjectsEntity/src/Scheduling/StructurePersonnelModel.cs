/*
 * Maps the estimator and designer assigned to a structure row in BusinessMgmt.Structures, the same
 * table TractElevationModel reads.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

namespace LormeNix.Management.Projects.EntityFramework.Models.Scheduling
{
	[Table("BusinessMgmt.Structures")]
	public class StructurePersonnelModel: ObservableObject
	{
		private Guid _estimatorId;
		private Guid _designerId;

		[Column("Structures_Id")]
		[Key]
		public long DatabaseId { get; set; }

		[Column("Transactions_Id")]
		public long OrderTransactionId { get; set; }

		[Column("EstimatorId")]
		public Guid EstimatorId
		{
			get => _estimatorId; 
			// Both personnel ids go through the inherited Set helper with their backing fields,
			// not plain auto-properties.
			set => Set(ref _estimatorId, value);
		}

		[Column("DesignerId")]
		public Guid DesignerId
		{
			get => _designerId;
			set => Set(ref _designerId, value);
		}
	}
}
