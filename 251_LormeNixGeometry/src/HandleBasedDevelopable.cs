namespace LormeNix.Geometry
{
    // Part 182's import/export service names this developable by alias and uses none of its members yet.
    public class HandleBasedDevelopable
    {
    }
}
