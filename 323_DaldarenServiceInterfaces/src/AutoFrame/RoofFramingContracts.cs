using System.Collections;


namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A manager of roof framing members that the auto-frame's member removal (part 088) asks to take
    /// out the members it made by hand under a framing set: girders and the others apart.
    /// </summary>
    public interface IManageRoofFraming
    {
        bool CanDeleteNonGirderEntityOnAutoFrame(IEntity entity);

        bool CanDeleteGirderEntityOnAutoFrame(IEntity entity);

        /// <summary>
        /// Takes the entity out; true when it was.
        /// </summary>
        bool DeleteEntityOnAutoFrame(IEntity entity);
    }
}

namespace Daldaren.Entity
{
    // The roof lines as part 088 adds to them: a line not held yet, a line no held line covers, and
    // the untyped list of the collection it was written against.
    public partial class TrussSetGeometricLineCollection
    {
        /// <summary>
        /// Adds the line unless the collection holds it; true when added.
        /// </summary>
        public bool AddUnique(TrussSetGeometricLine line)
        {
            if (Contains(line))
                return false;
            Add(line);
            return true;
        }

        /// <summary>
        /// Adds the line unless a held line covers it (both its ends lie on a held line's segment, within
        /// the distance tolerance); true when added.
        /// </summary>
        public bool AddSubsetUnique(TrussSetGeometricLine line)
        {
            if (line.Segment != null)
            {
                foreach (TrussSetGeometricLine held in this)
                {
                    if (held.Segment != null &&
                        held.Segment.IsPointOnEdge(line.Segment[0], Daldaren.Shared.Units.ToleranceDistance) &&
                        held.Segment.IsPointOnEdge(line.Segment[1], Daldaren.Shared.Units.ToleranceDistance))
                        return false;
                }
            }
            Add(line);
            return true;
        }

        /// <summary>
        /// The lines as an untyped list (the collection itself), as the collections derived from it read
        /// them.
        /// </summary>
        protected IList List
        {
            get { return this; }
        }
    }
}
