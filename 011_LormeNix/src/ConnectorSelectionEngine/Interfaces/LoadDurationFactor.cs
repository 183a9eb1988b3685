/*
 * Each value equals the digits in its name, so (int)_115 is 115.
 */
namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public enum LoadDurationFactor
	{
    _090 = 90,
    _100 = 100,
    _115 = 115,
    _125 = 125,
    _160 = 160,
    }
}
