/*
 * Lists the pages of an answer file, giving each a distinct single bit from 0x0001 to 0x0800, so
 * any set of pages fits in one integer mask.
 */
namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for AnswerFilePageEnum.
	/// </summary>
	public enum AnswerFilePageEnum
	{
		HeaderPage = 0x0001,
		TrussSummary = 0x0002,
		LoadingSummary = 0x0004,
		LoadsAndForces = 0x0008,
		Stress = 0x0010,
		Deflection = 0x0020,
		DesignSummary = 0x0040,
		Plating = 0x0080,
		Estimating = 0x0100,
		HangerSummary = 0x0200,
		Repairs = 0x0400,
		RepairSummary = 0x0800,
	};
}
