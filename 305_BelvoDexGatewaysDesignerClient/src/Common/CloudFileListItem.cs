/*
 * Immutable entry describing a cloud file by name, id and owner.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public sealed class CloudFileListItem
    {
        public string FileName { get; }

        public long OwnerId { get; }

        public CloudConfigFileOwner OwnerType { get; }

        public long Id { get; }

        /// <summary>
        /// Parameter order is name, id, ownerId, type, which differs from the property order.
        /// </summary>
        public CloudFileListItem(string fileName, long id, long ownerId, CloudConfigFileOwner type)
        {
            FileName = fileName;

            OwnerId = ownerId;

            OwnerType = type;

            Id = id;
        }
    }
}
