using System;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What an auto interference rule does with the two parts that clash. Written from part 204's
    /// callers (the auto interference and its resolver).
    /// </summary>
    public enum ResolutionRuleType
    {
        Disable,
        LeaveInPlace,
        Ignore,
        MoveComponent,
        MoveComponentRelativeToMember,
        MoveMember,
        RemoveOverlappingMember,
        ThinOverlappingMember,
        ThinBlock,
        BreakPlate,
        ReplaceJunction,
        MirrorJunction,
        ReevaluateJunctionNailingSurface,
        RemoveExternalInterference,
        SaveDownConsiderList,
        SaveDownAlternateConsiderList
    }

    /// <summary>
    /// Which of the two clashing parts a rule's method changes: the first (the rule's component A,
    /// or the left or lower of two of a kind) or the second.
    /// </summary>
    public enum ApplyToType
    {
        First,
        Second
    }

    /// <summary>
    /// The junctions a rule that names a junction kind applies to.
    /// </summary>
    public enum JunctionTypeToApplyTo
    {
        Both,
        Corner,
        Tee
    }

    /// <summary>
    /// One step of a resolution: the rule, the part it changes, and the rule's own settings
    /// (ReplaceJunctionProperties for a junction replacement).
    /// </summary>
    [Serializable]
    public class AutoInterferenceMethod : PropertiesBase
    {
        public AutoInterferenceMethod()
        {
            InitializeDefaultValues();
        }

        public ResolutionRuleType ResolutionRule { get; set; }

        public ApplyToType ApplyTo { get; set; }

        public PropertiesBase RuleSpecificProps { get; set; }

        public override void InitializeDefaultValues()
        {
            ResolutionRule = ResolutionRuleType.Disable;
            ApplyTo = ApplyToType.First;
            RuleSpecificProps = null;
        }
    }

    /// <summary>
    /// The settings of a junction replacement: the name of the junction template put in place.
    /// </summary>
    [Serializable]
    public class ReplaceJunctionProperties : PropertiesBase
    {
        public string ReplacementJunction { get; set; }

        public override void InitializeDefaultValues()
        {
            ReplacementJunction = string.Empty;
        }
    }

    /// <summary>
    /// The methods (AutoInterferenceMethod items) applied to clashes that overlap by no more than
    /// OverlapBy.
    /// </summary>
    [Serializable]
    public class AutoInterferenceResolution : PropertiesBase
    {
        public float OverlapBy { get; set; }

        public override void InitializeDefaultValues()
        {
            OverlapBy = 0f;
        }
    }

    /// <summary>
    /// A rule for the clash of two kinds of parts: the kinds, the junctions each applies to, the
    /// least overlap it acts on, and its resolutions (AutoInterferenceResolution items), by
    /// growing overlap.
    /// </summary>
    [Serializable]
    public class AutoInterferenceDefinition : PropertiesBase
    {
        public AutoInterferenceDefinition()
        {
            InitializeDefaultValues();
        }

        public AutoInterferenceComponentType ComponentA { get; set; }

        public AutoInterferenceComponentType ComponentB { get; set; }

        public JunctionTypeToApplyTo ComponentAJunction { get; set; }

        public JunctionTypeToApplyTo ComponentBJunction { get; set; }

        public float Tolerance { get; set; }

        /// <summary>
        /// Whether the kind is one of the junction kinds.
        /// </summary>
        public static bool IsJunction(AutoInterferenceComponentType componentType)
        {
            switch (componentType)
            {
                case AutoInterferenceComponentType.GenericJunction:
                case AutoInterferenceComponentType.InteriorTeeJunction:
                case AutoInterferenceComponentType.SwitchedInteriorTeeJunction:
                case AutoInterferenceComponentType.ExteriorTeeJunction:
                case AutoInterferenceComponentType.InteriorRake:
                case AutoInterferenceComponentType.InteriorRakeTrueFraming:
                case AutoInterferenceComponentType.ExteriorRakeEndGable:
                case AutoInterferenceComponentType.DrywallJackPocket:
                case AutoInterferenceComponentType.DrywallCornerJunction:
                case AutoInterferenceComponentType.CorrugatedCornerJunction:
                case AutoInterferenceComponentType.ClosetCorner:
                    return true;
                default:
                    return false;
            }
        }

        public override void InitializeDefaultValues()
        {
            ComponentA = AutoInterferenceComponentType.Undefined;
            ComponentB = AutoInterferenceComponentType.Undefined;
            ComponentAJunction = JunctionTypeToApplyTo.Both;
            ComponentBJunction = JunctionTypeToApplyTo.Both;
            Tolerance = 0f;
        }
    }

    /// <summary>
    /// A named set of rules (AutoInterferenceDefinition items), applied in order.
    /// </summary>
    [Serializable]
    public class AutoInterferenceResolutionCollection : PropertiesBase
    {
        public string Name { get; set; }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
        }
    }

    /// <summary>
    /// The auto interference library: its rule sets (AutoInterferenceResolutionCollection items).
    /// </summary>
    [Serializable]
    public class AutoInterferenceResolutionCollection_Container : PropertiesBase
    {
        /// <summary>
        /// The rule set of that name, or null.
        /// </summary>
        public AutoInterferenceResolutionCollection Find(string name)
        {
            return this.OfType<AutoInterferenceResolutionCollection>().FirstOrDefault(c => c.Name == name);
        }

        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The auto interference library as the settings screens show it; a job makes the library's
    /// settings from this type.
    /// </summary>
    [Serializable]
    public class DisplayAutoInterferenceResolutionCollection_Container : DisplayPropertiesBase
    {
        public DisplayAutoInterferenceResolutionCollection_Container(AutoInterferenceResolutionCollection_Container properties)
        {
            Properties = properties;
        }

        [System.ComponentModel.Browsable(false)]
        public AutoInterferenceResolutionCollection_Container Properties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
