/*
 * Holds four alignment settings for webs, splices, chord materials and heels as a sealed settable
 * record. Three are nullable bools, while AlignSplices uses YesNoAsNeededValue instead of bool.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class MasterVariantSettings
    {
        public MasterVariantSettings()
        {
        }

        public MasterVariantSettings(bool? alignWebs, YesNoAsNeededValue? alignSplices, bool? alignChordMaterials, bool? alignHeels)
        {
            AlignWebs = alignWebs;
            AlignSplices = alignSplices;
            AlignChordMaterials = alignChordMaterials;
            AlignHeels = alignHeels;
        }

        public bool? AlignWebs { get; set; }
        /// <summary>
        /// Null on any of these means the setting was not given, which is distinct from false.
        /// </summary>
        public YesNoAsNeededValue? AlignSplices { get; set; }
        public bool? AlignChordMaterials { get; set; }
        public bool? AlignHeels { get; set; }
    }
}
