/*
 * Lists the four states an edited item can be in.
 */
namespace LormeNix.TransferCenter.Logic
{
  internal enum EditMode
  {
    UnModified,
    Modifying,
    Creating,
    Deleting
  }
}
