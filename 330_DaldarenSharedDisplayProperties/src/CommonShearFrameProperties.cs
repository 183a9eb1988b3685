using System;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a framed shear assembly's brace is made.
    /// </summary>
    public enum BracingMethods
    {
        Standard,
        LIB
    }

    /// <summary>
    /// Whether a framed shear assembly's plates and studs take the wall's material or their own.
    /// </summary>
    public enum PlateMaterialMethod
    {
        Standard,
        Custom,
        // Part 204: a plate of the wall's stud material.
        StudForWall
    }

    /// <summary>
    /// The largest stud spacing a framed shear assembly allows (no caller names a value).
    /// </summary>
    public enum MaxStudSpacing
    {
    }

    /// <summary>
    /// The settings of a framed shear or brace assembly: its sheathing on both sides, fasteners,
    /// bracing, end posts, studs and plates, allowable shears and stiffness. Written from its
    /// callers (the shear panel properties, their grid, part 204's wall components).
    /// </summary>
    [Serializable]
    public partial class CommonShearFrameProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public CommonShearFrameProperties()
        {
            InitializeDefaultValues();
        }

        public CommonShearFrameProperties(CommonShearFrameProperties source)
        {
            PanelType = source.PanelType;
            InputMethod = source.InputMethod;
            PanelLength = source.PanelLength;
            BracingMethod = source.BracingMethod;
            Primary_SheathingMaterial = source.Primary_SheathingMaterial;
            Primary_SheathingMaterialNone = source.Primary_SheathingMaterialNone;
            Primary_PanelOverlay = source.Primary_PanelOverlay;
            Primary_PrimaryLayerMaterial = source.Primary_PrimaryLayerMaterial;
            Primary_PerimeterFastenerSpacing = source.Primary_PerimeterFastenerSpacing;
            Primary_InteriorFastenerSpacing = source.Primary_InteriorFastenerSpacing;
            Primary_AlternateFastenerType = source.Primary_AlternateFastenerType;
            HoldownConnectorProductLeft = source.HoldownConnectorProductLeft == null ? null : new Daldaren.Shared.Properties.Connectors.ScheduleConnectorData(source.HoldownConnectorProductLeft);
            HoldownConnectorProductRight = source.HoldownConnectorProductRight == null ? null : new Daldaren.Shared.Properties.Connectors.ScheduleConnectorData(source.HoldownConnectorProductRight);
            Primary_AlternateFastenerTypeNone = source.Primary_AlternateFastenerTypeNone;
            Primary_AlternatePerimeterFastenerSpacing = source.Primary_AlternatePerimeterFastenerSpacing;
            Primary_AlternateInteriorFastenerSpacing = source.Primary_AlternateInteriorFastenerSpacing;
            Secondary_SheathingMaterial = source.Secondary_SheathingMaterial;
            Secondary_SheathingMaterialNone = source.Secondary_SheathingMaterialNone;
            Secondary_EdgesBlocked = source.Secondary_EdgesBlocked;
            Secondary_PanelOverlay = source.Secondary_PanelOverlay;
            Secondary_PrimaryLayerMaterial = source.Secondary_PrimaryLayerMaterial;
            Secondary_FastenerType = source.Secondary_FastenerType;
            Secondary_PerimeterFastenerSpacing = source.Secondary_PerimeterFastenerSpacing;
            Secondary_InteriorFastenerSpacing = source.Secondary_InteriorFastenerSpacing;
            Secondary_AlternateFastenerType = source.Secondary_AlternateFastenerType;
            Secondary_AlternateFastenerTypeNone = source.Secondary_AlternateFastenerTypeNone;
            Secondary_AlternatePerimeterFastenerSpacing = source.Secondary_AlternatePerimeterFastenerSpacing;
            Secondary_AlternateInteriorFastenerSpacing = source.Secondary_AlternateInteriorFastenerSpacing;
            LetInBraceMaterial = source.LetInBraceMaterial;
            EndPostMethod = source.EndPostMethod;
            EndPostMaterial = source.EndPostMaterial;
            EndPostMaterialRight = source.EndPostMaterialRight;
            EndPostPly = source.EndPostPly;
            MaximumStudSpacing = source.MaximumStudSpacing;
            SheetEdgeStudMethod = source.SheetEdgeStudMethod;
            SheetEdgeStudMaterial = source.SheetEdgeStudMaterial;
            TopPlateSelectionMethod = source.TopPlateSelectionMethod;
            TopPlateMaterial = source.TopPlateMaterial;
            BottomPlateSelectionMethod = source.BottomPlateSelectionMethod;
            BottomPlateMaterial = source.BottomPlateMaterial;
            AllowableShear_Wind = source.AllowableShear_Wind;
            AllowableShear_Seismic = source.AllowableShear_Seismic;
            ShearWallStiffness = source.ShearWallStiffness;
        }

        private CommonShearFrameProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// A framed shear panel with one ply end posts, its sheathing on the primary side only,
        /// the wall's studs and plates, placed where the user picks.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            PanelType = ShearAssemblyType.Framed_Shear;
            InputMethod = ShearInputMethod.CenterOfShear;
            BracingMethod = BracingMethods.Standard;
            Secondary_SheathingMaterialNone = true;
            Primary_AlternateFastenerTypeNone = true;
            Secondary_AlternateFastenerTypeNone = true;
            EndPostPly = 1;
            HoldownConnectorProductLeft = new Daldaren.Shared.Properties.Connectors.ScheduleConnectorData();
            HoldownConnectorProductRight = new Daldaren.Shared.Properties.Connectors.ScheduleConnectorData();
        }

        /// <summary>
        /// Whether the assembly is a framed shear or a framed brace panel.
        /// </summary>
        public ShearAssemblyType PanelType { get; set; }

        public ShearInputMethod InputMethod { get; set; }

        /// <summary>
        /// The panel's length along the wall, in internal units.
        /// </summary>
        public float PanelLength { get; set; }

        public BracingMethods BracingMethod { get; set; }

        public NonDesignMaterialSelection Primary_SheathingMaterial { get; set; }
        public bool Primary_SheathingMaterialNone { get; set; }
        public bool Primary_PanelOverlay { get; set; }
        public NonDesignMaterialSelection Primary_PrimaryLayerMaterial { get; set; }
        public float Primary_PerimeterFastenerSpacing { get; set; }
        public float Primary_InteriorFastenerSpacing { get; set; }
        public NonDesignMaterialSelection Primary_AlternateFastenerType { get; set; }
        public bool Primary_AlternateFastenerTypeNone { get; set; }
        public float Primary_AlternatePerimeterFastenerSpacing { get; set; }
        public float Primary_AlternateInteriorFastenerSpacing { get; set; }

        public NonDesignMaterialSelection Secondary_SheathingMaterial { get; set; }
        public bool Secondary_SheathingMaterialNone { get; set; }
        public bool Secondary_EdgesBlocked { get; set; }
        public bool Secondary_PanelOverlay { get; set; }
        public NonDesignMaterialSelection Secondary_PrimaryLayerMaterial { get; set; }
        public NonDesignMaterialSelection Secondary_FastenerType { get; set; }
        public float Secondary_PerimeterFastenerSpacing { get; set; }
        public float Secondary_InteriorFastenerSpacing { get; set; }
        public NonDesignMaterialSelection Secondary_AlternateFastenerType { get; set; }
        public bool Secondary_AlternateFastenerTypeNone { get; set; }
        public float Secondary_AlternatePerimeterFastenerSpacing { get; set; }
        public float Secondary_AlternateInteriorFastenerSpacing { get; set; }

        public NonDesignMaterialSelection LetInBraceMaterial { get; set; }
        public PlateMaterialMethod EndPostMethod { get; set; }
        public NonDesignMaterialSelection EndPostMaterial { get; set; }
        /// <summary>The end post at the panel's right end (EndPostMaterial is the left one's; part 204 sets both).</summary>
        public NonDesignMaterialSelection EndPostMaterialRight { get; set; }
        public int EndPostPly { get; set; }
        public MaxStudSpacing MaximumStudSpacing { get; set; }
        public PlateMaterialMethod SheetEdgeStudMethod { get; set; }
        public NonDesignMaterialSelection SheetEdgeStudMaterial { get; set; }
        public PlateMaterialMethod TopPlateSelectionMethod { get; set; }
        public NonDesignMaterialSelection TopPlateMaterial { get; set; }
        public PlateMaterialMethod BottomPlateSelectionMethod { get; set; }
        public NonDesignMaterialSelection BottomPlateMaterial { get; set; }

        public float AllowableShear_Wind { get; set; }
        public float AllowableShear_Seismic { get; set; }
        public float ShearWallStiffness { get; set; }

        /// <summary>
        /// True when the sheathing of either side (material, overlay, fasteners and their
        /// spacings, blocking) differs from the other assembly's.
        /// </summary>
        public bool DifferentSheathingProperties(CommonShearFrameProperties other)
        {
            return !(SameSide(Primary_SheathingMaterial, Primary_SheathingMaterialNone, Primary_PanelOverlay, Primary_PrimaryLayerMaterial,
                        Primary_PerimeterFastenerSpacing, Primary_InteriorFastenerSpacing, Primary_AlternateFastenerType, Primary_AlternateFastenerTypeNone,
                        Primary_AlternatePerimeterFastenerSpacing, Primary_AlternateInteriorFastenerSpacing,
                        other.Primary_SheathingMaterial, other.Primary_SheathingMaterialNone, other.Primary_PanelOverlay, other.Primary_PrimaryLayerMaterial,
                        other.Primary_PerimeterFastenerSpacing, other.Primary_InteriorFastenerSpacing, other.Primary_AlternateFastenerType, other.Primary_AlternateFastenerTypeNone,
                        other.Primary_AlternatePerimeterFastenerSpacing, other.Primary_AlternateInteriorFastenerSpacing)
                && SameSide(Secondary_SheathingMaterial, Secondary_SheathingMaterialNone, Secondary_PanelOverlay, Secondary_PrimaryLayerMaterial,
                        Secondary_PerimeterFastenerSpacing, Secondary_InteriorFastenerSpacing, Secondary_AlternateFastenerType, Secondary_AlternateFastenerTypeNone,
                        Secondary_AlternatePerimeterFastenerSpacing, Secondary_AlternateInteriorFastenerSpacing,
                        other.Secondary_SheathingMaterial, other.Secondary_SheathingMaterialNone, other.Secondary_PanelOverlay, other.Secondary_PrimaryLayerMaterial,
                        other.Secondary_PerimeterFastenerSpacing, other.Secondary_InteriorFastenerSpacing, other.Secondary_AlternateFastenerType, other.Secondary_AlternateFastenerTypeNone,
                        other.Secondary_AlternatePerimeterFastenerSpacing, other.Secondary_AlternateInteriorFastenerSpacing)
                && Secondary_EdgesBlocked == other.Secondary_EdgesBlocked
                && Same(Secondary_FastenerType, other.Secondary_FastenerType));
        }

        /// <summary>
        /// True when every setting equals the other assembly's.
        /// </summary>
        public bool EquivalentProperties(CommonShearFrameProperties other)
        {
            return other != null && !DifferentSheathingProperties(other)
                && PanelType == other.PanelType && InputMethod == other.InputMethod && PanelLength == other.PanelLength
                && BracingMethod == other.BracingMethod && Same(LetInBraceMaterial, other.LetInBraceMaterial)
                && EndPostMethod == other.EndPostMethod && Same(EndPostMaterial, other.EndPostMaterial)
                && Same(EndPostMaterialRight, other.EndPostMaterialRight) && EndPostPly == other.EndPostPly
                && MaximumStudSpacing == other.MaximumStudSpacing
                && SheetEdgeStudMethod == other.SheetEdgeStudMethod && Same(SheetEdgeStudMaterial, other.SheetEdgeStudMaterial)
                && TopPlateSelectionMethod == other.TopPlateSelectionMethod && Same(TopPlateMaterial, other.TopPlateMaterial)
                && BottomPlateSelectionMethod == other.BottomPlateSelectionMethod && Same(BottomPlateMaterial, other.BottomPlateMaterial)
                && AllowableShear_Wind == other.AllowableShear_Wind && AllowableShear_Seismic == other.AllowableShear_Seismic
                && ShearWallStiffness == other.ShearWallStiffness;
        }

        private static bool SameSide(NonDesignMaterialSelection sheathing, bool sheathingNone, bool overlay, NonDesignMaterialSelection layer,
            float perimeter, float interior, NonDesignMaterialSelection alternate, bool alternateNone, float alternatePerimeter, float alternateInterior,
            NonDesignMaterialSelection otherSheathing, bool otherSheathingNone, bool otherOverlay, NonDesignMaterialSelection otherLayer,
            float otherPerimeter, float otherInterior, NonDesignMaterialSelection otherAlternate, bool otherAlternateNone, float otherAlternatePerimeter, float otherAlternateInterior)
        {
            return Same(sheathing, otherSheathing) && sheathingNone == otherSheathingNone && overlay == otherOverlay && Same(layer, otherLayer)
                && perimeter == otherPerimeter && interior == otherInterior && Same(alternate, otherAlternate) && alternateNone == otherAlternateNone
                && alternatePerimeter == otherAlternatePerimeter && alternateInterior == otherAlternateInterior;
        }

        private static bool Same(NonDesignMaterialSelection a, NonDesignMaterialSelection b)
        {
            return a == null ? b == null : b != null && a.SameContents(b);
        }
    }
}
