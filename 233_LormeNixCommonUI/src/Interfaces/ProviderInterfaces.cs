using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.Interfaces
{
    /// <summary>
    /// A view model that holds the query packet being edited, which the filter rules check.
    /// </summary>
    public interface IQueryPacketProvider
    {
        QueryPacket GetQueryPacket();
    }

    /// <summary>
    /// A window that keeps one customization of its controls for each entity it shows, saved
    /// and restored on demand (the window stays open for the program's life).
    /// </summary>
    public interface ICustomizationControlPersister
    {
        void PersistCustomizationControlsByEntity();

        void RestoreCustomizationControlsByEntity();
    }
}
