using System;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The truss type of a material default scheme whose member lumber settings it holds.
    /// </summary>
    public class TrussLumberDefault
    {
        private readonly Guid _id;
        private readonly Guid _trussTypeId;

        public Guid Id => _id;
        public Guid TrussTypeId => _trussTypeId;

        public TrussLumberDefault(Guid id, Guid trussTypeId)
        {
            _id = id;
            _trussTypeId = trussTypeId;
        }

        /// <summary>
        /// Whether item holds the same values; a provider writes nothing for an unchanged record.
        /// </summary>
        public bool Same(TrussLumberDefault item)
        {
            if (ReferenceEquals(this, item))
                return true;
            if (item == null)
                return false;
            return _id == item._id
                && _trussTypeId == item._trussTypeId;
        }
    }
}
