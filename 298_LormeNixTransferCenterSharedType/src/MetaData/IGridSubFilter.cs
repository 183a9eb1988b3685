/*
 * Base contract for a grid sub-filter: identity, name, description, a settable active flag and a
 * modified flag.
 */
using System.ComponentModel;
using System.Windows;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface IGridSubFilter : System.ICloneable
    {
        int Id { get; }
        bool IsActive { get; set; }
        bool IsModified { get; }
        string Name { get; }
        string Description { get; }
    }
}
