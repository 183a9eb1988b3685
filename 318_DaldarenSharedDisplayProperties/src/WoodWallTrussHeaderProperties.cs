using System;
using System.Collections.Generic;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a truss header (part 204's WoodWallTrussHeader, a parallel chord truss over
    /// a wall opening): its truss type, its chords' and webs' materials, depth, ply and spacing,
    /// and how it is made, labelled and designed. Written from that caller.
    /// </summary>
    [Serializable]
    public class WoodWallTrussHeaderProperties : PropertiesBase
    {
        private int ply = 1;

        public WoodWallTrussHeaderProperties()
        {
            InitializeDefaultValues();
        }

        public WoodWallTrussHeaderProperties(WoodWallTrussHeaderProperties source)
        {
            TypeDescription = new TrussTypeDescription(source.TypeDescription);
            TopChordSelection = source.TopChordSelection;
            BottomChordSelection = source.BottomChordSelection;
            WebSelection = source.WebSelection;
            TopChordAnalysis = source.TopChordAnalysis;
            BottomChordAnalysis = source.BottomChordAnalysis;
            WebAnalysis = source.WebAnalysis;
            TrussDepth = source.TrussDepth;
            ply = source.ply;
            Spacing = source.Spacing;
            Gable = source.Gable;
            IsTrussTypeUserModified = source.IsTrussTypeUserModified;
            LabelConsolidated = source.LabelConsolidated;
            TrussFabrication = source.TrussFabrication;
            SetForDesignState = source.SetForDesignState;
        }

        /// <summary>The truss's entity type and build modifiers (girder).</summary>
        public TrussTypeDescription TypeDescription { get; set; } = new TrussTypeDescription();

        public Guid EntityTypeID
        {
            get { return TypeDescription.EntityTypeID; }
            set { TypeDescription.EntityTypeID = value; }
        }

        /// <summary>The truss type's name; the special type's name when the type has none.</summary>
        public string DynamicEntityTypeName
        {
            get
            {
                string type = EntityTypingUtility.GetEntityTypeName(EntityTypeID, TypeDescription.SavedEntityTypeName);
                return string.IsNullOrEmpty(type) ? EntityTypingUtility.GetSpecialEntityTypeName() : type;
            }
        }

        public bool IsTrussTypeUserModified { get; set; }

        public bool Girder
        {
            get { return TypeDescription.IsGirder(); }
            set
            {
                if (value)
                    TypeDescription.BuildTypeModifier |= LormeNix.ModeledTruss.TrussBuildTypeModifier.Girder;
                else
                    TypeDescription.ClearGirder();
            }
        }

        public bool Gable { get; set; }

        public DesignMaterialSelection TopChordSelection { get; set; }

        public DesignMaterialSelection BottomChordSelection { get; set; }

        public DesignMaterialSelection WebSelection { get; set; }

        public MaterialAnalysisInfo TopChordAnalysis { get; set; }

        public MaterialAnalysisInfo BottomChordAnalysis { get; set; }

        public MaterialAnalysisInfo WebAnalysis { get; set; }

        /// <summary>Top of the top chord to bottom of the bottom chord (internal units).</summary>
        public float TrussDepth { get; set; }

        /// <summary>The number of trusses fastened side by side as one; below 1 is ignored.</summary>
        public int Ply
        {
            get { return ply; }
            set
            {
                if (value >= 1)
                    ply = value;
            }
        }

        public float Spacing { get; set; }

        public bool LabelConsolidated { get; set; }

        public FabricatedType TrussFabrication { get; set; }

        public DesignableEntityStatus SetForDesignState { get; set; }

        /// <summary>The header's member materials by member kind (top chord, bottom chord, web).</summary>
        public WoodWallTrussHeaderProperties MaterialProperties
        {
            get { return this; }
        }

        public IEnumerable<IEntityTypeMemberMaterial> EntityTypeMemberMaterials
        {
            get
            {
                foreach (EntityTypeMember member in new[] { EntityTypeMember.TopChord, EntityTypeMember.BottomChord, EntityTypeMember.Web })
                {
                    MaterialSelectionBase selection = GetMaterialSelectionForMemberType(member);
                    if (selection != null)
                        yield return new HeaderMemberMaterial(member, selection, GetAnalaysisInfoForMemberType(member));
                }
            }
        }

        /// <summary>The material of a member kind: the top or bottom chord's, or the webs' for any other.</summary>
        public MaterialSelectionBase GetMaterialSelectionForMemberType(EntityTypeMember memberType)
        {
            switch (memberType)
            {
                case EntityTypeMember.TopChord:
                    return TopChordSelection;
                case EntityTypeMember.BottomChord:
                    return BottomChordSelection;
                default:
                    return WebSelection;
            }
        }

        public MaterialAnalysisInfo GetAnalaysisInfoForMemberType(EntityTypeMember memberType)
        {
            switch (memberType)
            {
                case EntityTypeMember.TopChord:
                    return TopChordAnalysis;
                case EntityTypeMember.BottomChord:
                    return BottomChordAnalysis;
                default:
                    return WebAnalysis;
            }
        }

        /// <summary>Sets the ply of a chord's material (the design engine's chord count).</summary>
        public void UpdateMemberMaterialPly(EntityTypeMember memberType, int memberPly, Guid facilityID)
        {
            if (memberType == EntityTypeMember.TopChord && TopChordSelection != null)
                TopChordSelection = TopChordSelection.Copy_SetSelectedPly((byte)memberPly);
            else if (memberType == EntityTypeMember.BottomChord && BottomChordSelection != null)
                BottomChordSelection = BottomChordSelection.Copy_SetSelectedPly((byte)memberPly);
        }

        /// <summary>Takes the member materials the header's entity type gives; a member with none keeps its own.</summary>
        public void UpdateMemberMaterials(EntityTypeMaterialProperties materials)
        {
            if (materials?.WebSelection != null)
                WebSelection = materials.WebSelection;
        }

        public override void InitializeDefaultValues()
        {
            ply = 1;
            TrussFabrication = FabricatedType.Manufactured;
            SetForDesignState = DesignableEntityStatus.Design;
        }

        /// <summary>One member kind's material and analysis.</summary>
        [Serializable]
        private class HeaderMemberMaterial : IEntityTypeMemberMaterial
        {
            public HeaderMemberMaterial(EntityTypeMember member, MaterialSelectionBase material, MaterialAnalysisInfo analysisInfo)
            {
                EntityMember = member;
                MemberMaterial = material;
                AnalysisInfo = analysisInfo;
            }

            public EntityTypeMember EntityMember { get; }

            public MaterialSelectionBase MemberMaterial { get; }

            public MaterialAnalysisInfo AnalysisInfo { get; }

            public bool Equals(IEntityTypeMemberMaterial other)
            {
                return other != null && other.EntityMember == EntityMember && Equals(other.MemberMaterial, MemberMaterial);
            }
        }
    }
}
