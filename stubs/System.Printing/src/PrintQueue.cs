// Stand-in for System.Printing.PrintQueue of WPF's System.Printing (Mono has no WPF printing): the
// type alone, so that a class holding a field of it (the print settings of part 129) loads and its
// other members run. No print queue is opened under Mono.
namespace System.Printing
{
	public class PrintQueue
	{
	}
}
