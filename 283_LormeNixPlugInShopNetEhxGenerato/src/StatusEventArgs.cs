/*
 * Carries one progress step: Count done out of TotalCount, with a Status text.
 */
using System;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  public class StatusEventArgs : EventArgs
  {
    public int Count;
    public int TotalCount;
    public string Status;
    public StatusEventArgs(int count, int totalCount, string status)
    {
      this.Count = count;
      this.TotalCount = totalCount;
      this.Status = status;
    }
  }
}
