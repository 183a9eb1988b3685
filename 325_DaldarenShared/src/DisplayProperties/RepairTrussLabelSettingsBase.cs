/*
 * Shared base for the repair truss label types, putting Repair-category defaults on top of
 * LabelSettingsBase. A new instance runs the full default chain, a copy reapplies only the non-UI
 * defaults, and deserialization runs neither.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public abstract class RepairTrussLabelSettingsBase : LabelSettingsBase
    {
        protected RepairTrussLabelSettingsBase()
        {
            InitializeDefaultValues();
        }

        protected RepairTrussLabelSettingsBase(RepairTrussLabelSettingsBase settings) : base(settings)
        {
            // This runs after base(settings), so Template, both suppression flags, IsPinned and
            // LeaderEndStyle end up at their defaults, not the source's values.
            InitializeNonUIDefaultValues();
        }

        protected virtual void InitializeNonUIDefaultValues()
        {
            Template = string.Empty;
            SuppressLabels = false;
            SuppressLeaders = false;
            IsPinned = false;
            LeaderEndStyle = EndStyles.NarrowArrow;            
        }

        public override void InitializeDefaultValues()
        {
            // The base defaults are set first so that the Repair symbol and font below replace
            // whatever it assigned.
            base.InitializeDefaultValues();
            Symbol = LabelSettingCategoryUtilities.GetDefaultSymbol(LabelSettingCategory.Repair);
            Font = LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.Repair);
            
            InitializeNonUIDefaultValues();
        }
    
        protected RepairTrussLabelSettingsBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
