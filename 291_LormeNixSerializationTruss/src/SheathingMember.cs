/*
 * Stores block length and width, trimmable-end settings and lengths, a count of verticals, a brand
 * string for the trimmable end and a Material, and implements ITrussMember and IPiece; the
 * constructor only stores these values.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class SheathingMember : ITrussMember, IPiece
    {
        public SheathingMember()
        { }

        public SheathingMember(bool? trimmableEnd, int? whichEnd, float? blockLength, float? blockWidth,
                               float? trimmableLength, float? trimmedLength, int? numberOfVerticals,
                               string trimmableEndBrand, Material material)
        {
            TrimmableEnd = trimmableEnd;
            WhichEnd = whichEnd;
            BlockLength = blockLength;
            BlockWidth = blockWidth;
            TrimmableLength = trimmableLength;
            TrimmedLength = trimmedLength;
            NumberOfVerticals = numberOfVerticals;
            TrimmableEndBrand = trimmableEndBrand;
            Material = material;
        }

        public bool? TrimmableEnd { get; set; }
        /// <summary>
        /// A nullable int with no range checked here.
        /// </summary>
        public int? WhichEnd { get; set; }
        public float? BlockLength { get; set; }
        public float? BlockWidth { get; set; }
        public float? TrimmableLength { get; set; }
        public float? TrimmedLength { get; set; }
        public int? NumberOfVerticals { get; set; }
        public string TrimmableEndBrand { get; set; }
        public Material Material { get; set; }
        /// <summary>
        /// Has no setter and is not a constructor parameter; it returns typeof(SheathingMember) for
        /// every instance.
        /// </summary>
        public Type Type { get { return typeof(SheathingMember); } }
    }
}
