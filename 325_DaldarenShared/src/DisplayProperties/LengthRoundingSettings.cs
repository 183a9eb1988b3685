using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A scheme of the materials management, by id.
    /// </summary>
    [Serializable]
    public class MaterialManagementScheme
    {
        public MaterialManagementScheme(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }

    /// <summary>
    /// How members are gathered into one material list entry: by material only, or by material and
    /// length.
    /// </summary>
    public enum MaterialAccumulationEnum
    {
        SameMaterial,
        SameMaterialAndLengths
    }

    /// <summary>
    /// How a job rounds material lengths and costs them: the materials management's cost scheme
    /// and costing (wastage) scheme, when the job uses them.
    /// </summary>
    [Serializable]
    public partial class LengthRoundingSettings : PropertiesBase
    {
        public LengthRoundingSettings()
        {
            InitializeDefaultValues();
        }

        public Guid? MaterialManagementCostSchemeId { get; set; }

        public Guid? MaterialManagementCostingSchemeId { get; set; }

        // How much each kind of wall member is cut short of its framed length (none by default).

        public float TopPlateMemberLengthReduction { get; set; }

        public float VeryTopPlateMemberLengthReduction { get; set; }

        public float BottomPlateMemberLengthReduction { get; set; }

        public float VeryBottomPlateMemberLengthReduction { get; set; }

        public float StudMemberLengthReduction { get; set; }

        public float TrimStudMemberLengthReduction { get; set; }

        public float CriticalStudMemberLengthReduction { get; set; }

        public float TopJackMemberLengthReduction { get; set; }

        public float BottomJackMemberLengthReduction { get; set; }

        public float LintelMemberLengthReduction { get; set; }

        public float FillerBottomNailerMemberLengthReduction { get; set; }

        public float SillMemberLengthReduction { get; set; }

        public float NogMemberLengthReduction { get; set; }

        /// <summary>
        /// How loose plates are gathered for pricing: by material only (one piece of the shipping
        /// length), or by material and length.
        /// </summary>
        public MaterialAccumulationEnum LoosePlateAccumulation { get; set; }

        /// <summary>
        /// The length loose plates are shipped and priced at when gathered by material only.
        /// </summary>
        public float LoosePlate_ShippingLength { get; set; }

        public override void InitializeDefaultValues()
        {
            MaterialManagementCostSchemeId = null;
            MaterialManagementCostingSchemeId = null;
            TopPlateMemberLengthReduction = 0.0f;
            VeryTopPlateMemberLengthReduction = 0.0f;
            BottomPlateMemberLengthReduction = 0.0f;
            VeryBottomPlateMemberLengthReduction = 0.0f;
            StudMemberLengthReduction = 0.0f;
            TrimStudMemberLengthReduction = 0.0f;
            CriticalStudMemberLengthReduction = 0.0f;
            TopJackMemberLengthReduction = 0.0f;
            BottomJackMemberLengthReduction = 0.0f;
            LintelMemberLengthReduction = 0.0f;
            FillerBottomNailerMemberLengthReduction = 0.0f;
            SillMemberLengthReduction = 0.0f;
            NogMemberLengthReduction = 0.0f;
        }
    }

    /// <summary>
    /// A job's length rounding settings in the property grid.
    /// </summary>
    public partial class DisplayLengthRoundingSettings : DisplayPropertiesBase
    {
        public DisplayLengthRoundingSettings() : this(new LengthRoundingSettings())
        {
        }

        public DisplayLengthRoundingSettings(LengthRoundingSettings props)
        {
            Props = props;
        }

        [Browsable(false)]
        public LengthRoundingSettings Props { get; }

        [Browsable(false)]
        public bool UsesMaterialManagementCostingScheme
        {
            get { return Props.MaterialManagementCostingSchemeId.HasValue; }
        }

        /// <summary>
        /// The costing scheme the job uses, or null.
        /// </summary>
        [Browsable(false)]
        public MaterialManagementScheme MaterialManagementCostingScheme
        {
            get { return UsesMaterialManagementCostingScheme ? new MaterialManagementScheme(Props.MaterialManagementCostingSchemeId.Value) : null; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return Props;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Length Rounding"; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return "Length Rounding"; }
        }
    }
}
