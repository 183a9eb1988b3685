using LormeNix.Bearings;

namespace LormeNix.Analogs
{
	/// <summary>
	/// What the analog knows of a bearing at a joint: the bearing and the warnings its design gave.
	/// </summary>
	public interface IBearingInfo
	{
		IBearing Bearing { get; }
		BearingWarningsEnum BearingDesignWarnings { get; }
	}
}
