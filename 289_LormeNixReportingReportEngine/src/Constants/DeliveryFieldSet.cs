using System;

namespace LormeNix.Reporting.ReportEngine.Constants
{
	/// <summary>
	/// Each field is its own bit, so fields combine with OR; for example FileName | FilePath = 3.
	/// </summary>
	[Flags]
	public enum DeliveryFieldSet
	{
		None = 0x0,
		FileName = 1, // Report -> File Name
		FilePath = 2, // Report -> File Path

		CommandLine = 4, // Report -> Run Prompt Command

		EmailTo = 8, // Report -> Email To
		EmailSender = 16, // Report -> Sent by Email
		EmailCC = 32, // Report -> Email 'Cc'
		EmailReplyTo = 64, // Report -> Email Reply To Address
		EmailSubject = 128, // Report -> Email Subject
		EmailMessageBody = 256, // Report -> Email Message Body

		/// <summary>
		/// A new field needs the next power of two, which is 1024.
		/// </summary>
		AdditionalAttachments = 512, // Report's File Attachments 
	}
}
