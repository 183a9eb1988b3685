/*
 * Holds an attachment's name, extension, stream and sales item reference; internal setters let
 * only this assembly fill it in.
 */
using LormeNix.Integration.Nimbus.Utilities.FileSystem;

namespace LormeNix.Integration.Nimbus.Models
{
    public class Attachment
    {
        public string FileName { get; internal set; }
        public IStream Stream { get; internal set; }
        public string Extension { get; internal set; }
        public string SalesItemReference { get; internal set; }
    }
}
