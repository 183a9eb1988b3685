using System.Collections.Generic;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A member material that stands for a set of alternative lumbers; its design values are the
    /// weakest of theirs.
    /// </summary>
    public interface IAlternateLumber : IMemberMaterial, IHasSeries
    {
        IEnumerable<IMaterial> MaterialCollection();
    }
}
