/*
 * Holds the style for one member type as a child entity. It is keyed by the combination of the
 * owning style GUID, the member type and its specialization, and the owning style GUID is its
 * parent key.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
   public class MemberTypeStyleObject
      : ChildXmlEntity
   {
      private Guid _memberTextStyleId;
      private string _memberType;
      private string _definitionXml;
      private string _memberTypeSpecialization;
      
      public Guid MemberTextStyleId
      {
         get { return _memberTextStyleId; }
         set { _memberTextStyleId = value; }
      }
      public string MemberType
      {
         get { return _memberType; }
         set { _memberType = value; }
      }
      public string MemberTypeSpecialization
      {
         get { return _memberTypeSpecialization; }
         set { _memberTypeSpecialization = value; }
      }

      public string DefinitionXml
      {
         get { return _definitionXml; }
         set { _definitionXml = value; }
      }


      public override object EntityId
      {
         // The key is computed from three fields on each read, so changing MemberTextStyleId,
         // MemberType or MemberTypeSpecialization changes EntityId.
         get { return MemberTypeStyleObjectDac.MakeIdentifier(_memberTextStyleId, _memberType, _memberTypeSpecialization); }
      }
      public override object ParentEntityId { get { return _memberTextStyleId; } }
      internal override object[] AsRow { get { return MemberTypeStyleObjectDac.RowFromObject(this); } }

      /// <summary>
      /// The constructor takes definitionXml before memberTypeSpecialization, which differs from
      /// the key's order, so callers must not swap these two strings.
      /// </summary>
      internal MemberTypeStyleObject(Guid ownerStyleId, string memberType, string definitionXml, string memberTypeSpecialization)
      {
         _memberTextStyleId = ownerStyleId;
         _memberType = memberType;
         _definitionXml = definitionXml;
         _memberTypeSpecialization = memberTypeSpecialization;
      }

      public override string ToString()
      {
         // Only the member type is shown, without the specialization.
         return MemberType;
      }

      public override object Clone()
      {
         return new MemberTypeStyleObject(_memberTextStyleId, _memberType, _definitionXml, _memberTypeSpecialization);
      }
   }
}
