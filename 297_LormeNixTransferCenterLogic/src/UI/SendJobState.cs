/*
 * Stages of sending a job, from Initiated to Complete.
 */
namespace LormeNix.TransferCenter.Logic.UI
{
  internal enum SendJobState
  {
    Initiated,
    BuildingPackage,
    SubmittingPackage,
    Complete
  }
}
