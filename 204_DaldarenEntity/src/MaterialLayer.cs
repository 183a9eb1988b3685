using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
    /// <summary>
    /// One material layer of a wall's sheathing (made by its sheet zone from the wall's material
    /// layer settings): a layer of one material, numbered out from the wall's face on the primary
    /// or secondary side, laid on a plan polygon, holding its regions and the sheets, straps and
    /// short-plus pieces made on it. Written from its callers (the sheet zones, the wall's
    /// stacking and thickness).
    /// </summary>
    [Serializable]
    public class MaterialLayer : WoodWallComponentEntity, IMaterialLayer
    {
        private NonDesignMaterialSelection layerMaterial;
        private int layerNumber;
        private bool isPrimaryLayer;
        private PolygonN planPolygon;
        private float startOverlapOffset;
        private float endOverlapOffset;
        private bool isStartShortPlus;
        private bool isEndShortPlus;
        private bool createMaterials = true;
        private MaterialLayerTemplateProperties templateProperties = new MaterialLayerTemplateProperties();
        private ILabel label;

        public MaterialLayer(NonDesignMaterialSelection layerMaterial, int layerNumber, bool isPrimaryLayer)
        {
            this.layerMaterial = layerMaterial;
            this.layerNumber = layerNumber;
            this.isPrimaryLayer = isPrimaryLayer;
        }

        public MaterialLayer(MaterialLayer source)
            : base(source)
        {
            CopyState(source);
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "MaterialLayer";

        public override IEntity CreateCopy()
        {
            return new MaterialLayer(this);
        }

        /// <summary>A layer sorts with the sheet zone that makes it.</summary>
        public override int SortValue => (Parent as IWoodWallComponent)?.SortValue ?? 0;

        public override bool CanBeBroken => false;

        public override bool CanBeAutoBroken => false;

        public override WoodWallComponent ComponentTypeName => WoodWallComponent.Sheathing;

        /// <summary>A layer's sheathing material is the only one it holds.</summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            if (replacementMaterial is NonDesignMaterialSelection material && (memberType == MemberType.SheetMaterialMember || memberType == MemberType.SheathingPanel))
            {
                layerMaterial = material;
                Parent?.EntityChanged(this, EntityChangeType.Material);
            }
        }

        /// <summary>Takes on another layer's state (the zone rebuilds a layer in place, so its labels stay).</summary>
        public void Update(MaterialLayer source)
        {
            CopyState(source);
            if (source != this)
            {
                // The layer's own pieces give way to the source's; its labels stay where they are.
                foreach (IEntity entity in InternalEntities.Cast<IEntity>().Where(e => !(e is ILabel)).ToList())
                    RemoveEntity(entity);
                foreach (IEntity entity in source.InternalEntities.Cast<IEntity>().Where(e => !(e is ILabel)).ToList())
                {
                    source.InternalEntities.Remove(entity);
                    AddEntity(entity);
                }
            }
        }

        private void CopyState(MaterialLayer source)
        {
            layerMaterial = source.layerMaterial;
            layerNumber = source.layerNumber;
            isPrimaryLayer = source.isPrimaryLayer;
            planPolygon = source.planPolygon == null ? null : new PolygonN(source.planPolygon);
            startOverlapOffset = source.startOverlapOffset;
            endOverlapOffset = source.endOverlapOffset;
            isStartShortPlus = source.isStartShortPlus;
            isEndShortPlus = source.isEndShortPlus;
            createMaterials = source.createMaterials;
            templateProperties = source.templateProperties;
        }

        public NonDesignMaterialSelection LayerMaterial
        {
            get { return layerMaterial; }
            set { layerMaterial = value; }
        }

        public int LayerNumber
        {
            get { return layerNumber; }
            set { layerNumber = value; }
        }

        public bool IsPrimaryLayer
        {
            get { return isPrimaryLayer; }
            set { isPrimaryLayer = value; }
        }

        /// <summary>The layer's outline in the wall's plan.</summary>
        public PolygonN PlanPolygon
        {
            get { return planPolygon; }
            set { planPolygon = value; }
        }

        public float StartOverlapOffset
        {
            get { return startOverlapOffset; }
            set { startOverlapOffset = value; }
        }

        public float EndOverlapOffset
        {
            get { return endOverlapOffset; }
            set { endOverlapOffset = value; }
        }

        public bool IsStartShortPlus
        {
            get { return isStartShortPlus; }
            set { isStartShortPlus = value; }
        }

        public bool IsEndShortPlus
        {
            get { return isEndShortPlus; }
            set { isEndShortPlus = value; }
        }

        /// <summary>Whether the zone makes the layer's sheets even when the layer was changed by hand.</summary>
        public bool CreateMaterials
        {
            get { return createMaterials; }
            set { createMaterials = value; }
        }

        public List<IMaterialLayerRegion> LayerRegions => InternalEntities.OfType<IMaterialLayerRegion>().ToList();

        public List<PolygonN> LayerRegionPolygons => LayerRegions.Select(region => region.PlanPolygon).ToList();

        private IWoodWall ParentWoodWall => FindParent<IWoodWall>();

        /// <summary>The wall's settings of this layer (its number on its side), or null once the wall has none.</summary>
        public MaterialLayerProperties GetLayerProperties()
        {
            IEnumerable<MaterialLayerProperties> layers = ParentWoodWall?.Properties?.MaterialLayersPropertiesList;
            return layers?.FirstOrDefault(props => props.LayerNumber == layerNumber && props.IsPrimaryLayer == isPrimaryLayer);
        }

        public MaterialLayerProperties Properties => GetLayerProperties();

        public MaterialLayerTemplateProperties TemplateProperties => templateProperties;

        /// <summary>The sheathing settings the layer's sheets are laid by: its template's, else its zone's.</summary>
        public AutoSheetZoneProperties SheathingProperties
        {
            get { return Properties?.SheathingProperties ?? (Parent as SheetZones.ISheetZone)?.AutoSheetZoneProps; }
        }

        /// <summary>The layer's thickness: its settings', else its material's.</summary>
        public float MaterialThickness
        {
            get
            {
                MaterialLayerProperties props = Properties;
                if (props != null)
                    return props.MaterialThickness;
                IMaterial material = layerMaterial?.SelectedInstanceMaterial;
                return (material as ISheetMaterial)?.Thickness ?? material?.ActualDepth ?? 0f;
            }
        }

        /// <summary>The wall's production notes, which its layers carry.</summary>
        public string ProductionNotes => ParentWoodWall?.Properties?.ProductionNotes ?? string.Empty;

        /// <summary>How the layer's sheets are fastened: its sheathing's attachment on the layer's side.</summary>
        public Attachment Attachment
        {
            get
            {
                SheetZoneProperties props = SheathingProperties?.SheetZoneProps;
                if (props == null)
                    return default(Attachment);
                return isPrimaryLayer ? props.AttachmentPrimary : props.AttachmentSecondary;
            }
        }

        /// <summary>Layers are coloured by their number.</summary>
        public int GetColorPaletteID => layerNumber;

        public Mask MaterialLayerMask => DrawingMaskCache.MaterialLayerOutline_Switch;

        /// <summary>Marks the layer changed by hand when one of its pieces is edited.</summary>
        public void MemberEdited(IEntity member)
        {
            UserModified = true;
            Parent?.EntityChanged(this, EntityChangeType.UPDATE);
        }

        /// <summary>Removes the short-plus pieces at the wall's start (or at its end).</summary>
        public void ClearShortPlusMembers(bool start)
        {
            foreach (IShortPlus piece in InternalEntities.OfType<IShortPlus>().Where(p => start ? p.IsAttachedStart : p.IsAttachedEnd).ToList())
                RemoveEntity(piece);
        }

        /// <summary>Removes the layer's sheets and straps; short-plus pieces stay when asked.</summary>
        public void ClearMaterialMembers(bool retainShortPlusMembers)
        {
            foreach (IEntity member in InternalEntities.Cast<IEntity>().Where(e => e is SheetZones.ISheetMember || e is IStrappingEntity).ToList())
            {
                if (retainShortPlusMembers && member is IShortPlus)
                    continue;
                RemoveEntity(member);
            }
        }

        /// <summary>Takes the layer out of its zone.</summary>
        public void Delete()
        {
            Clear();
            RemoveFromParentContainer();
        }

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            return new LocationLabel(labelArg.Location);
        }

        public LineSeg GetLabelPositionConstraintSegment(ILabel labelArg, ViewType vt)
        {
            return null;
        }

        public bool IsMyLabel(ILabel labelArg)
        {
            return labelArg != null && labelArg == label;
        }
    }
}
