namespace Daldaren.Shared.DisplayProperties
{
    // The tokens of a wall's label templates (part 204's wall fills them in).
    public static partial class InternalLabelingConstants
    {
        /// <summary>The layer of material the labelled part belongs to.</summary>
        public const string WallLayer = "%WallLayer%";

        /// <summary>Whether the labelled part ships loose (the loose text) or fixed (nothing).</summary>
        public const string AttachedLoose = "%AttachedLoose%";

        /// <summary>The labelled part's length measured level.</summary>
        public const string HorizontalLength = "%HorizontalLength%";
    }
}
