namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// An object whose rules can be broken: the owner a <see cref="BrokenRule"/> is reported for.
    /// It asks for no members; business entities and view models carry it.
    /// </summary>
    public interface IValidateableObject
    {
    }
}
