namespace Daldaren.Entity
{
    /// <summary>
    /// A piece of a custom component that carries its own label (its rough openings). Written from
    /// its one user, the custom component rough opening, which lists it; no caller asks more of it.
    /// </summary>
    public interface ICustomComponentEntityLabel
    {
    }
}
