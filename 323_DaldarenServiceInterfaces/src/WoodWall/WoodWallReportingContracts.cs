using System.Collections.Generic;

// Contracts and small types that part 204's wood wall entities (sheets, strip braces, tie plates,
// members) name, and that parts above 204 (185, 186, 021, 134) read; members come with their callers.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a pick on an entity is taken: whether it selects the entity's parent instead, and
    /// whether a context (right-click) pick does.
    /// </summary>
    public class SelectionPreferences
    {
        public bool SelectParent { get; set; }

        public bool ContextSelectParent { get; set; }

        /// <summary>A new set of preferences: the entity itself is selected.</summary>
        public static SelectionPreferences Default
        {
            get { return new SelectionPreferences(); }
        }
    }

    public abstract partial class EntityBase
    {
        /// <summary>How the entity is selected in a view (itself, by default).</summary>
        public virtual SelectionPreferences GetSelectionPreferences(Daldaren.Shared.ViewType viewType)
        {
            return SelectionPreferences.Default;
        }
    }

    /// <summary>A loose (unattached) member that the panel reports list by material.</summary>
    public interface ILooseMemberReporting
    {
        /// <summary>The member's length (its longest side).</summary>
        float GetLongestLength();

        /// <summary>The material selection the member is made of.</summary>
        Daldaren.Materials.MaterialSelectionBase GetMaterialSelection();

        /// <summary>The name the loose member rows show (the member's kind).</summary>
        string LooseReportingEntityName { get; }
    }

    /// <summary>An entity that the management export attaches to its parent piece.</summary>
    public partial interface IManagementAttachable
    {
    }

    /// <summary>A wall member that holes in the panel elevation pass through.</summary>
    public interface IPanelElevationHoleMember
    {
        /// <summary>
        /// The holes bored through the member: where the panel's obstructions pass through it,
        /// and where its lifting points are set in it (part 021 writes them as the member's
        /// features).
        /// </summary>
        IEnumerable<PanelElevationHole> GetPanelElevationHoles();
    }

    /// <summary>A wall that exposes the member problem of its design and its member contacts.</summary>
    public partial interface IExposesMemberProblemWall
    {
        IEnumerable<LormeNix.ModeledWall.IMemberContactArea> GetMemberContactAreas();
    }

    /// <summary>A design grouping of wall members that carries its design solution.</summary>
    public partial interface IWallDesignGroupingWithSolution : LormeNix.ModeledWall.IWallDesignGrouping
    {
    }
}

namespace Daldaren.ServiceInterfaces.Importing
{
    /// <summary>A tag that an importer puts on the entity it creates (what it was made from).</summary>
    [System.Serializable]
    public class CreationTagData
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A group of a wall's entities assembled together (the panel exports list them): its number
    /// and its members.
    /// </summary>
    public interface IAssemblyGroup
    {
        System.Collections.Generic.List<IEntity> Members { get; }

        int GroupID { get; set; }

        void ClearMembers();

        void AddMember(IEntity member);

        void RemoveMember(IEntity member);
    }

    /// <summary>
    /// Makes the walls of one kind: a new wall, the kind's name and its label prefix.
    /// </summary>
    public interface IWallEntityFactory
    {
        Daldaren.Entity.IWall NewInstance();

        string WallTypeString { get; }

        string LabelTemplate { get; }
    }

    /// <summary>An entity whose material list label can hold its own tokens.</summary>
    public interface IMaterialLabelToken
    {
        /// <summary>The entity's values of the label's tokens (the wall adds the member's own).</summary>
        Daldaren.Shared.DisplayProperties.MaterialLabelTokenTemplateData PopulateMaterialLabelTokenData();
    }

    /// <summary>An out-of-plane load over a zone of a wall, held by the wall's member problem.</summary>
    public partial interface IZoneWallLoad
    {
    }

    /// <summary>The markings of a tie plate on the wall's plates.</summary>
    public interface IPlateMarkupDetail
    {
        /// <summary>The text marked on the plate (part 283's export labels the plate with it when it
        /// is not blank).</summary>
        string Label { get; }

        /// <summary>The wall end the marking's symbol points to, in the wall's own frame: 0 its
        /// start, 1 its end (part 283's export turns it round for a wall that does not start at
        /// its right end).</summary>
        int SymbolOrientation { get; }
    }

    /// <summary>The end that a linear check is defined from.</summary>
    public interface ILinearCheckDefiningEnd
    {
    }
}
