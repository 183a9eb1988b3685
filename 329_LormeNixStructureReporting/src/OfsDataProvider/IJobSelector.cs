/*
 * Returns a chosen file name, given an owner window and a default file.
 */
using System.Windows;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface IJobSelector
	{
		string Select(Window owner, string defaultFile);
	}
}
