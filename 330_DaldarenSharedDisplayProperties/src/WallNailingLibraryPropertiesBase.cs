using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A wall nailing template of the nailing library: its name in the templates and the nailing
    /// of its region. Written from its callers (the wall nailing templates of this part).
    /// </summary>
    [Serializable]
    public abstract class WallNailingLibraryPropertiesBase : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        private string name;
        private PropertiesBase properties;

        /// <summary>
        /// The constructor the serialization constructors of the templates use.
        /// </summary>
        protected WallNailingLibraryPropertiesBase()
        {
        }

        protected WallNailingLibraryPropertiesBase(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Copies the name; the region is the source's until the template copies it.
        /// </summary>
        protected WallNailingLibraryPropertiesBase(WallNailingLibraryPropertiesBase source)
        {
            if (source != null)
            {
                name = source.name;
                properties = source.properties;
            }
        }

        /// <summary>
        /// The template's name in the nailing templates.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The nailing of the template's region.
        /// </summary>
        public PropertiesBase Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public override void InitializeDefaultValues()
        {
        }

        public abstract void GetObjectData(SerializationInfo info, StreamingContext context);
    }

    /// <summary>
    /// A wall nailing template in the grid: its name and image, the region it nails and the
    /// description of its fastening.
    /// </summary>
    [Serializable]
    public abstract class DisplayWallNailingLibraryPropertiesBase : DisplayPropertiesBase
    {
        private readonly WallNailingLibraryPropertiesBase containedProperties;
        private readonly Image image;
        private NailingRegionType regionType;

        protected DisplayWallNailingLibraryPropertiesBase(WallNailingLibraryPropertiesBase properties, Image image)
        {
            containedProperties = properties;
            this.image = image;
            SetCompositeProperties();
        }

        [Browsable(false)]
        public WallNailingLibraryPropertiesBase ContainedProperties
        {
            get { return containedProperties; }
        }

        /// <summary>
        /// Takes the region the template nails, once the template has set it.
        /// </summary>
        protected void SetCompositeProperties()
        {
            NailingRegionProperties region = containedProperties.Properties as NailingRegionProperties;
            regionType = region != null ? region.RegionType : NailingRegionType.Invalid;
        }

        [Browsable(false)]
        public NailingRegionType RegionType
        {
            get { return regionType; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return containedProperties.Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return containedProperties.Name; }
        }

        /// <summary>
        /// The description of the template's fastening.
        /// </summary>
        [Browsable(false)]
        public virtual string FastenerPropertyDefinitionDescription
        {
            get { return string.Empty; }
        }

        public override Image GetDisplayImage()
        {
            return image;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
    }
}
