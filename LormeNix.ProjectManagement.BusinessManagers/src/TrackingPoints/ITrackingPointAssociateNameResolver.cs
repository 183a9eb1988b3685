using System;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Turns the id that a tracking point value holds (a selection list item, a status, a person)
    /// into the name shown for it; null where the id is not known. The projects controller, the
    /// tracking point items and the multi-family job creation (part 182) and the management
    /// integration (part 153) implement it.
    /// </summary>
    public interface ITrackingPointAssociateNameResolver
    {
        string ResolveAssociateName(Guid associateId);
    }
}
