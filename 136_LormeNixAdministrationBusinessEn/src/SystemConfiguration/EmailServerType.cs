/*
 * Names the mail server version; paired spellings share one value, so either name parses to the
 * same number, and None is -1.
 */
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Exchange server type
	/// </summary>
	public enum EmailServerType
	{
		None = -1,
		Exchange2007SP1 = 0,
		Exchange2007_SP1 = 0,
		Exchange2010 = 1,
		Exchange2010_SP1 = 2,
		Exchange2010SP1 = 2,
		Exchange2010_SP2 = 3,
		Exchange2010SP2 = 3,
		Exchange2013 = 4,
		Exchange2013_SP1 = 5,
		Exchange2013SP1 = 5,
		Office365 = 6
	}
}
