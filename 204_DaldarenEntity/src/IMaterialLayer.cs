/*
 * Describes one material layer of a wall as a labelled entity parent and container. It carries a
 * settable plan polygon, its region polygons and regions, material, layer and template properties,
 * sheathing properties, thickness, a settable layer number and primary flag, and start and end
 * overlap offsets. Short plus state is kept per end, and ClearShortPlusMembers takes a bool for
 * the start. ClearMaterialMembers takes a flag named retainShortPlusMembers.
 */
using System.Collections.Generic;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    public interface IMaterialLayer : IEntity, IEntityLabel, IEntityParent, IEntityContainer
    {
        void ClearShortPlusMembers(bool start);
        void MemberEdited(IEntity member);
        void Delete();
        void Clear();

        PolygonN PlanPolygon { get; set; }

        List<PolygonN> LayerRegionPolygons { get; }

        List<IMaterialLayerRegion> LayerRegions { get; }

        NonDesignMaterialSelection LayerMaterial { get; set; }

        MaterialLayerProperties Properties { get; }
        MaterialLayerTemplateProperties TemplateProperties { get; }

        AutoSheetZoneProperties SheathingProperties { get; }

        float MaterialThickness { get; }

        MaterialLayerProperties GetLayerProperties();

        int LayerNumber { get; set; }

        bool IsPrimaryLayer { get; set; }

        float StartOverlapOffset { get; set; }

        float EndOverlapOffset { get; set; }

        bool IsStartShortPlus { get; set; }
        bool IsEndShortPlus { get; set; }

        string ProductionNotes { get; }

        Attachment Attachment { get; }

        void Update(MaterialLayer source);
        int GetColorPaletteID { get; }

        Mask MaterialLayerMask { get; }
        bool CreateMaterials { get; set; }

        void ClearMaterialMembers(bool retainShortPlusMembers);
    }
}
