using Daldaren.Geometry;
using Daldaren.Shared;

// The label members that part 006's floor truss (and part 204's truss header) call on their labels,
// which no part declares: with only the members called.
namespace Daldaren.Entity
{
    public partial interface ILabel
    {
        /// <summary>The switch masks of the label's design tag and condition tag.</summary>
        Mask DesignTagMask { get; set; }

        Mask ConditionTagMask { get; set; }

        /// <summary>Colours the label with the line of the family shown when a user edited it.</summary>
        void SetUserEditedColorMask(System.Enum family, System.Enum lineID);

        /// <summary>Whether the user pinned the label where it stands (it is not placed again).</summary>
        bool IsPinned { get; }

        /// <summary>Moves the label as the segment from the old start and end to the new ones moved.</summary>
        void TranslateLocation(FPoint oldStart, FPoint oldEnd, FPoint newStart, FPoint newEnd);
    }
}
