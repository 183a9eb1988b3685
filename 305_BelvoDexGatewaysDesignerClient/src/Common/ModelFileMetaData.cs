/*
 * Immutable metadata of a model file: revision, whether it is saved on the cloud, the lock owner
 * name and the external path.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    using Interfaces;

    public sealed class ModelFileMetaData : IFileMetaData
    {
        /// <summary>
        /// Parameters arrive as path, revision, exists; path becomes ExternalPath and exists
        /// becomes SavedOnCloud.
        /// </summary>
        public ModelFileMetaData(string path, long revision, bool exists, string lockOwnerName)
        {
            Revision = revision;

            ExternalPath = path;

            SavedOnCloud = exists;

            LockOwnerName = lockOwnerName;
        }

        public long Revision { get; }

        public bool SavedOnCloud { get; }

        public string LockOwnerName { get; }

        public string ExternalPath { get; }
    }
}
