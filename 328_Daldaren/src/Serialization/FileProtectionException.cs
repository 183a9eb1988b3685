namespace Daldaren.Serialization
{
    using System;
    using System.Runtime.Serialization;
    using Daldaren.LocalizedStrings;

    /// <summary>
    /// Exception thrown whenever something goes wrong with Daldaren files that needs to be seen at this level.  Typically
    /// will contain some information that can be displayed or printed to give the user useful information if it has been
    /// handed down through the appropriate methods.
    /// </summary>
    public sealed class FileProtectionException : SerializationException
    {
        public FileProtectionException(Strings.ID messageID)
            : base(Strings.Text(messageID))
        { }

        public FileProtectionException(Strings.ID messageFormatID, string supplementalSubMessage)
            : base(String.Format(Strings.Text(messageFormatID), supplementalSubMessage))
        { }
    }
}
