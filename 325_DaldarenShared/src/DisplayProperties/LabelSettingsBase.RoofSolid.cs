using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    public static partial class InternalLabelingConstants
    {
        public const string SetNumber = "%SetNumber%";
        public const string ReleaseGroupLabel = "%ReleaseGroupLabel%";
        public const string OutlookerSet = "%OutlookerSet%";
    }

    public static partial class ExternalLabelingConstants
    {
        public const string RoundedLength = "<RoundedLength>";
        public const string ExactLength = "<ExactLength>";
        public const string Ply = "<Ply>";
        public const string Material = "<Material>";
        public const string SetNumber = "<SetNumber>";
        public const string ReleaseGroupLabel = "<ReleaseGroupLabel>";
        public const string OutlookerSet = "<OutlookerSet>";
    }

    public abstract partial class LabelSettingsBase
    {
        /// <summary>
        /// Whether the labelled members also carry a design tag; none by default.
        /// </summary>
        public virtual bool HasDesignTag
        {
            get { return false; }
        }

        /// <summary>
        /// Where along a member its label sits.
        /// </summary>
        public LabelLocationAlongMember LabelLocationAlongMember { get; set; }
    }

    public abstract partial class DisplayLabelSettingsBase
    {
        /// <summary>
        /// Whether the label's left or right placement is offered; a label setting that places
        /// labels along members says when.
        /// </summary>
        [Browsable(false)]
        public virtual bool LocationLeftRight
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the label's location along the member is offered.
        /// </summary>
        [Browsable(false)]
        public virtual bool DisplayLabelLocation
        {
            get { return false; }
        }
    }
}
