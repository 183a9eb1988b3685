/*
 * A model file path and its lock; IsLocked is false when FileLock is null or its status is not
 * Locked.
 */
using BelvoDex.Gateways.Designer.Client.Common;

namespace LormeNix.Integration.Nimbus.Models
{
    public class ModelFilePathResult
    {
        public string ModelFilePath { get; set; }

        public FileLock FileLock { get; set; }

        public bool IsLocked => FileLock?.Status == FileLockStatus.Locked;
    }
}
