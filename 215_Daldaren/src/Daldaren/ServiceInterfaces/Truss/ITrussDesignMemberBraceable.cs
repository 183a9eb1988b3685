namespace Daldaren.ServiceInterfaces.Truss
{
    using System.Collections.Generic;

    /// <summary>
    /// Implemented by truss design members that can record which members brace them.
    /// </summary>
    public interface ITrussDesignMemberBraceable
    {
        /// <summary>
        /// Whether the member is braced
        /// </summary>
        bool IsBraced { get; }

        /// <summary>
        /// Gets the web members that are associated with this truss design member
        /// </summary>
        IEnumerable<IEntity> BracingMembers { get; }

        /// <summary>
        /// Updates the associated bracing information
        /// </summary>
        /// <param name="bracingMembers">The associated bracing members</param>
        void UpdateAssociatedBracingMembers(IEnumerable<IEntity> bracingMembers);
    }
}
