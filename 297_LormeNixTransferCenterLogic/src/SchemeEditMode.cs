/*
 * Selects how the scheme editor treats the scheme it opens.
 */
namespace LormeNix.TransferCenter.Logic
{
	internal enum SchemeEditMode
	{
    New,
    Copy,
    Edit,
    Override
  }
}
