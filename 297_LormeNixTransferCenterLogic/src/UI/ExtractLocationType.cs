/*
 * Chooses between the job directory and a specific directory.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
  internal enum ExtractLocationType
  {
    JobDirectory,
    SpecificDirectory
  }
}
