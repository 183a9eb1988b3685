namespace LormeNix.Infrastructure.Entity
{
    /// <summary>
    /// For EntityFrameWork when using xml strings for circumvent the issue of entity framework doesn't support serialization for custom class type.
    /// </summary>
    public interface IXmlSerializableBase
    {
        /// <summary>
        /// Called before the xml serialization is performed.
        /// </summary>
        void OnBeforeXmlSerialize();

        /// <summary>
        /// Called after the xml has been deserialized.
        /// </summary>
        void OnAfterXmlDeserialize();

        /// <summary>
        /// Called when done doing the xml serialization.
        /// </summary>
        void OnDoneXmlSerialization();

        /// <summary>
        /// Serializes states of attributes into an XML string.
        /// </summary>
        /// <param name="typeName">the serialized type name.</param>
        /// <returns>XML string that represents object states.</returns>
        string ToXml(out string typeName);
    }
}
