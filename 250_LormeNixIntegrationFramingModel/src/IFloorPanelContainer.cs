/*
 * Extends a group with what a floor panel carries: the ids and names of its floor container and
 * level, related entity ids, lifting points and weight, text annotations, member holes, nailing
 * lines, and the members and panels it touches.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IFloorPanelContainer : IGroup
    {
        Guid FloorContainerID { get; }
        string FloorContainerName { get; }
        Guid LevelID { get; }
        string LevelName { get; }
        /// <summary>
        /// The associated and decking sheet entities appear only as ids, not as entity objects.
        /// </summary>
        IEnumerable<Guid> AssociatedEntityIDs { get; }
        IEnumerable<Guid> DeckingSheetEntityIDs { get; }
        IFloorPanelLiftingPoints FloorPanelLiftingPoints { get; }
        float FloorPanelWeight { get; }
        List<MarkupInterfaces.ITextAnnotation> TextAnnotationsList { get; }
        IEnumerable<IMemberHole> MemberHoles { get; }
        IEnumerable<INailingLine> NailingLines { get; }
        /// <summary>
        /// Contacting members and adjacent floor panels use the same IContactingMember shape.
        /// </summary>
        IEnumerable<IContactingMember> ContactingMembers { get; }
        IEnumerable<IContactingMember> AdjacentFloorPanels { get; }
    }
}
