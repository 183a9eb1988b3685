namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// The short form of ICriUnitsService.ApplyUnits that part 186's conversions call (value, unit
    /// type and whether the unit text is added): zero is not suppressed and no hint is given.
    /// </summary>
    public static class CriUnitsServiceExtensions
    {
        public static string ApplyUnits(this ICriUnitsService unitsService, double value, string inputValueUnitType, bool addUnitText)
        {
            return unitsService.ApplyUnits(value, inputValueUnitType, addUnitText, false, null);
        }
    }
}
