/*
 * Describes one trimmable truss end as nullable measurements, a vertical count and three strings.
 * The values are set either one by one or through the full constructor, and none is checked.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class TrimEndInfo
    {
        public float? BlockLength { get; set; }

        public float? BlockWidth { get; set; }

        public float? BlockThickness { get; set; }

        public float? TrimmableLength { get; set; }

        /// <summary>
        /// TrimmedLength is stored independently of TrimmableLength, and nothing here keeps it at
        /// or below that value.
        /// </summary>
        public float? TrimmedLength { get; set; }

        public int? NumberOfVerticals { get; set; }

        public string Material { get; set; }

        public string TrimmableEndBrand { get; set; }

        public string SectionName { get; set; }

        public TrimEndInfo() { }

        /// <summary>
        /// Assigns the nine arguments unchanged and in order.
        /// </summary>
        public TrimEndInfo(float? blockLength, float? blockWidth, float? blockThickness, float? trimmableLength, float? trimmedLength, int? numberOfVerticals, string material, string trimmableEndBrand, string sectionName)
        {
            BlockLength = blockLength;
            BlockWidth = blockWidth;
            BlockThickness = blockThickness;
            TrimmableLength = trimmableLength;
            TrimmedLength = trimmedLength;
            NumberOfVerticals = numberOfVerticals;
            Material = material;
            TrimmableEndBrand = trimmableEndBrand;
            SectionName = sectionName;
        }
    }
}
