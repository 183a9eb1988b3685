/*
 * Pairs a linear framing detail with its kind of update.
 */
namespace Daldaren.ServiceInterfaces;

public interface IGeneralFramingDetailUpdateArgs
{
    ILinearGeneralFramingDetail Detail { get; }
    GeneralFramingDetailUpdateType UpdateType { get; }
}
