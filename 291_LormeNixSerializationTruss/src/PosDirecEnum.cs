/*
 * Position direction: _XDIR 0, _YDIR 1, _ALONG 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum PosDirecEnum
    {
        _XDIR,
		_YDIR,
		_ALONG
    }
}
