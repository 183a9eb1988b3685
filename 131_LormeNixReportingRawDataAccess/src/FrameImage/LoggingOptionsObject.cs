/*
 * Holds the frame image logging options as one XML string under a GUID key, exposed as a top-level
 * entity with a fixed display name and description.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using System;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
   public class LoggingOptionsObject
      : TopXmlEntity
   {
      private Guid _id;
      private string _valuesXml;
      
      public string ValuesXml
      {
         get { return _valuesXml; }
         set { _valuesXml = value; }
      }

      /// <summary>
      /// Always reports false and ignores assignments, so these options never count as
      /// user-defined.
      /// </summary>
      public override bool IsUserDefined
      {
         get { return false; }
         set { }
      }

      public override object EntityId { get { return _id; } }
      public override string DisplayName { get { return "Logging Options"; } }
      public override string DisplayDescription { get { return "Configuration for logging Frame Image processing."; } }
      internal override object[] AsRow { get { return LoggingOptionsObjectDac.RowFromObject(this); } }

      /// <summary>
      /// Starts with an empty ValuesXml string rather than null.
      /// </summary>
      public LoggingOptionsObject(Guid id)
         : this(id, string.Empty)
      {
      }
      internal LoggingOptionsObject(Guid id, string definitionXml)
      {
         _id = id;
         _valuesXml = definitionXml;
      }

      public override string ToString() { return string.Format("Frame Image Logging Options ({0})", _id); }

      public override object Clone()
      {
         return new LoggingOptionsObject(_id, _valuesXml);
      }
   }
}
