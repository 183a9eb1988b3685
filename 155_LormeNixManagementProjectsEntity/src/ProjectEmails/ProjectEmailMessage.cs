/*
 * Holds one email stored against a project-side owner, with its headers, body and the read
 * receipts recorded for it. The public constructor is the only place that checks the owner type
 * and fills the fields. Every setter is private, so nothing outside the class can change an
 * instance afterwards. OwnerTypeByte stores the enum as a byte, and OwnerType casts it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails
{
	[Table("BusinessMgmt.ProjectEmailMessages")]
	public sealed class ProjectEmailMessage
	{
		/// <summary>
		/// This constructor sets nothing but the Id initializer, so ConversationId, MessageId and
		/// Subject stay null here.
		/// </summary>
		public ProjectEmailMessage()
		{
		}

		public ProjectEmailMessage(long ownerId, BusinessObjectType ownerType, string conversationId, string messageId,
			DateTime recievedDate, string subject, string body,
			string from, string toLine, string ccLine)
		{
			// The check runs before any assignment, so a rejected owner type leaves no half-filled
			// object. Only OrderTransaction, Project and FusionOrderHeader pass.
			if (ownerType != BusinessObjectType.OrderTransaction && ownerType != BusinessObjectType.Project && ownerType != BusinessObjectType.FusionOrderHeader)
				throw new ArgumentException($"{ownerType} is not valid for ProjectEmailMessage. Only Structure, OrderTransaction, and Project are valid.");

			OwnerId = ownerId;
			OwnerTypeByte = (byte) ownerType;
			ConversationId = conversationId;
			MessageId = messageId;
			RecievedDateTime = recievedDate;
			Subject = subject;
			Body = body;
			From = from;
			ToLine = toLine;
			CcLine = ccLine;
		}

		/// <summary>
		/// The initializer runs under both constructors, so every new instance gets a fresh Guid.
		/// </summary>
		[Column("ProjectEmailMessagesId")]
		public Guid Id { get; private set; } = Guid.NewGuid();

		[Column("Body")]
		public string? Body { get; private set; }

		[Column("CcLine")]
		public string? CcLine { get; private set; }

		/// <remarks>Not stored by Exchange, but used by Outlook (e.g. to thread emails in a conversation), not sure if we need it</remarks>
		[Column("ConversationId")]
		[MaxLength(512)]
		[Required]
		public string ConversationId { get; private set; }

		[Column("From")]
		public string? From { get; private set; }

		/// <remarks>Exchange does not return a Exchange ID, only one for Outlook</remarks>
		[Column("MessageId")]
		[Required]
		[MaxLength(512)]
		public string MessageId { get; private set; }

		[Column("Owner_Id")]
		public long OwnerId { get; private set; }

		[Column("OwnerType")]
		public byte OwnerTypeByte { get; private set; }

		[NotMapped]
		public BusinessObjectType OwnerType => (BusinessObjectType) OwnerTypeByte;

		[InverseProperty(nameof(ReadReceipt.Message))]
		public ICollection<ReadReceipt>? ReadReceipts { get; private set; }

		[Column("RecievedDateTime")]

		public DateTime RecievedDateTime { get; private set; }

		[Column("Subject")]
		[MaxLength(255)]
		[Required]
		public string Subject { get; private set; }

		[Column("ToLine")]
		public string? ToLine { get; private set; }
	}
}
