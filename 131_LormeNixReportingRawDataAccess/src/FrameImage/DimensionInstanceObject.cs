/*
 * Holds one dimension instance as a child entity. It carries its own GUID key, the string id of
 * its owning dimension set, the GUID of the dimension definition it uses and an XML definition
 * string. Its parent key is that set id.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
   public class DimensionInstanceObject
      : ChildXmlEntity
   {
      private Guid _id;
      private string _dimensionSetId;
      private Guid _dimensionId;
      private string _definitionXml;
      
      public Guid Id
      {
         get { return _id; }
         set { _id = value; }
      }

      public string DimensionSetId
      {
         get { return _dimensionSetId; }
         set { _dimensionSetId = value; }
      }

      public Guid DimensionDefinitionId
      {
         // DimensionDefinitionId is backed by _dimensionId, and the constructor's dimensionId
         // argument sets the same field.
         get { return _dimensionId; }
         set { _dimensionId = value; }
      }

      public string DefinitionXml
      {
         get { return _definitionXml; }
         set { _definitionXml = value; }
      }

      public override object EntityId { get { return _id; } }
      public override object ParentEntityId { get { return _dimensionSetId; } }
      internal override object[] AsRow { get { return DimensionInstanceObjectDac.RowFromObject(this); } }

      internal DimensionInstanceObject(Guid id, string dimensionSetId, Guid dimensionId, string definitionXml)
      {
         _id = id;
         _dimensionSetId = dimensionSetId;
         _dimensionId = dimensionId;
         _definitionXml = definitionXml;
      }

      /// <summary>
      /// ToString shows only the instance's GUID, not its set or its definition.
      /// </summary>
      public override string ToString() { return string.Format("Dimension Instance ({0})", _id); }

      public override object Clone()
      {
         return new DimensionInstanceObject(_id, _dimensionSetId, _dimensionId, _definitionXml);
      }
   }
}
