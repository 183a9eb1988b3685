using System;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;

// The roof truss as a selectable entity, its design materials, and its jig origin in the model's
// units, which its files read and no file holds: written from the roof truss's files (this part), with
// only the members called.
namespace Daldaren.Entity
{
    using Units = Daldaren.Shared.Units; // part 318's namespace Daldaren.Units would hide the class here

    internal static class SuitePointExtensions
    {
        /// <summary>
        /// A point of the truss design (in the design's units) in the model's units, moved by the offset.
        /// </summary>
        internal static FPoint ToStructurePoint(this LormeNix.Geometry.Point2D point, Func<float, float, FPoint> create, FPoint offset)
        {
            Units units = UnitsFactory.DefaultInstance;
            return create(units.DistanceFromSuite(point.X) + offset.X, units.DistanceFromSuite(point.Y) + offset.Y);
        }
    }

    public partial class RoofTrussEntity : ISelectable
    {
        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// Whether the truss's last drawn lines are in the rectangle (all of them, when onlyInside).
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside);
        }

        /// <summary>
        /// Whether the line crosses one of the truss's last drawn lines.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg line)
        {
            return LineTestLastDrawnPrimitiveBuffer(ref detail, line);
        }

        /// <summary>
        /// The material each member type of the truss is designed in: its consider list and the
        /// material chosen (the inventory material in a truss integration job, else the instance).
        /// </summary>
        private static IDesignMaterialDefaultsCollection GetMaterialList(TrussTypeMaterialProperties materials, bool integrationJob)
        {
            DesignMaterialDefaultsCollection list = new DesignMaterialDefaultsCollection();
            if (materials == null)
            {
                return list;
            }
            foreach (EntityTypeMember memberType in materials.ContainedMemberTypes)
            {
                if (!materials.GetSelectedMaterialForMemberType(memberType, out MaterialSelectionBase material, out MaterialAnalysisInfo analysis) || material == null)
                {
                    continue;
                }
                Guid considerListID = material.SelectedInventoryConsiderList?.ID ?? Guid.Empty;
                if (integrationJob)
                {
                    IInventoryMaterial inventory = material.SelectedInventoryMaterial;
                    list.Add(new DesignMaterialDefaults(memberType, considerListID, inventory?.ID ?? Guid.Empty, inventory?.AlternateID ?? string.Empty, analysis));
                }
                else
                {
                    IMaterial instance = material.SelectedInstanceMaterial;
                    list.Add(new DesignMaterialDefaults(memberType, considerListID, instance?.ID ?? Guid.Empty, instance?.AlternateID ?? string.Empty, analysis));
                }
            }
            return list;
        }
    }
}
