/*
 * Records that one employee has read one stored email message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;

namespace LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails
{
	[Table("BusinessMgmt.ProjectEmailMessageReadReceipts")]
	public sealed class ReadReceipt
	{
		/// <summary>
		/// It is internal, so code outside this assembly must supply both ids.
		/// </summary>
		internal ReadReceipt()
		{
		}

		public ReadReceipt(Guid projectEmailMessageId, Guid employeeId)
		{
			ProjectEmailMessageId = projectEmailMessageId;
			EmployeeId = employeeId;
		}

		/// <summary>
		/// Key orders 0 and 1 make the message id and the employee id one composite key, so an
		/// employee can have at most one receipt per message.
		/// </summary>
		[Column("ProjectEmailMessagesId", Order = 0)]
		[ForeignKey(nameof(Message))]
		[Key]
		public Guid ProjectEmailMessageId { get; private set; }

		public ProjectEmailMessage? Message { get; private set; }

		[Column("EmployeesId", Order = 1)]
		[ForeignKey(nameof(Employee))]
		[Key]
		public Guid EmployeeId { get; private set; }

		public EmployeeModel? Employee { get; private set; }
	}
}
