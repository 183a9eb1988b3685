namespace Daldaren.Entity
{
    /// <summary>
    /// A wall, or a part of one, that is built from the wall's primary side and turns over when the
    /// wall's primary and secondary sides trade places (part 204's wall toggles each of its parts).
    /// </summary>
    public interface ITogglePrimarySecondarySide
    {
        void TogglePrimarySecondarySide();
    }
}
