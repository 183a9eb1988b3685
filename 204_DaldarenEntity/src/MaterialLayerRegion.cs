using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A region of a material layer (made by a sheet zone for each part of a layer that another
    /// layer's opening leaves): its outline in the wall's plan and the layer settings it was made
    /// with. Written from its callers (the sheet zone and the material layer, which gives its
    /// regions' outlines).
    /// </summary>
    [Serializable]
    public class MaterialLayerRegion : EntityBase, IMaterialLayerRegion
    {
        private PolygonN planPolygon;

        private MaterialLayerProperties properties;

        public MaterialLayerRegion(PolygonN planPolygon, MaterialLayerProperties properties)
        {
            this.planPolygon = planPolygon;
            this.properties = properties;
        }

        public MaterialLayerRegion(MaterialLayerRegion source)
            : this(source.planPolygon == null ? null : new PolygonN(source.planPolygon), source.properties)
        {
        }

        public override string EntityName => EntityTypeName;

        public override string EntityTypeName => "MaterialLayerRegion";

        public IEntity CreateCopy()
        {
            return new MaterialLayerRegion(this);
        }

        public MaterialLayerProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>The region's outline in the wall's plan.</summary>
        public PolygonN PlanPolygon
        {
            get { return planPolygon; }
            set { planPolygon = value; }
        }

        /// <summary>The wall the region's layer lies on.</summary>
        public IWoodWall ParentWall => FindParent<IWoodWall>();

        /// <summary>Takes the region out of its layer.</summary>
        public bool Delete()
        {
            return RemoveFromParentContainer();
        }
    }
}
