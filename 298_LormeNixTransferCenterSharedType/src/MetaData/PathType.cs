/*
 * Says whether a path names a file or a directory.
 */
namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public enum PathType
    {
        File,
        Directory
    }
}
