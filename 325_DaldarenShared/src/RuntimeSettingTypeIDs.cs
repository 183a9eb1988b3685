using System;

namespace Daldaren.Shared
{
    /// <summary>
    /// The storage IDs of the roof truss detail settings (part 318's details; a plane's pitch break
    /// scheme picker, part 313, looks its schemes up by the step detail's ID).
    /// </summary>
    public static class RuntimeSettingTypeIDs
    {
        public static readonly Guid RoofTrussHeelDetailPropertiesID = new Guid("92C3F575-8F2A-4965-8DC9-A1D1BD43151F");
        public static readonly Guid RoofTrussOverhangEndDetailPropertiesID = new Guid("FDAA9EC5-15C0-4A44-8030-DE336BA0BCC6");
        public static readonly Guid RoofTrussNorthlightOverhangEndDetailPropertiesID = new Guid("50164C74-9A04-4174-B194-EA970D42F32B");
        public static readonly Guid RoofTrussRafterEndDetailPropertiesID = new Guid("24E72A11-B84B-485A-BB9A-DDE03D688E85");
        public static readonly Guid RoofTrussVerticalPitchBreakDetailPropertiesID = new Guid("090FB467-41AA-4DDA-832A-976857AF8302");
    }
}
