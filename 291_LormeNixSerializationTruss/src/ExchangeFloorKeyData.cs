/*
 * Groups a floor truss key detail. It reuses a full ExchangeFloorEndData for the bottom-chord end
 * and an ExchangeFloorTopChordEndData for the top-chord end, and adds key ribbon, gap and bearing
 * settings. Both nested objects are held by reference and are null after the parameterless
 * constructor, so they must be null-checked before their properties are read.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorKeyData : ITrussDetailData
    {
        public ExchangeFloorEndData BottomChordEndDetailProps { get; set; }

        public ExchangeFloorTopChordEndData TopChordEndDetailProps { get; set; }

        public float? KeyRibbonThickness { get; set; }

        public float? KeyGap { get; set; }

        public bool? CreateKeyRibbon { get; set; }

        public TopKeyBearing? TopKeyBearingCondition { get; set; }

        public ExchangeFloorKeyData()
        {
        }

        /// <summary>
        /// Stores the two nested objects as the same instances passed in, so edits to either one
        /// elsewhere show through here.
        /// </summary>
        public ExchangeFloorKeyData(ExchangeFloorEndData bottomChordEndDetailProps, ExchangeFloorTopChordEndData topChordEndDetailProps, float? keyRibbonThickness, float? keyGap, bool? createKeyRibbon, TopKeyBearing? topKeyBearingCondition)
        {
            BottomChordEndDetailProps = bottomChordEndDetailProps;
            TopChordEndDetailProps = topChordEndDetailProps;
            KeyRibbonThickness = keyRibbonThickness;
            KeyGap = keyGap;
            CreateKeyRibbon = createKeyRibbon;
            TopKeyBearingCondition = topKeyBearingCondition;
        }
    }
}
