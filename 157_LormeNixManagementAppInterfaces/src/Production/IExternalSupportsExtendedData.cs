/*
 * Receives ExternalExtendedData through a setter method.
 */
namespace LormeNix.ManagementApp.Interfaces.Production
{
    public interface IExternalSupportsExtendedData
    {
        void SetExtendedData(ExternalExtendedData extendedData);
    }
}
