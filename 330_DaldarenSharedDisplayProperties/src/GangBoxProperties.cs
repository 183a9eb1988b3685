using System;
using System.Drawing;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>The face of a wall an item is set in (a gang box's).</summary>
    public enum WallFace
    {
        Primary,
        Secondary
    }

    /// <summary>The side of the member a gang box is snapped to (none: not snapped).</summary>
    public enum GangBoxMemberPlacement
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// What part 204's gang box drawing reads of a gang box's settings: its box size, whether its
    /// material is round (and its diameter), its colours, its height on the wall (the offset less
    /// the justification's share of the box height), the tolerance outline around it and the wall
    /// face it is set in.
    /// </summary>
    public interface IGangBoxProperties
    {
        float GangBoxMaterialWidth { get; }

        float GangBoxMaterialHeight { get; }

        float GangBoxMaterialDepth { get; }

        bool IsCircularMaterial { get; }

        /// <summary>The round material's diameter; null when the material is not round.</summary>
        float? GetMaterialDiameter();

        ColorLineStyleInfo GetColorLineStyleInfo();

        float VerticalOffset { get; }

        float VerticalJustificationHeightAdjustment { get; }

        float VerticalTolerance { get; }

        float HorizontalTolerance { get; }

        float DiameterTolerance { get; }

        float ToleranceHorizontalOffset { get; }

        float ToleranceVerticalOffset { get; }

        WallFace WallFace { get; }
    }

    /// <summary>
    /// A gang box's settings: its material (a receptacle; round when its shape is circular), the
    /// box size, colours, height, tolerances, the wall face, the member it snaps to and the side
    /// its dimension is taken from, and the object block drawn for it.
    /// </summary>
    [Serializable]
    public partial class GangBoxProperties : LormeNix.DisplayProperties.PropertiesBase, IGangBoxProperties
    {
        public GangBoxProperties()
        {
        }

        public GangBoxProperties(GangBoxProperties source)
        {
            if (source == null)
                return;
            GangBoxMaterialList = source.GangBoxMaterialList;
            GangBoxMaterialWidth = source.GangBoxMaterialWidth;
            GangBoxMaterialHeight = source.GangBoxMaterialHeight;
            GangBoxMaterialDepth = source.GangBoxMaterialDepth;
            FillColor = source.FillColor;
            LineColor = source.LineColor;
            VerticalOffset = source.VerticalOffset;
            VerticalJustificationHeightAdjustment = source.VerticalJustificationHeightAdjustment;
            VerticalTolerance = source.VerticalTolerance;
            HorizontalTolerance = source.HorizontalTolerance;
            DiameterTolerance = source.DiameterTolerance;
            ToleranceHorizontalOffset = source.ToleranceHorizontalOffset;
            ToleranceVerticalOffset = source.ToleranceVerticalOffset;
            WallFace = source.WallFace;
            GangBoxMemberPlacement = source.GangBoxMemberPlacement;
            DimensionSide = source.DimensionSide;
            ObjectBlock = source.ObjectBlock;
            ShouldSnapToMember = source.ShouldSnapToMember;
            SnapToMemberTolerance = source.SnapToMemberTolerance;
            Attached = source.Attached;
            VerticalJustification = source.VerticalJustification;
            IncludeRoutingTolerance = source.IncludeRoutingTolerance;
            StudMarkingText = source.StudMarkingText;
        }

        public override void InitializeDefaultValues()
        {
        }

        /// <summary>The gang box's material (a receptacle).</summary>
        public NonDesignMaterialSelection GangBoxMaterialList { get; set; }

        public float GangBoxMaterialWidth { get; set; }

        public float GangBoxMaterialHeight { get; set; }

        public float GangBoxMaterialDepth { get; set; }

        public bool IsCircularMaterial
        {
            get
            {
                IInventoryUserDefinedMaterial material = GangBoxMaterialList?.SelectedInventoryMaterial as IInventoryUserDefinedMaterial;
                return material != null && material.Shape == UserDefinedMaterialShape.Circular;
            }
        }

        public float? GetMaterialDiameter()
        {
            if (!IsCircularMaterial)
                return null;
            IInventoryUserDefinedReceptacleMaterial receptacle = GangBoxMaterialList.SelectedInventoryMaterial as IInventoryUserDefinedReceptacleMaterial;
            return receptacle?.Diameter;
        }

        public Color FillColor { get; set; }

        public Color LineColor { get; set; }

        public ColorLineStyleInfo GetColorLineStyleInfo()
        {
            return new ColorLineStyleInfo(FillColor, LineColor);
        }

        /// <summary>The height of the box's justification point above the wall's bottom.</summary>
        public float VerticalOffset { get; set; }

        /// <summary>How far the justification point sits above the box's bottom.</summary>
        public float VerticalJustificationHeightAdjustment { get; set; }

        public float VerticalTolerance { get; set; }

        public float HorizontalTolerance { get; set; }

        public float DiameterTolerance { get; set; }

        public float ToleranceHorizontalOffset { get; set; }

        public float ToleranceVerticalOffset { get; set; }

        public WallFace WallFace { get; set; }

        /// <summary>The side of the member the box is snapped to.</summary>
        public GangBoxMemberPlacement GangBoxMemberPlacement { get; set; }

        /// <summary>The side of the box its placing dimension is taken from.</summary>
        public GangBoxMemberPlacement DimensionSide { get; set; }

        /// <summary>The object block drawn for the box; null when it has none.</summary>
        public IObjectBlock ObjectBlock { get; private set; }

        public void SetObjectBlock(IObjectBlock objectBlock)
        {
            ObjectBlock = objectBlock;
        }
    }

    /// <summary>A gang box's settings as its property grid shows them.</summary>
    [Serializable]
    public class DisplayGangBoxProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayGangBoxProperties(GangBoxProperties properties)
        {
            ContainedProperties = new GangBoxProperties(properties);
        }

        [System.ComponentModel.Browsable(false)]
        public GangBoxProperties ContainedProperties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
