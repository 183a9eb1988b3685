/*
 * Deletes the given model file, taking an optional ignoreExt that defaults to null, and returns a
 * bool.
 */
using LormeNix.Integration.Nimbus.Utilities.FileSystem;

namespace LormeNix.Integration.Nimbus.Utilities
{
    public interface IArchiveManager
    {
        bool DeleteFile(IFileInfo modelfileInfo, string ignoreExt = null);
    }
}
