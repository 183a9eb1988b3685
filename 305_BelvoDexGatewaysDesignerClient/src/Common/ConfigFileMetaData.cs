/*
 * Immutable metadata of a config file: owner id, revision and content MD5.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    using Interfaces;

    public sealed class ConfigFileMetaData : IFileMetaData
    {
        public long OwnerId { get; }

        public string ContentMd5 { get; }

        public int Revision { get; }

        /// <summary>
        /// The id parameter is stored as OwnerId.
        /// </summary>
        public ConfigFileMetaData(long id, int revision, string contentMd5)
        {
            OwnerId = id;

            Revision = revision;

            ContentMd5 = contentMd5;
        }
    }
}
