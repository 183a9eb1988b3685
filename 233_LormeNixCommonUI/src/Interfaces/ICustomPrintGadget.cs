/*
 * Contract for asynchronously capturing an image to print.
 */
using System.Threading.Tasks;
using System.Windows.Media;

namespace LormeNix.Common.UI.Interfaces
{	
	public interface ICustomPrintGadget
	{
		Task<ImageSource> CapturePrintableImageAsync();
	}
}
