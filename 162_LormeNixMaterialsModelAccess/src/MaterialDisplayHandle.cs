using System;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// A row of the material grids: one material with its values as display cells. The row shows
    /// the original name or the name (alias when set).
    /// </summary>
    public abstract class MaterialDisplayHandle : MaterialWrapperHandle, IComparable<MaterialDisplayHandle>, IMaterialContainer
    {
        public override string Description => Material.Description;

        public bool IsObsolete => Material.IsObsolete;

        protected MaterialDisplayHandle(MaterialHandle materialHandle, bool useOriginalName)
            : base(materialHandle)
        {
            Name = new NameCell(useOriginalName ? Material.OriginalName : Material.Name);
        }

        /// <summary>
        /// By name, unless a row kind has its own order.
        /// </summary>
        public virtual int CompareTo(MaterialDisplayHandle other)
        {
            return ((IComparable<MaterialPropertyWrapperHandle>)this).CompareTo(other);
        }

        /// <summary>
        /// What a screen keeps with the row (e.g. its length-costing item); the handle only holds it.
        /// </summary>
        public object Tag { get; set; }
    }
}
