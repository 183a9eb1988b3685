using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The one fastener a wall nailing template puts in every region it has no nailing of its own
    /// for: a region built from it takes it at its edges and in its field. Written from its callers
    /// (part 204's wall nailing regions).
    /// </summary>
    [Serializable]
    public class SheathingFastenerProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private NailingFastening fastening = new NailingFastening();

        public SheathingFastenerProperties()
        {
        }

        public SheathingFastenerProperties(SheathingFastenerProperties source)
        {
            if (source != null)
            {
                fastening = new NailingFastening(source.Fastening);
            }
        }

        private SheathingFastenerProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public NailingFastening Fastening
        {
            get { return fastening ?? (fastening = new NailingFastening()); }
        }

        /// <summary>Whether no fastener is chosen.</summary>
        public bool FastenerIsNone
        {
            get { return Fastening.FastenerMaterial == null; }
        }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    public partial class NailingRegionProperties
    {
        /// <summary>
        /// A region of the type and name nailed at its edges and in its field with the one fastener.
        /// </summary>
        public static NailingRegionProperties New(SheathingFastenerProperties fastener, NailingRegionType regionType, string regionName)
        {
            NailingRegionProperties properties = new NailingRegionProperties(regionType);
            properties.regionName = regionName;
            if (fastener != null)
            {
                properties.edgeFastening = new NailingFastening(fastener.Fastening);
                properties.fieldFastening = new NailingFastening(fastener.Fastening);
            }
            return properties;
        }
    }

    /// <summary>
    /// A nailing template slot that holds one region of the given type, named by its kind.
    /// </summary>
    [Serializable]
    public class WallSheathingNailingProperties : WallNailingLibraryPropertiesBase
    {
        public WallSheathingNailingProperties()
            : base(PanelNailingLibraryPropertiesType.Sheathing.ToString())
        {
            Properties = NailingRegionProperties.New(NailingRegionType.Sheathing);
        }

        private WallSheathingNailingProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// The template's nailing of studs, plates and headers that have none of their own.
    /// </summary>
    [Serializable]
    public class WallSubcomponentNailingProperties : WallNailingLibraryPropertiesBase
    {
        public WallSubcomponentNailingProperties()
            : base(PanelNailingLibraryPropertiesType.Subcomponent.ToString())
        {
            Properties = NailingRegionProperties.New(NailingRegionType.Invalid);
        }

        private WallSubcomponentNailingProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    [Serializable]
    public class WallHeaderNailingProperties : WallNailingLibraryPropertiesBase
    {
        public WallHeaderNailingProperties()
            : base(Strings.Text(Strings.ID.AdvancedNailing_LibraryTemplate_HeaderNailing_TemplateName))
        {
            Properties = NailingRegionProperties.New(NailingRegionType.Header);
        }

        private WallHeaderNailingProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// The template's panel fastener (a SheathingFastenerProperties), the last fallback of every region.
    /// </summary>
    [Serializable]
    public class WallPanelNailingProperties : WallNailingLibraryPropertiesBase
    {
        public WallPanelNailingProperties()
            : base(PanelNailingLibraryPropertiesType.Panel.ToString())
        {
            Properties = new SheathingFastenerProperties();
        }

        private WallPanelNailingProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// A wall nailing template of the library: its name and, for each kind of wall region, the
    /// nailing it gives. A wall takes its regions' nailing from the template it selects. Written
    /// from its callers (part 204's wall).
    /// </summary>
    [Serializable]
    public class WallNailingLibraryTemplate : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private string name;

        public WallNailingLibraryTemplate(string name)
        {
            this.name = name;
            JackStudNailingProperties = new WallJackStudNailingProperties();
            KingStudNailingProperties = new WallKingStudNailingProperties();
            TopPlateNailingProperties = new WallTopPlateNailingProperties();
            VeryTopPlateNailingProperties = new WallVeryTopPlateNailingProperties();
            BottomPlateNailingProperties = new WallBottomPlateNailingProperties();
            VeryBottomPlateNailingProperties = new WallVeryBottomPlateNailingProperties();
            HeaderNailingProperties = new WallHeaderNailingProperties();
            JunctionNailingProperties = new WallJunctionNailingProperties();
            SheathingNailingProperties = new WallSheathingNailingProperties();
            OpeningNailingProperties = new WallOpeningNailingProperties();
            SubcomponentNailingProperties = new WallSubcomponentNailingProperties();
            PanelNailingProperties = new WallPanelNailingProperties();
        }

        private WallNailingLibraryTemplate(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public string Name
        {
            get { return name; }
        }

        public WallNailingLibraryPropertiesBase JackStudNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase KingStudNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase TopPlateNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase VeryTopPlateNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase BottomPlateNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase VeryBottomPlateNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase HeaderNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase JunctionNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase SheathingNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase OpeningNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase SubcomponentNailingProperties { get; set; }
        public WallNailingLibraryPropertiesBase PanelNailingProperties { get; set; }

        private IEnumerable<WallNailingLibraryPropertiesBase> RegionSlots
        {
            get
            {
                yield return JackStudNailingProperties;
                yield return KingStudNailingProperties;
                yield return TopPlateNailingProperties;
                yield return VeryTopPlateNailingProperties;
                yield return BottomPlateNailingProperties;
                yield return VeryBottomPlateNailingProperties;
                yield return HeaderNailingProperties;
                yield return JunctionNailingProperties;
                yield return SheathingNailingProperties;
                yield return OpeningNailingProperties;
                yield return SubcomponentNailingProperties;
            }
        }

        /// <summary>
        /// Whether the user has given any region of the template a fastener of its own.
        /// </summary>
        public bool AnyUserDefined
        {
            get
            {
                foreach (WallNailingLibraryPropertiesBase slot in RegionSlots)
                {
                    NailingRegionProperties region = slot == null ? null : slot.Properties as NailingRegionProperties;
                    if (region != null && !region.AllFastenersAreNone)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The region the template gives for the kind of panel nailing; the panel fastener gives a
        /// sheathing region nailed with it. Null when the template has none.
        /// </summary>
        public NailingRegionProperties GetContainedNailingRegionPropertiesOfType(PanelNailingLibraryPropertiesType type)
        {
            WallNailingLibraryPropertiesBase slot;
            switch (type)
            {
                case PanelNailingLibraryPropertiesType.Panel:
                    SheathingFastenerProperties fastener = PanelNailingProperties == null ? null : PanelNailingProperties.Properties as SheathingFastenerProperties;
                    return fastener == null ? null : NailingRegionProperties.New(fastener, NailingRegionType.Sheathing, PanelNailingProperties.Name);
                case PanelNailingLibraryPropertiesType.Sheathing:
                    slot = SheathingNailingProperties;
                    break;
                case PanelNailingLibraryPropertiesType.Subcomponent:
                    slot = SubcomponentNailingProperties;
                    break;
                case PanelNailingLibraryPropertiesType.Header:
                    slot = HeaderNailingProperties;
                    break;
                case PanelNailingLibraryPropertiesType.JackKingStud:
                    // The combined jack and king stud nailing is now the jack studs'.
                    slot = JackStudNailingProperties;
                    break;
                case PanelNailingLibraryPropertiesType.Junction:
                    slot = JunctionNailingProperties;
                    break;
                case PanelNailingLibraryPropertiesType.Opening:
                    slot = OpeningNailingProperties;
                    break;
                default:
                    return null;
            }
            return slot == null ? null : slot.Properties as NailingRegionProperties;
        }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }
}
