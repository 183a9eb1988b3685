/// <summary>
/// Three-way drop top choice (Yes, No, Advanced), declared outside any namespace.
/// </summary>
public enum DropTopOptions
{
    Yes, No, Advanced
}
