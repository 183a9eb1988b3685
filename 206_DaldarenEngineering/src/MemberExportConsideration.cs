namespace Daldaren.Engineering
{
    /// <summary>
    /// The program the designable members are exported for (part 328's serialization reads the
    /// former BCCalc and StruCalc values as Universal).
    /// </summary>
    public enum MemberExportConsideration
    {
        Universal,
        WoodWorks,
    }
}
