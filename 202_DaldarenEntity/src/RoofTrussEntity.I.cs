using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// The roof truss's entity type, as the truss grouping and labelling compare trusses by it
    /// (its properties' type description holds it).
    /// </summary>
    public partial class RoofTrussEntity
    {
        public Guid EntityTypeID
        {
            get { return Properties.EntityTypeID; }
        }
    }
}
