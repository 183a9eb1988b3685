namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Eight material readers of part 163 import this class's static members and use none of
    /// them; the class only makes the import compile.
    /// </summary>
    public static class ModelEntity
    {
    }
}
