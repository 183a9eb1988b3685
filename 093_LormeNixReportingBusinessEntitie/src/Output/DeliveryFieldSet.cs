/*
 * Delivery field flags, one bit each from 0x1 to 0x200, combined with bitwise OR; for example
 * FileName | FilePath is 0x3, and None is 0.
 */
using System;

namespace LormeNix.Reporting.BusinessEntities.Output
{
    [Flags]
    public enum DeliveryFieldSet
    {
        None = 0x00000000,
        FileName = 0x00000001,
        FilePath = 0x00000002,
        CommandLine = 0x00000004,
        EmailTo = 0x00000008,
        EmailSender = 0x00000010,
        EmailCC = 0x00000020,
        EmailReplyTo = 0x00000040,
        EmailSubject = 0x00000080,
        EmailMessageBody = 0x00000100,
        AdditionalAttachments = 0x00000200
    }
}
