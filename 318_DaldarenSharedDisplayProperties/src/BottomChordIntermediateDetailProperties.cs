using System;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a bottom chord bearing inside the truss: its place, the verticals over
    /// it and their webbing, the strongback vertical, a field cut. Lengths are in display units.
    /// Interned: change it through the New_… methods.
    /// </summary>
    [Serializable]
    public class BottomChordIntermediateDetailProperties : InternedDetailProperties<BottomChordIntermediateDetailProperties>
    {
        private float? location;
        private int verticals;
        private bool addStrongbackVertical;
        private VerticalDetailWebbingStyles verticalDetailWebbingStyle;
        private StrongbackVerticalsHorizontalPlacement strongbackVerticalHorizontalPlacement;
        private StrongbackVerticalsVerticalPlacement strongbackVerticalVerticalPlacement;
        private bool cutInField;
        private float fieldCutGap;
        private InteriorDetailVerticalJustification interiorDetailVerticalJustification;
        private bool isNonModeled;

        protected override object[] Values => new object[] { location, verticals, addStrongbackVertical, verticalDetailWebbingStyle, strongbackVerticalHorizontalPlacement, strongbackVerticalVerticalPlacement, cutInField, fieldCutGap, interiorDetailVerticalJustification, isNonModeled };

        public float? Location => location;

        public int Verticals => verticals;

        public bool AddStrongbackVertical => addStrongbackVertical;

        public VerticalDetailWebbingStyles VerticalDetailWebbingStyle => verticalDetailWebbingStyle;

        public StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement => strongbackVerticalHorizontalPlacement;

        public StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement => strongbackVerticalVerticalPlacement;

        public bool CutInField => cutInField;

        public float FieldCutGap => fieldCutGap;

        public InteriorDetailVerticalJustification InteriorDetailVerticalJustification => interiorDetailVerticalJustification;

        /// <summary>Whether the detail only describes a support, and is not modeled in the truss.</summary>
        public bool IsNonModeled => isNonModeled;

        public static BottomChordIntermediateDetailProperties New_Verticals(BottomChordIntermediateDetailProperties src, int value)
        {
            BottomChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.verticals = value;
            return Intern(copy);
        }


        public override void InitializeDefaultValues()
        {
            verticals = 1;
        }

        public static BottomChordIntermediateDetailProperties New()
        {
            var properties = new BottomChordIntermediateDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings (interned: the instance itself, or the defaults for none).</summary>
        public static BottomChordIntermediateDetailProperties New(BottomChordIntermediateDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static BottomChordIntermediateDetailProperties New_Location(BottomChordIntermediateDetailProperties src, float? value)
        {
            BottomChordIntermediateDetailProperties copy = (src ?? New()).Copy();
            copy.location = value;
            return Intern(copy);
        }

        /// <summary>The design engine's detail data (lengths in suite units) as settings.</summary>
        public static BottomChordIntermediateDetailProperties New_FromBottomChordIntermediateInterface(IDetailTrussBottomChordIntermediateData data)
        {
            var units = UnitsFactory.DefaultInstance;
            BottomChordIntermediateDetailProperties copy = New().Copy();
            copy.verticals = data.Verticals;
            copy.addStrongbackVertical = data.AddStrongbackVertical;
            copy.verticalDetailWebbingStyle = data.VerticalDetailWebbingStyle;
            copy.strongbackVerticalHorizontalPlacement = data.StrongbackVerticalHorizontalPlacement;
            copy.strongbackVerticalVerticalPlacement = data.StrongbackVerticalVerticalPlacement;
            copy.cutInField = data.CutInField;
            copy.fieldCutGap = units.DistanceFromSuite(data.FieldCutGap);
            copy.interiorDetailVerticalJustification = data.InteriorDetailVerticalJustification;
            return Intern(copy);
        }

    }
}
