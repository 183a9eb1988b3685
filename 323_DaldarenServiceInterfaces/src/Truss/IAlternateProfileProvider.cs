/*
 * Declares a source of top chord profile points, with overhangs and extensions optionally removed.
 */
namespace Daldaren.ServiceInterfaces.Truss
{
    #region Usings

    using Daldaren.Geometry;

    #endregion Usings

    public interface IAlternateProfileProvider
    {
        FPoint[] GetTopChordProfileWithoutOverhangAndExtensions(bool removeOverhangs, bool removeExtensions);
    }
}
