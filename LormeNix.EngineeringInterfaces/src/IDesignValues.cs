using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The engineering design values of a material, stored as XML in the database.
    /// </summary>
    public interface IDesignValues : IXmlSerializableBase, INullable
    {
        DesignableTypes DesignableTypes { get; set; }
    }
}
