using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    // The settings of a portal (an opening framed by two shear panels or beam pockets under one
    // header), which no part declares: written from part 204's portal component and wall, and the
    // panel reports of part 186, with the members they read and set.

    /// <summary>The side of a portal a member or pocket stands on (looking at the wall from its start).</summary>
    public enum PortalSide
    {
        Left,
        Right
    }

    /// <summary>How far a portal's header runs past the opening.</summary>
    public enum PortalExtendHeader
    {
        None,
        ExtendBy,
        UntilStudOrPost,
        UntilFramingOrWall,
        WholeWall,
    }

    /// <summary>The ends of a portal's header that are extended.</summary>
    public enum PortalExtendHeaderSide
    {
        BothSides,
        Left,
        Right,
    }

    /// <summary>Whether the space under a portal's opening is framed with cripples.</summary>
    public enum PortalCrippleFraming
    {
        None,
        Cripples
    }

    /// <summary>What stands at a side of a portal.</summary>
    public enum ComponentType
    {
        ShearPanel,
        BeamPocket,
        Column
    }

    /// <summary>The settings of one side of a portal.</summary>
    public interface IPortalChildProperties
    {
        ComponentType Component { get; }

        PlacementType Placement { get; }
    }

    /// <summary>A framing piece placed beside a portal's panel (king stud or trimmer): whether, how many and of what.</summary>
    [Serializable]
    public class PortalStudSetting
    {
        public bool Place { get; set; }

        public int Plies { get; set; } = 1;

        public NonDesignMaterialSelection Selection { get; set; }

        public PortalStudSetting Copy()
        {
            return new PortalStudSetting { Place = Place, Plies = Plies, Selection = Selection };
        }
    }

    /// <summary>What both kinds of portal side hold: what stands there and how it is placed.</summary>
    [Serializable]
    public abstract class PortalChildPropertiesBase : IPortalChildProperties
    {
        public ComponentType Component { get; set; }

        public PlacementType Placement { get; set; }

        public abstract PortalChildPropertiesBase Copy();
    }

    /// <summary>A portal side that is a shear panel (or column): its material, the king studs and trimmers beside it, and its placement depths.</summary>
    [Serializable]
    public class PortalChildPanelProperties : PortalChildPropertiesBase
    {
        public PortalChildPanelProperties()
        {
            Component = ComponentType.ShearPanel;
        }

        /// <summary>The panel's material (the shear panel, or the column's).</summary>
        public NonDesignMaterialSelection ComponentSelection { get; set; }

        /// <summary>How the panel's strapping is attached.</summary>
        public StrappingAttachment CompStrappingAttachment { get; set; } = StrappingAttachment.Factory;

        /// <summary>The material of the panel's strapping (one strap each side of the panel).</summary>
        public NonDesignMaterialSelection CompStrappingMaterial { get; set; }

        public PortalStudSetting KingStud { get; set; } = new PortalStudSetting();

        public PortalStudSetting Trimmer { get; set; } = new PortalStudSetting();

        /// <summary>How far a grouted panel is raised.</summary>
        public float GroutDepth { get; set; }

        /// <summary>How far an embedded panel is lowered below the wall's bottom.</summary>
        public float ElevationOffset { get; set; }

        public override PortalChildPropertiesBase Copy()
        {
            PortalChildPanelProperties copy = (PortalChildPanelProperties)MemberwiseClone();
            copy.KingStud = KingStud.Copy();
            copy.Trimmer = Trimmer.Copy();
            return copy;
        }
    }

    /// <summary>A portal side that is a post: its material, with its plies.</summary>
    [Serializable]
    public class PortalChildPostProperties : PortalChildPropertiesBase
    {
        public PortalChildPostProperties()
        {
            Component = ComponentType.Column;
        }

        /// <summary>The post's material and plies.</summary>
        public NonDesignMaterialSelection ComponentSelection { get; set; }

        public override PortalChildPropertiesBase Copy()
        {
            PortalChildPostProperties copy = (PortalChildPostProperties)MemberwiseClone();
            copy.ComponentSelection = ComponentSelection == null ? null : NonDesignMaterialSelection.NewInstance(ComponentSelection);
            return copy;
        }
    }

    /// <summary>A portal side, or a support under its header, that is a beam pocket built from a library template.</summary>
    [Serializable]
    public class PortalChildBeamPocketProperties : PortalChildPropertiesBase
    {
        public PortalChildBeamPocketProperties()
        {
            Component = ComponentType.BeamPocket;
        }

        public string TemplateName { get; set; } = string.Empty;

        /// <summary>True for a pocket holding the header's end, false for one in place of a side panel.</summary>
        public bool IsSupport { get; set; }

        public int KingStudPlies { get; set; } = 1;

        public int JackStudPlies { get; set; } = 1;

        public bool AutoDetermineJackStuds { get; set; } = true;

        /// <summary>Set when the template was chosen on the portal's form: the template's own plies then win once.</summary>
        public bool ChangedTemplateFromPortalProps { get; set; }

        /// <summary>The job's beam pocket templates the form offers (not kept with the settings).</summary>
        [field: NonSerialized]
        public LormeNix.DisplayProperties.PropertiesBase AllTemplates { get; set; }

        public override PortalChildPropertiesBase Copy()
        {
            return (PortalChildBeamPocketProperties)MemberwiseClone();
        }
    }

    /// <summary>
    /// The settings of a portal: where its opening lies along the wall and how wide and high it is,
    /// its two sides, its header and how far that runs, the pockets that may hold the header's
    /// ends, and whether it stands alone.
    /// </summary>
    [Serializable]
    public class PortalProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public PortalProperties()
        {
            InitializeDefaultValues();
        }

        public PortalProperties(PortalProperties source)
        {
            Standalone = source.Standalone;
            PortalManufacturer = source.PortalManufacturer;
            ReferenceLocation = source.ReferenceLocation;
            Justification = source.Justification;
            OpeningWidth = source.OpeningWidth;
            HeaderHeight = source.HeaderHeight;
            WallSide = source.WallSide;
            CrippleFraming = source.CrippleFraming;
            ExtendHeader = source.ExtendHeader;
            ExtendHeaderSide = source.ExtendHeaderSide;
            HeaderExtensionLeft = source.HeaderExtensionLeft;
            HeaderExtensionRight = source.HeaderExtensionRight;
            LeftProperties = source.LeftProperties?.Copy();
            RightProperties = source.RightProperties?.Copy();
            IsLeftSupported = source.IsLeftSupported;
            IsRightSupported = source.IsRightSupported;
            LeftSupportProperties = (PortalChildBeamPocketProperties)source.LeftSupportProperties?.Copy();
            RightSupportProperties = (PortalChildBeamPocketProperties)source.RightSupportProperties?.Copy();
            HeaderProps = source.HeaderProps == null ? null : HeaderProperties.NewInstance(source.HeaderProps);
            AllBeamPocketTemplates = source.AllBeamPocketTemplates;
            PanelMaterialFabricationType = source.PanelMaterialFabricationType;
        }

        private PortalProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public bool Standalone { get; set; }

        public Manufacturer PortalManufacturer { get; set; }

        /// <summary>The point along the wall the portal's opening is placed by.</summary>
        public float ReferenceLocation { get; set; }

        /// <summary>Which point of the opening the reference location gives: its start, centre or end.</summary>
        public ComponentJustification Justification { get; set; }

        public float OpeningWidth { get; set; }

        /// <summary>The height of the header's bottom above the wall's bottom.</summary>
        public float HeaderHeight { get; set; }

        /// <summary>The face of the wall the portal's members are built on.</summary>
        public MemberJustification WallSide { get; set; }

        public PortalCrippleFraming CrippleFraming { get; set; }

        public PortalExtendHeader ExtendHeader { get; set; }

        public PortalExtendHeaderSide ExtendHeaderSide { get; set; }

        public float HeaderExtensionLeft { get; set; }

        public float HeaderExtensionRight { get; set; }

        public PortalChildPropertiesBase LeftProperties { get; set; }

        public PortalChildPropertiesBase RightProperties { get; set; }

        public bool IsLeftSupported { get; set; }

        public bool IsRightSupported { get; set; }

        public PortalChildBeamPocketProperties LeftSupportProperties { get; set; }

        public PortalChildBeamPocketProperties RightSupportProperties { get; set; }

        public HeaderProperties HeaderProps { get; set; }

        /// <summary>How the portal's panels are made.</summary>
        public PanelMaterialFabricationType PanelMaterialFabricationType { get; set; }

        /// <summary>The header's material (that of its settings); null without them.</summary>
        public DesignMaterialSelection HeaderSelection => HeaderProps?.HeaderMaterial;

        /// <summary>The plies of the header's material; 0 without one.</summary>
        public int HeaderPlies => HeaderSelection?.SelectedMaterialPly ?? 0;

        /// <summary>The job's beam pocket templates the form offers (not kept with the settings).</summary>
        [field: NonSerialized]
        public LormeNix.DisplayProperties.PropertiesBase AllBeamPocketTemplates { get; set; }

        public override void InitializeDefaultValues()
        {
            LeftProperties = new PortalChildPanelProperties();
            RightProperties = new PortalChildPanelProperties();
            LeftSupportProperties = new PortalChildBeamPocketProperties { IsSupport = true };
            RightSupportProperties = new PortalChildBeamPocketProperties { IsSupport = true };
            HeaderProps = HeaderProperties.NewInstance();
            Justification = ComponentJustification.Center;
            ExtendHeader = PortalExtendHeader.None;
            ExtendHeaderSide = PortalExtendHeaderSide.BothSides;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
