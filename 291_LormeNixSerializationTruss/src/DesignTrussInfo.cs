/*
 * Holds basic values for one truss. There is no parameterless constructor, so an instance can only
 * be created through the eight-argument constructor, though every property stays publicly settable
 * afterwards.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class DesignTrussInfo
    {
        public DesignTrussInfo(bool? useExistingMaterial, bool? isGirder, float? span, int? quantity, LevelTypeEnum? frameType, int? loadCaseCount, int[] switches, string trussName)
        {
            UseExistingMaterial = useExistingMaterial;
            IsGirder = isGirder;
            Span = span;
            Quantity = quantity;
            FrameType = frameType;
            LoadCaseCount = loadCaseCount;
            // Stores the caller's array reference, so later changes to that array show up here.
            // Its length is not checked against LoadCaseCount or any other value.
            Switches = switches;
            TrussName = trussName;
        }

        public bool? UseExistingMaterial { get; set; }
        public bool? IsGirder { get; set; }
        public float? Span { get; set; }
        public int? Quantity { get; set; }
        public LevelTypeEnum? FrameType { get; set; }
        public int? LoadCaseCount { get; set; }
        public int[] Switches { get; set; }
        public string TrussName { get; set; }
    }
}
