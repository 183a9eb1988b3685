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
    /// How a job rounds material lengths and costs them: the materials management's cost scheme
    /// and costing (wastage) scheme, when the job uses them.
    /// </summary>
    [Serializable]
    public class LengthRoundingSettings : PropertiesBase
    {
        public LengthRoundingSettings()
        {
            InitializeDefaultValues();
        }

        public Guid? MaterialManagementCostSchemeId { get; set; }

        public Guid? MaterialManagementCostingSchemeId { get; set; }

        public override void InitializeDefaultValues()
        {
            MaterialManagementCostSchemeId = null;
            MaterialManagementCostingSchemeId = null;
        }
    }

    /// <summary>
    /// A job's length rounding settings in the property grid.
    /// </summary>
    public class DisplayLengthRoundingSettings : DisplayPropertiesBase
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
