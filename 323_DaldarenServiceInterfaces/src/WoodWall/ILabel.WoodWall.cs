using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The label members that part 204's wood wall and its components call on their labels, which no
// part declares: with only the members called.
namespace Daldaren.Entity
{
    public partial interface ILabel
    {
        /// <summary>The entity the label names (a material list item for a design tag).</summary>
        IEntityLabel AssociatedEntity { get; set; }

        /// <summary>The sub view of its view (IEntity.ViewTypeCreatedIn) the label was made for.</summary>
        SubViewType SubViewCreatedIn { get; set; }

        /// <summary>Shows the label in the view whatever view it was made for.</summary>
        void ForceLabelToView(ViewType viewType);

        /// <summary>The settings the label is drawn with (font, pinning, leaders).</summary>
        LabelSettingsBase LabelSettings { get; }

        /// <summary>The design tag drawn after the text.</summary>
        string DesignTag { get; set; }

        /// <summary>The colour mask the label is drawn with: the user's colour once edited.</summary>
        Mask ColorMaskDrawn { get; }

        /// <summary>Whether the user moved or edited the label, and whether it is locked.</summary>
        bool EditedByUser { get; set; }

        bool LockedFlag { get; set; }

        bool TextEditable { get; set; }

        /// <summary>Whether the label is left out of the drawing.</summary>
        bool SuppressLabels { get; set; }

        /// <summary>Whether the text stands far enough from the anchor for a leader.</summary>
        bool ValidLeader { get; }

        /// <summary>Ends the leader on the side of the text nearest the anchor.</summary>
        void AdjustLeaderEndPoint();
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IEntityLabel
    {
        /// <summary>Where the entity puts the label by default (its labels place themselves by it).</summary>
        LocationLabel GetDefaultLabelLocation(Daldaren.Entity.ILabel label);
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial interface IMemberProblemWall
    {
        /// <summary>
        /// The wall's design groupings that the wall design designs, each with its solution (null
        /// before the wall is grouped), and those that need no design.
        /// </summary>
        System.Collections.Generic.List<IWallDesignGroupingWithSolution> DesignGroupings { get; }

        System.Collections.Generic.List<IWallDesignGroupingWithSolution> NonDesignGroupings { get; set; }
    }
}
