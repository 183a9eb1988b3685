/*
 * A serializable review message collection that makes the base class build ReviewMessage instances
 * and routes custom serialization both ways through SerializationHelper.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.TrussBase;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Information
{
  [Serializable]
  public class ReviewMessageCollection : AlmedexReviewMessageCollection, ISerializable
  {
    public ReviewMessageCollection()
    {
    }

    /// <summary>
    /// Deserialization constructor; SetFields fills the fields from the stored info.
    /// </summary>
    public ReviewMessageCollection(SerializationInfo info, StreamingContext context)
    {
      SerializationHelper.SetFields(this, info, context);
    }

    protected override AlmedexReviewMessage CreateReviewMessage(ReviewMessageType type, UInt32 id, ReviewMessageDisplay display, string text)
    {
      return new ReviewMessage()
             {
               Type = type,
               Id = id,
               Display = display,
               Text = text,
             };
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // An empty general list is set to null before writing, so it is stored as null. This also
      // changes the live collection, not just the stored copy.
      if (null != GeneralList && 0 == GeneralList.Count)
      {
        GeneralList = null;
      }
      SerializationHelper.GetFieldData(this, info, context);
    }
  }
}
