using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What a custom component template's opening is: a door or a window.
    /// </summary>
    public enum ComponentBuilderOpeningType
    {
        Door,
        Window
    }

    /// <summary>
    /// How a custom component window's top is found: from its own top height, or at the template
    /// line its top is linked to (its height then follows that line).
    /// </summary>
    public enum ComponentBuilderDefiningWindowTopLocation
    {
        OpeningTopHeight,
        AbsoluteTop
    }

    /// <summary>
    /// Which openings a poured flooring offset extends downwards: none, doors, or every opening.
    /// </summary>
    public enum AdditionalHeaderHeightApplication
    {
        None,
        Doors,
        AllOpenings
    }

    /// <summary>
    /// The settings of a custom component template's rough opening: its name and label, whether
    /// it is the template's defining opening, a door or a window, its size and top height, how a
    /// window's top is found, its justification on its defining line, the true (finished) opening
    /// and the poured flooring offset a door is extended down by. Written from its callers (part
    /// 204's template rough opening member, the opening built from it and the template background).
    /// </summary>
    [Serializable]
    public class CustomComponentRoughOpeningProperties : RoughOpeningProperties, ICustomComponentMemberProperties
    {
        public CustomComponentRoughOpeningProperties(string componentName, ComponentBuilderOpeningType componentType)
        {
            ID = Guid.NewGuid();
            ComponentName = componentName;
            ComponentType = componentType;
        }

        public CustomComponentRoughOpeningProperties(CustomComponentRoughOpeningProperties source)
            : base(source)
        {
            ID = source.ID;
            ComponentName = source.ComponentName;
            Label = source.Label;
            IsDefinedOpening = source.IsDefinedOpening;
            DefiningWindowTop = source.DefiningWindowTop;
            Justification = source.Justification;
            TopLinkOffset = source.TopLinkOffset;
            TrueOpeningWidth = source.TrueOpeningWidth;
            TrueOpeningHeight = source.TrueOpeningHeight;
            TrueOpeningTopHeight = source.TrueOpeningTopHeight;
            PouredFlooringOffset = source.PouredFlooringOffset;
        }

        public Guid ID { get; set; }

        public string ComponentName { get; set; }

        /// <summary>The text of the opening's label.</summary>
        public string Label { get; set; }

        /// <summary>Whether this is the opening the template is defined by (it may not be deleted).</summary>
        public bool IsDefinedOpening { get; set; }

        /// <summary>A door or a window (the rough opening's kind).</summary>
        public ComponentBuilderOpeningType ComponentType
        {
            get { return Type == OpeningType.Door ? ComponentBuilderOpeningType.Door : ComponentBuilderOpeningType.Window; }
            set { Type = value == ComponentBuilderOpeningType.Door ? OpeningType.Door : OpeningType.Window; }
        }

        /// <summary>True for a window (it has a sill).</summary>
        public bool IsWindow => ComponentType == ComponentBuilderOpeningType.Window;

        public ComponentBuilderDefiningWindowTopLocation DefiningWindowTop { get; set; }

        /// <summary>The side of its defining line the opening stands on, or centred on it.</summary>
        public ComponentJustification Justification { get; set; }

        /// <summary>How far a window's top stands from the line its top is linked to.</summary>
        public float TopLinkOffset { get; set; }


        /// <summary>How far a door's hole is extended below the floor for poured flooring.</summary>
        public float PouredFlooringOffset { get; private set; }

        /// <summary>
        /// Keeps the offset where it applies to this opening (doors, or every opening); else none.
        /// </summary>
        public void SetPouredFlooringOffset(AdditionalHeaderHeightApplication application, float offset)
        {
            bool applies = application == AdditionalHeaderHeightApplication.AllOpenings
                || (application == AdditionalHeaderHeightApplication.Doors && ComponentType == ComponentBuilderOpeningType.Door);
            PouredFlooringOffset = applies ? offset : 0f;
        }

        /// <summary>
        /// Whether the other settings make the same opening: every setting alike.
        /// </summary>
        public bool EquivalentProperties(ICustomComponentMemberProperties otherProperties)
        {
            CustomComponentRoughOpeningProperties other = otherProperties as CustomComponentRoughOpeningProperties;
            return other != null && ComponentName == other.ComponentName && Label == other.Label
                && IsDefinedOpening == other.IsDefinedOpening && ComponentType == other.ComponentType
                && DefiningWindowTop == other.DefiningWindowTop && Justification == other.Justification
                && RoughOpeningWidth == other.RoughOpeningWidth && RoughOpeningHeight == other.RoughOpeningHeight
                && RoughOpeningTopHeight == other.RoughOpeningTopHeight && TopLinkOffset == other.TopLinkOffset
                && TrueOpeningWidth == other.TrueOpeningWidth && TrueOpeningHeight == other.TrueOpeningHeight
                && TrueOpeningTopHeight == other.TrueOpeningTopHeight && SheetThroughOpening == other.SheetThroughOpening
                && PouredFlooringOffset == other.PouredFlooringOffset;
        }
    }

    /// <summary>
    /// A custom component rough opening's settings in the grid, edited on a copy.
    /// </summary>
    [Serializable]
    public class DisplayCustomComponentRoughOpeningProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        private readonly CustomComponentRoughOpeningProperties properties;

        public DisplayCustomComponentRoughOpeningProperties(CustomComponentRoughOpeningProperties properties)
            : this(properties, false)
        {
        }

        /// <param name="properties">The opening's settings.</param>
        /// <param name="inComponent">Whether the opening is shown as a piece of a placed component (its name is then fixed).</param>
        public DisplayCustomComponentRoughOpeningProperties(CustomComponentRoughOpeningProperties properties, bool inComponent)
        {
            this.properties = new CustomComponentRoughOpeningProperties(properties);
            InComponent = inComponent;
        }

        [Browsable(false)]
        public bool InComponent { get; }

        /// <summary>Asked before the member's name changes: the template refuses a name another of its members has.</summary>
        public event NameChangedEventHandler MemberNameChanged;

        /// <summary>Asked before the member's name in the mirrored template changes (the template refuses a name another of its members has; the settings hold no mirrored name yet, so nothing asks it).</summary>
        public event MirroredNameChangedEventHandler MemberMirroredNameChanged;

        public string ComponentName
        {
            get { return properties.ComponentName; }
            set
            {
                if (!InComponent && NameChangedEvents.Accepts(MemberNameChanged, value))
                {
                    properties.ComponentName = value;
                }
            }
        }

        public string Label
        {
            get { return properties.Label; }
            set { properties.Label = value; }
        }

        public ComponentBuilderOpeningType ComponentType
        {
            get { return properties.ComponentType; }
            set { properties.ComponentType = value; }
        }

        public float RoughOpeningWidth
        {
            get { return properties.RoughOpeningWidth; }
            set { properties.RoughOpeningWidth = value; }
        }

        public float RoughOpeningHeight
        {
            get { return properties.RoughOpeningHeight; }
            set { properties.RoughOpeningHeight = value; }
        }

        public float RoughOpeningTopHeight
        {
            get { return properties.RoughOpeningTopHeight; }
            set { properties.RoughOpeningTopHeight = value; }
        }

        public bool SheetThroughOpening
        {
            get { return properties.SheetThroughOpening; }
            set { properties.SheetThroughOpening = value; }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => properties.ComponentName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
