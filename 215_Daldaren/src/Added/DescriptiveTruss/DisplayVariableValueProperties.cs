namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One variable of a descriptive truss's shape as its property grid shows it; the editors of
    /// this part list none, and no caller in the build reads a member of it yet.
    /// </summary>
    public class DisplayVariableValueProperties
    {
    }
}
