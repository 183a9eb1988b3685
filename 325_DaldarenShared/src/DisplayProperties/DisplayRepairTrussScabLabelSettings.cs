using System;
using System.ComponentModel;

// The display of the repair scab label settings (325's RepairTrussScabLabelSettings), part 215's
// repair scab entity's LabelSettingsType, on the pattern of the truss elevation label settings'.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    [Browsable(false)]
    public class DisplayRepairTrussScabLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayRepairTrussScabLabelSettings()
        {
            ContainedProps = new RepairTrussScabLabelSettings();
        }

        public DisplayRepairTrussScabLabelSettings(RepairTrussScabLabelSettings settings)
        {
            ContainedProps = new RepairTrussScabLabelSettings(settings);
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Repair Truss Scab Label Settings"; }
        }
    }
}
