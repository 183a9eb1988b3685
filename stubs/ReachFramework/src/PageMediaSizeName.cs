// Stand-in for System.Printing.PageMediaSizeName of WPF's ReachFramework (Mono has no WPF
// printing): the type alone, so that a class holding a field of it (the required page size of part
// 093) loads and its other members run.
namespace System.Printing
{
	public enum PageMediaSizeName
	{
	}
}
