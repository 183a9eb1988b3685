using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The shared settings of a key between two floor trusses (part 006's key details): the gap
    /// between the two, the key's height and bearing length, how the top truss bears, the key
    /// ribbon, and the end details each half makes. Lengths are in internal units. Interned:
    /// change it through the New_… methods.
    /// </summary>
    [Serializable]
    public class KeyDetailProperties : InternedDetailProperties<KeyDetailProperties>
    {
        /// <summary>
        /// Whether the top key's truss bears on the bottom key truss's bottom chord.
        /// </summary>
        public enum TopKeyBearing
        {
            OnBottomChord,
            NotOnBottomChord
        }

        private float keyGap;
        private float keyHeight;
        private float keyBearingLength;
        private TopKeyBearing topKeyBearingCondition;
        private bool areBottomHeightsFlush;
        private bool createKeyRibbon;
        private float keyRibbonThickness;
        private EndDetailProperties bottomChordEndDetailProps;
        private TopChordEndDetailProperties topChordEndDetailProps;

        protected override object[] Values => new object[]
        {
            keyGap, keyHeight, keyBearingLength, topKeyBearingCondition, areBottomHeightsFlush, createKeyRibbon,
            keyRibbonThickness, bottomChordEndDetailProps, topChordEndDetailProps
        };

        public float KeyGap => keyGap;

        public float KeyHeight => keyHeight;

        public float KeyBearingLength => keyBearingLength;

        public TopKeyBearing TopKeyBearingCondition => topKeyBearingCondition;

        public bool AreBottomHeightsFlush => areBottomHeightsFlush;

        public bool CreateKeyRibbon => createKeyRibbon;

        public float KeyRibbonThickness => keyRibbonThickness;

        public EndDetailProperties BottomChordEndDetailProps => bottomChordEndDetailProps;

        public TopChordEndDetailProperties TopChordEndDetailProps => topChordEndDetailProps;

        public override void InitializeDefaultValues()
        {
            bottomChordEndDetailProps = EndDetailProperties.New();
            topChordEndDetailProps = TopChordEndDetailProperties.New();
        }

        public static KeyDetailProperties New()
        {
            var properties = new KeyDetailProperties();
            properties.InitializeDefaultValues();
            return Intern(properties);
        }

        /// <summary>The same settings as <paramref name="src"/> (interned), or the defaults for none.</summary>
        public static KeyDetailProperties New(KeyDetailProperties src)
        {
            return src == null ? New() : Intern(src);
        }

        public static KeyDetailProperties New_KeyGap(KeyDetailProperties src, float value)
        {
            KeyDetailProperties copy = (src ?? New()).Copy();
            copy.keyGap = value;
            return Intern(copy);
        }

        public static KeyDetailProperties New_KeyHeight(KeyDetailProperties src, float value)
        {
            KeyDetailProperties copy = (src ?? New()).Copy();
            copy.keyHeight = value;
            return Intern(copy);
        }

        public static KeyDetailProperties New_KeyBearingLength(KeyDetailProperties src, float value)
        {
            KeyDetailProperties copy = (src ?? New()).Copy();
            copy.keyBearingLength = value;
            return Intern(copy);
        }

        public static KeyDetailProperties New_BottomChordEndDetailProps(KeyDetailProperties src, EndDetailProperties value)
        {
            KeyDetailProperties copy = (src ?? New()).Copy();
            copy.bottomChordEndDetailProps = value;
            return Intern(copy);
        }

        public static KeyDetailProperties New_TopChordEndDetailProps(KeyDetailProperties src, TopChordEndDetailProperties value)
        {
            KeyDetailProperties copy = (src ?? New()).Copy();
            copy.topChordEndDetailProps = value;
            return Intern(copy);
        }
    }
}
