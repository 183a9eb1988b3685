/*
 * Pairs a shape name with a web set number; both may be null, and the two constructors differ only
 * in whether the values are set at creation.
 */
#nullable enable
namespace LormeNix.Serialization.Truss
{
    public sealed class StandardWebSetInfo
    {
        public string? ShapeName { get; set; }
        public int? WebSetNum { get; set; }

        public StandardWebSetInfo()
        {
        }

        public StandardWebSetInfo(string? shapeName, int? webSetNum)
        {
            ShapeName = shapeName;
            WebSetNum = webSetNum;
        }
    }
}
