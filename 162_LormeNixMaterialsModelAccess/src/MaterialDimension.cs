namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The sizes of one material that its cost converts by: actual and nominal width and depth,
    /// length, area and weight. A size the material's kind does not have is 0.
    /// </summary>
    public sealed class MaterialDimension
    {
        public MaterialHandle Material { get; }
        public float ActualWidth { get; }
        public float ActualDepth { get; }
        public float NominalWidth { get; }
        public float NominalDepth { get; }
        public float Length { get; }
        public float Area { get; }
        public float Weight { get; }

        private MaterialDimension(MaterialHandle material, float actualDepth, float actualWidth, float nominalDepth, float nominalWidth,
            float length, float area, float weight)
        {
            Material = material;
            ActualDepth = actualDepth;
            ActualWidth = actualWidth;
            NominalDepth = nominalDepth;
            NominalWidth = nominalWidth;
            Length = length;
            Area = area;
            Weight = weight;
        }

        public static MaterialDimension CreateEmpty(MaterialHandle material) =>
            new MaterialDimension(material, 0f, 0f, 0f, 0f, 0f, 0f, 0f);

        public static MaterialDimension CreateSimple(MaterialHandle material, float depth, float width) =>
            new MaterialDimension(material, depth, width, 0f, 0f, 0f, 0f, 0f);

        public static MaterialDimension CreateNominal(MaterialHandle material, float depth, float width, float nominalDepth, float nominalWidth) =>
            new MaterialDimension(material, depth, width, nominalDepth, nominalWidth, 0f, 0f, 0f);

        /// <summary>
        /// A piece of the given length and weight.
        /// </summary>
        public static MaterialDimension CreateLength(MaterialHandle material, float length, float weight) =>
            new MaterialDimension(material, 0f, 0f, 0f, 0f, length, 0f, weight);

        /// <summary>
        /// A sheet: its area is width by length and its weight the mass per area over that area.
        /// </summary>
        public static MaterialDimension CreateSheet(MaterialHandle material, float thickness, float width, float length, float massPerArea) =>
            new MaterialDimension(material, thickness, width, 0f, 0f, length, width * length, massPerArea * width * length);

        public static MaterialDimension CreateArea(MaterialHandle material, float area, float weight) =>
            new MaterialDimension(material, 0f, 0f, 0f, 0f, 0f, area, weight);

        /// <summary>
        /// A fastener: round, so its width and depth are both the diameter.
        /// </summary>
        public static MaterialDimension CreateFastener(MaterialHandle material, float diameter, float length, float weight) =>
            new MaterialDimension(material, diameter, diameter, 0f, 0f, length, 0f, weight);
    }
}
