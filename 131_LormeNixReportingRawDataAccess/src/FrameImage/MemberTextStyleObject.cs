/*
 * Holds one member text style (GUID key, name, description, user-defined flag and XML definition).
 * It is read and written as XML through the member text style DAC found in a
 * FrameImageSettingsContext. Both directions pass through the DAC's row form. WriteXml hands AsRow
 * to the DAC, while TryCreateFromXml parses a row from the node, adds it to the context and then
 * builds the object from that row.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using System;
using System.IO;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
   public class MemberTextStyleObject
      : TopXmlEntity
   {
      private Guid _id;
      private string _name;
      private string _description;
      private bool _isUserDefined;
      private string _definitionXml;
      
      public Guid Id
      {
         get { return _id; }
         set { _id = value; }
      }
      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }
      public string Description 
      {
         get { return _description; }
         set { _description = value; }
      }
      public override bool IsUserDefined
      {
         get { return _isUserDefined; }
         set { _isUserDefined = value; }
      }
      public string DefinitionXml
      {
         get { return _definitionXml; }
         set { _definitionXml = value; }
      }

      public override object EntityId { get { return _id; } }
      public override string DisplayName { get { return _name; } }
      public override string DisplayDescription { get { return _description; } }
      /// <summary>
      /// The row is rebuilt from the current fields on each read, so later property changes appear
      /// in what WriteXml emits.
      /// </summary>
      internal override object[] AsRow { get { return MemberTextStyleObjectDac.RowFromObject(this); } }

      internal MemberTextStyleObject(Guid id, string name, string desc, bool isUserDefined, string definitionXml)
      {
         _id = id;
         _name = name;
         _description = desc;
         _isUserDefined = isUserDefined;
         _definitionXml = definitionXml;
      }

      public override string ToString() { return string.Format("{0} ({1})", _name, _id); }

      public override object Clone()
      {
         return new MemberTextStyleObject(_id, _name, _description, _isUserDefined, _definitionXml);
      }

      public void WriteXml(XmlWriter writer, FrameImageSettingsContext context)
      {
         XmlObjectDac objectDac;
         // Without a registered member text style DAC, or with one of another class, the call
         // writes nothing and reports nothing.
         if (context.XmlContext.TryGetDacByTypeId(MemberTextStyleObjectDac.Descriptor.Id, out objectDac)) {
            MemberTextStyleObjectDac memberTextStyleDac = objectDac as MemberTextStyleObjectDac;
            if (memberTextStyleDac != null)
            {
               memberTextStyleDac.WriteXml(writer, AsRow, false);
            }
         }
      }

      public static bool TryCreateFromXml(XmlNode node, FrameImageSettingsContext context, out MemberTextStyleObject memberTextStyle)
      {
         memberTextStyle = null;

         XmlObjectDac objectDac;
         if (node != null
          && context.XmlContext.TryGetDacByTypeId(MemberTextStyleObjectDac.Descriptor.Id, out objectDac))
         {
            // The node is turned back into text and read by a fresh XmlReader so the DAC can parse
            // it like any other XML input.
            using (var stringReader = new StringReader(node.OuterXml)) {
               using (var xmlReader = XmlReader.Create(stringReader)) {
                  // If the node text yields no element, the out value stays null and the method
                  // returns false without adding anything to the context.
                  if (XmlHelper.ReadToFirstElement(xmlReader)) {
                     object[] row = objectDac.ParseXml(xmlReader, null, null);
                     context.XmlContext.AddItemData(objectDac.Id, row);
                     memberTextStyle = MemberTextStyleObjectDac.ObjectFromRow(row);
                  }
               }
            }
         }

         return memberTextStyle != null;
      }
   }
}
