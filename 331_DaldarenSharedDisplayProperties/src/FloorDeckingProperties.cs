using System;
using Daldaren.Geometry;
using Daldaren.Materials;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a floor is decked (a step floor's or a floor container's): the sheathing, how it is
    /// attached to the framing, which way its sheets run, the edge its rows start from, the offset
    /// of each row, and how far it holds back from the outer perimeter. Never changed once made:
    /// each change is a new instance (the New methods).
    /// </summary>
    [Serializable]
    public sealed class FloorDeckingProperties : PropertiesBase
    {
        /// <summary>How the decking is fixed to the framing.</summary>
        public enum AttachmentType
        {
            Nailed,
            NailedAndGlued,
        }

        private readonly NonDesignMaterialSelection sheathing;
        private readonly AttachmentType attachment;
        private readonly DeckingOrientationType orientation;
        private readonly LineSeg deckingEdge;
        private readonly float rowOffset;
        private readonly float externalPerimeterHoldback;
        private readonly bool overrideSheathing;

        private FloorDeckingProperties()
        {
            attachment = AttachmentType.Nailed;
            orientation = DeckingOrientationType.Horizontal;
        }

        private FloorDeckingProperties(NonDesignMaterialSelection sheathing, AttachmentType attachment, DeckingOrientationType orientation,
            LineSeg deckingEdge, float rowOffset, float externalPerimeterHoldback, bool overrideSheathing)
        {
            this.sheathing = sheathing;
            this.attachment = attachment;
            this.orientation = orientation;
            this.deckingEdge = deckingEdge;
            this.rowOffset = rowOffset;
            this.externalPerimeterHoldback = externalPerimeterHoldback;
            this.overrideSheathing = overrideSheathing;
        }

        public NonDesignMaterialSelection Sheathing => sheathing;

        public AttachmentType Attachment => attachment;

        public DeckingOrientationType Orientation => orientation;

        /// <summary>The floor's edge the first row of sheets lies along (none: the floor's first edge).</summary>
        public LineSeg DeckingEdge => deckingEdge;

        public float RowOffset => rowOffset;

        public float ExternalPerimeterHoldback => externalPerimeterHoldback;

        /// <summary>The sheathing is this floor's own, not the level's floor settings'.</summary>
        public bool OverrideSheathing => overrideSheathing;

        public static FloorDeckingProperties New()
        {
            return new FloorDeckingProperties();
        }

        /// <summary>A copy of <paramref name="source"/> (the defaults for none).</summary>
        public static FloorDeckingProperties New(FloorDeckingProperties source)
        {
            if (source == null)
                return New();
            return new FloorDeckingProperties(source.Sheathing, source.Attachment, source.Orientation, source.DeckingEdge,
                source.RowOffset, source.ExternalPerimeterHoldback, source.OverrideSheathing);
        }

        public static FloorDeckingProperties New(NonDesignMaterialSelection sheathing, AttachmentType attachment, DeckingOrientationType orientation,
            LineSeg deckingEdge, float rowOffset, float externalPerimeterHoldback, bool overrideSheathing)
        {
            return new FloorDeckingProperties(sheathing, attachment, orientation, deckingEdge, rowOffset, externalPerimeterHoldback, overrideSheathing);
        }

        public override void InitializeDefaultValues()
        {
        }
    }
}
