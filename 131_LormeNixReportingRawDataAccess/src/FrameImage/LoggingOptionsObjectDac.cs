/*
 * Maps logging options between LoggingOptionsObject, a two-column row (GUID id and XML definition)
 * and a LoggingOptions XML element. The static constructor builds the table schema once and caches
 * the column indexes that the row conversions use. ParseXml stores the whole element as text under
 * a fixed id. WriteXml replays each stored text back into the output, but only when user-defined
 * rows are not requested.
 */
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
   internal class LoggingOptionsObjectDac
      : XmlObjectDac
   {
      private const string _idFieldName = "Id";
      private const string _definitionFieldName = "Definition";

      /// <summary>
      /// Every row produced by ParseXml gets this id, whatever the XML holds.
      /// </summary>
      public static readonly Guid LormeNixOptionsId = new Guid("E411F144-8262-4395-8A78-33ADB179A5BE");
      
      private static readonly int _idFieldIndex;
      private static readonly int _definitionFieldIndex;

      private static readonly ObjectDacDescriptor _descriptor;
      public static ObjectDacDescriptor Descriptor { get { return _descriptor; } }

      public override IList<string> ElementIds { get { return new string[] { "LoggingOptions" }; } }
      public override IList<string> CollectionElementIds { get { return new string[0]; } }

      static LoggingOptionsObjectDac()
      {
         TableColumn[] columns = new TableColumn[]
         {
            new TableColumn(_idFieldName, "UNIQUEIDENTIFIER", false, false),
            new TableColumn(_definitionFieldName, "XML", false, false),
         };
         columns[0].IsPrimaryKey = true;
         DacProfile profile = new DacProfile(SchemaHelper.MakeObjectSchema("FrameImageLoggingOptions"));
         TableSchema schema = new TableSchema("FrameImageLoggingOptions", columns);
         schema.IsSelfReferential = true;
         // Indexes are looked up by name, so rows follow the schema's column order wherever they
         // are built or read.
         _idFieldIndex = schema.LookupFieldByName(_idFieldName);
         _definitionFieldIndex = schema.LookupFieldByName(_definitionFieldName);
         _descriptor = new ObjectDacDescriptor(typeof(LoggingOptionsObjectDac), profile, schema);
      }

      public LoggingOptionsObjectDac(DatabaseAccessor database)
         : base(database, _descriptor, FrameImageSettingsDb.DataTypeNames)
      {
      }

      public LoggingOptionsObjectDac(XmlHierarchyContext context)
         : base(context, _descriptor)
      {
      }

      public static object[] RowFromObject(LoggingOptionsObject loggingOptions)
      {
         object[] row = new object[_descriptor.Schema.Columns.Length];
         row[_idFieldIndex] = loggingOptions.EntityId;
         row[_definitionFieldIndex] = loggingOptions.ValuesXml;
         return row;
      }

      public static LoggingOptionsObject ObjectFromRow(object[] row)
      {
         TableSchema schema = _descriptor.Schema;
         IValueFormatter idFormatter = schema.Columns[_idFieldIndex].Formatter;
         IValueFormatter definitionFormatter = schema.Columns[_definitionFieldIndex].Formatter;
         // Each value is read through its column's formatter rather than cast directly.
         LoggingOptionsObject entity = new LoggingOptionsObject(idFormatter.GetGuid(row[_idFieldIndex]),
                                                                definitionFormatter.GetString(row[_definitionFieldIndex]));
         return entity;
      }

      private void WriteXml(XmlWriter writer, object[] row)
      {
         string settingsXml = Schema.Columns[_definitionFieldIndex].Formatter.GetString(row[_definitionFieldIndex]);
         using (var stringReader = new StringReader(settingsXml)) {
            using (var xmlReader = XmlReader.Create(stringReader)) {
               // Reading to the first element drops any declaration or leading whitespace in the
               // stored text. WriteNode then copies that element with its content, and false means
               // default attributes are not added.
               XmlHelper.ReadToFirstElement(xmlReader);
               writer.WriteNode(xmlReader, false);
            }
         }
      }

      public override object CreateObjectFromRow(object[] row)
      {
         return ObjectFromRow(row);
      }
      public override object[] CreateRowFromObject(object obj)
      {
         LoggingOptionsObject options = obj as LoggingOptionsObject;
         if (options == null) {
            // Objects of other classes are left to the base implementation.
            return base.CreateRowFromObject(obj);
         }

         return RowFromObject(options);
      }

      public override object[] ParseXml(XmlReader reader, object parentId, bool? isUserDefined)
      {
         object diagramStyleId = FrameImageConstants.DefaultDiagramStyleId;
         object[] row = new object[Schema.Columns.Length];
         row[_idFieldIndex] = LormeNixOptionsId;
         // The whole current element is stored as text in the Definition column.
         row[_definitionFieldIndex] = XmlHelper.SerializeElement(reader);
         return row;
      }

      public override bool WriteXml(XmlWriter writer, object parentId, bool? isUserDefined)
      {
         bool hasOutputItems = false;
         // Rows are written when the caller asks for all rows (null) or for non-user-defined rows
         // (false); a request for user-defined rows writes nothing, which matches
         // LoggingOptionsObject never being user-defined.
         if (isUserDefined != true) {
            foreach (object[] row in AllSortedRows) {
               hasOutputItems = true;
               WriteXml(writer, row);
            }
         }

         // True only if at least one row was written.
         return hasOutputItems;
      }
   }
}
