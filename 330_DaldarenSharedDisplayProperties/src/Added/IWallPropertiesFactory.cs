namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A maker of one kind of wall's properties; the wall input settings find the kinds by this
    /// type (part 320's wood walls implement it).
    /// </summary>
    public interface IWallPropertiesFactory
    {
    }
}
