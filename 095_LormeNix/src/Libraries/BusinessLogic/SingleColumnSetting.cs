using LormeNix.Foundation.Units;

namespace LormeNix.Libraries.BusinessLogic
{
    /// <summary>
    /// One column of the truss library grid: the metadata property it shows, the resource keys of
    /// its header and tooltip, and the units its values are shown in (null for none).
    /// </summary>
    public class SingleColumnSetting
    {
        public string HeaderResourceKey { get; set; }

        public string TooltipResourceKey { get; set; }

        public string PropertyToBind { get; set; }

        public ExternalUnitAttribute DisplayUnits { get; set; }
    }
}
