/*
 * Lists three opening kinds: Door, Window and Other.
 */
namespace LormeNix.Integration.FramingModel.Enums
{
    public enum OpeningType
	{
		Door,
		Window,
        Other
	}
}
