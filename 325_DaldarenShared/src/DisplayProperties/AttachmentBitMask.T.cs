namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A sheet's attachment as the sheet zone's plan colours take it (part 204's sheet zones cast a
    /// face's attachment to it): the sheet attachments by the values they have in
    /// <see cref="Attachment"/>, so a cast either way keeps the attachment.
    /// </summary>
    public enum AttachmentBitMask
    {
        Attached = Attachment.Attached,
        Loose = Attachment.Loose,
        Nail = Attachment.Nail,
        LedgerBoard = Attachment.LedgerBoard
    }
}
