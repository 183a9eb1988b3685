namespace Daldaren.Shared.DisplayProperties.StudAlignment
{
    using System;
    using System.Linq;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// What a stud alignment line follows: the wall's centre line, its exterior line, or a fixed
    /// place that no longer moves with the wall.
    /// </summary>
    public enum StudAlignmentLineLinkType
    {
        LinkedToCenterLine,
        LinkedToExterior,
        LinkedToAbsolute
    }

    /// <summary>
    /// A named group of walls whose studs line up on one alignment line: the walls' properties
    /// (AlignedWallProperties), what the line follows, and whether automatic alignment may use it.
    /// Written from part 204's callers (the stud alignment entity and the wood wall).
    /// </summary>
    [Serializable]
    public class StudAlignmentGroup : PropertiesBase
    {
        public StudAlignmentGroup()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// A copy with its own list of walls (the wall properties are copied too).
        /// </summary>
        protected StudAlignmentGroup(StudAlignmentGroup source)
        {
            Name = source.Name;
            AlignmentLinkType = source.AlignmentLinkType;
            AllowsAutomaticAlignment = source.AllowsAutomaticAlignment;
            foreach (AlignedWallProperties wall in source.OfType<AlignedWallProperties>())
            {
                Add(wall.CreateCopy());
            }
        }

        public string Name { get; set; }

        public StudAlignmentLineLinkType AlignmentLinkType { get; set; }

        public bool AllowsAutomaticAlignment { get; set; }

        /// <summary>
        /// Whether the wall with that id is in the group.
        /// </summary>
        public bool Contains(Guid wallID)
        {
            return this.OfType<AlignedWallProperties>().Any(w => w.EntID == wallID);
        }

        /// <summary>
        /// Takes the wall with that id out of the group.
        /// </summary>
        public void Remove(Guid wallID)
        {
            foreach (AlignedWallProperties wall in this.OfType<AlignedWallProperties>().Where(w => w.EntID == wallID).ToList())
            {
                Remove(wall);
            }
        }

        public virtual StudAlignmentGroup CreateCopy()
        {
            return new StudAlignmentGroup(this);
        }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
            AlignmentLinkType = StudAlignmentLineLinkType.LinkedToCenterLine;
            AllowsAutomaticAlignment = true;
        }
    }
}
