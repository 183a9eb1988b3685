/*
 * An analog force that also reports the sign of its load.
 */
namespace LormeNix.LoadingDefinitions
{
    public interface IAnalogLoad : IAnalogForce
    {
        LoadDirectionSign LoadDirectionSign { get; }
    }
}
