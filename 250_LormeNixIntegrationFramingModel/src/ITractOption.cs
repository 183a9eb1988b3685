/*
 * Extends the option data with the framing model tied to that option.
 */
namespace LormeNix.Integration.FramingModel
{
    public interface ITractOption:ITractOptionData
    {
		IFramingModel OptionFramingModel { get; }
	}
}
