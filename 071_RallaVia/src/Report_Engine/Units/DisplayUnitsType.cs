namespace RallaVia.Report_Engine.Units
{
    /// <summary>
    /// The display precision of a unit system, as the print selection passes it to a unit
    /// description. Imperial lengths are shown to the sixteenth of an inch (fractions of
    /// 1/2^precision).
    /// </summary>
    public static class DisplayUnitsType
    {
        public const byte Imperial = 4;
    }
}
