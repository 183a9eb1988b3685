/*
 * Re-exposes the base review message's Id, Type and Display as public read/write properties, each
 * passing straight through to the base member.
 */
using System;

using LormeNix.TrussBase;

namespace LormeNix.Information
{
  [Serializable]
  public class ReviewMessage : AlmedexReviewMessage
  {
    #region Properties

    public new UInt32 Id { get { return base.Id; } set { base.Id = value; } }
    public new ReviewMessageType Type { get { return base.Type; } set { base.Type = value; } }
    public new ReviewMessageDisplay Display { get { return base.Display; } set { base.Display = value; } }

    #endregion
  }
}
