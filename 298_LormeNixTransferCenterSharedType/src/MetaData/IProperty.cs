/*
 * Base metadata property: a nullable Id, a name, visibility, the Ids of its dependencies, change
 * notification, and a CopyFrom that returns a bool.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    public interface IProperty : INotifyPropertyChanged, System.ICloneable
    {
        int? Id { get; }
        string Name { get; }
        bool IsVisible { get; }
        IEnumerable<int> DependencyIds { get; }

        bool CopyFrom( IProperty copy );
    }
}
