using System;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A packer under a wall's bottom plate (made by BottomPlatePackerFactory for its component):
    /// a block of the packer material centred along the wall at its position, with its top at the
    /// given height (the bottom of the bottom plate), set into the wall by its offset from the
    /// wall's face, and laid along the wall (its length along it) or across it (its width along
    /// it), as the component's WidthForOrientation and DepthForOrientation say. Written from its
    /// component and factory.
    /// </summary>
    [Serializable]
    public partial class BottomPlatePackerMember : EntityBase, IBottomPlatePackerMember
    {
        private readonly float position;
        private readonly float topOfPacker;
        private readonly NonDesignMaterialSelection materialSelector;
        private readonly BottomPlatePackerOrientation orientation;
        private readonly float offsetIntoWall;

        public BottomPlatePackerMember(float position, float topOfPacker, NonDesignMaterialSelection materialSelector,
            BottomPlatePackerOrientation orientation, float offsetIntoWall)
        {
            this.position = position;
            this.topOfPacker = topOfPacker;
            this.materialSelector = materialSelector;
            this.orientation = orientation;
            this.offsetIntoWall = offsetIntoWall;
        }

        public BottomPlatePackerMember(BottomPlatePackerMember source)
            : this(source.position, source.topOfPacker, source.materialSelector, source.orientation, source.offsetIntoWall)
        {
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "BottomPlatePackerMember";

        public IEntity CreateCopy()
        {
            return new BottomPlatePackerMember(this);
        }

        public MemberType MemberType => MemberType.PlatePacker;

        /// <summary>The packer material's selection.</summary>
        internal NonDesignMaterialSelection MaterialSelector => materialSelector;

        public IBottomPlatePackerMaterial Material => materialSelector?.SelectedInstanceMaterial as IBottomPlatePackerMaterial;

        /// <summary>Packers are fixed under the plate they pack.</summary>
        public Attachment Attachment => Attachment.Attached;

        public BottomPlatePackerOrientation Orientation => orientation;

        public float OffsetIntoWall => offsetIntoWall;

        public DisplayPropertiesBase MemberDisplayProperties => new DisplayBottomPlatePackerProperties(materialSelector);

        // The packer's size along the wall, across it, and its thickness (0 without a material).
        private float WidthAlongWall => Material == null ? 0f : BottomPlatePackerComponent.WidthForOrientation(orientation, Material);

        internal float DepthIntoWall => Material == null ? 0f : BottomPlatePackerComponent.DepthForOrientation(orientation, Material);

        internal float Thickness => Material == null ? 0f : Material.Thickness;

        /// <summary>The packer in the wall's elevation: its width about its position, its thickness under its top.</summary>
        public PolygonN ElevationViewPolygon
        {
            get
            {
                float half = WidthAlongWall / 2f;
                return Rectangle(position - half, topOfPacker - Thickness, position + half, topOfPacker);
            }
        }

        /// <summary>The packer seen from above (the bottom plate view): its width about its position, from its offset into the wall.</summary>
        public PolygonN LocalPlanPolygon
        {
            get
            {
                float half = WidthAlongWall / 2f;
                return Rectangle(position - half, offsetIntoWall, position + half, offsetIntoWall + DepthIntoWall);
            }
        }

        public Region2DCollection Regions => new Region2DCollection(ElevationViewPolygon);

        /// <summary>The packer's line in the wall's cut list: one piece of the packer material.</summary>
        public MaterialListItem MaterialListEntry
        {
            get
            {
                MaterialListItem item = new MaterialListItem(ID);
                item.considerList = materialSelector?.SelectedInventoryConsiderList;
                item.material = materialSelector?.SelectedMaterialName ?? string.Empty;
                item.length = Material == null ? 0f : Material.Length;
                item.width = Material == null ? 0f : Material.Width;
                item.depth = Thickness;
                item.type = MemberType;
                item.reductions = MemberReduction.None;
                item.attachment = Attachment;
                float middle = topOfPacker - Thickness / 2f;
                item.labelLineSegment = new LineSeg(new FPoint(position - WidthAlongWall / 2f, middle), new FPoint(position + WidthAlongWall / 2f, middle));
                return item;
            }
        }

        private static PolygonN Rectangle(float left, float bottom, float right, float top)
        {
            return new PolygonN(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top));
        }
    }
}
