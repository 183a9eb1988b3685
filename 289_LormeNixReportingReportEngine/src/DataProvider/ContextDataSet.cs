/*
 * Builds the "Context" data set that a report can bind to: an XML data set definition with a fixed
 * list of fields, and the rows that fill it from the report's data context parts.
 * GetContextDataRows treats the first part in report.DataContexts as the primary. It pairs the
 * primary with each later part as the secondary, one row per pair; a lone part gives one row with
 * no secondary. Each row is a positional object array indexed by the Fields enum, filled by
 * PopulateContextRow. If the context manager implements the optional description or formatting
 * interfaces, it supplies display names, formatted ids and a description; otherwise local
 * fallbacks are used. GetContextPartFromRow reads the stored part objects back out of a finished
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// Static class for building the Context data set
   /// </summary>
   static internal class ContextDataSet
   {
      #region Internal Constants

      /// <summary>
      /// Used twice in the XML template through placeholder {1}, as both the data set Name
      /// attribute and its CommandText; placeholder {0} takes the provider's internal data source
      /// name in DataSetSource.
      /// </summary>
      private const string _contextDataSetName = "Context";

      // Defines the static components of the xml that builds the Context data set from the definition of a data context
      private const string _contextDataSetXml =
                                       "<DataSet Name=\"{1}\">\r\n" +
                                       "            <Query>\r\n" +
                                       "               <DataSourceName>{0}</DataSourceName>\r\n" +
                                       "               <CommandText>{1}</CommandText>\r\n" +
                                       "            </Query>\r\n" +
                                       "            <Fields>\r\n" +
                                       "               <Field Name=\"PrimaryType\">\r\n" +
                                       "                  <DataField>PrimaryType</DataField>\r\n" +
                                       "                  <TypeName>Object</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryID\">\r\n" +
                                       "                  <DataField>PrimaryID</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryRawID\">\r\n" +
                                       "                  <DataField>PrimaryRawID</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryRef\">\r\n" +
                                       "                  <DataField>PrimaryRef</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryData\">\r\n" +
                                       "                  <DataField>PrimaryData</DataField>\r\n" +
                                       "                  <TypeName>Object</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryPart\">\r\n" +
                                       "                  <DataField>PrimaryPart</DataField>\r\n" +
                                       "                  <TypeName>Object</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryAdaptor\">\r\n" +
                                       "                  <DataField>PrimaryAdaptor</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"PrimaryDisplayName\">\r\n" +
                                       "                  <DataField>PrimaryDisplayName</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryType\">\r\n" +
                                       "                  <DataField>SecondaryType</DataField>\r\n" +
                                       "                  <TypeName>Object</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryID\">\r\n" +
                                       "                  <DataField>SecondaryID</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryRawID\">\r\n" +
                                       "                  <DataField>SecondaryRawID</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryRef\">\r\n" +
                                       "                  <DataField>SecondaryRef</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryData\">\r\n" +
                                       "                  <DataField>SecondaryData</DataField>\r\n" +
                                       "                  <TypeName>Object</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryPart\">\r\n" +
                                       "                  <DataField>SecondaryPart</DataField>\r\n" +
                                       "                  <TypeName>Object</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryAdaptor\">\r\n" +
                                       "                  <DataField>SecondaryAdaptor</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"SecondaryDisplayName\">\r\n" +
                                       "                  <DataField>SecondaryDisplayName</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"AsText\">\r\n" +
                                       "                  <DataField>AsText</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"FullText\">\r\n" +
                                       "                  <DataField>FullText</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "               <Field Name=\"Description\">\r\n" +
                                       "                  <DataField>Description</DataField>\r\n" +
                                       "                  <TypeName>String</TypeName>\r\n" +
                                       "               </Field>\r\n" +
                                       "            </Fields>\r\n" +
                                       "         </DataSet>";
      #endregion

      /// <summary>
      /// Defines the order and content of the fields to extract from a data row.
      /// </summary>
      private enum Fields
      {
         /// <summary>
         /// Each value is a column index into Row.Data, and the order matches the order of the
         /// Field elements in the XML template, so a row's array slots line up with the declared
         /// fields. Adding or reordering a column means changing both the enum and the XML
         /// together.
         /// </summary>
         PrimaryType = 0,
         PrimaryId,
         PrimaryRawId,
         PrimaryRef,
         PrimaryData,
         PrimaryPart,
         PrimaryAdaptor,
         PrimaryDisplayName,
         SecondaryType,
         SecondaryId,
         SecondaryRawId,
         SecondaryRef,
         SecondaryData,
         SecondaryPart,
         SecondaryAdaptor,
         SecondaryDisplayName,
         AsText,
         FullText,
         Description,
         /// <summary>
         /// Not a column: it equals the column count, 19. It is used as the row width when rows are
         /// created and as the length check in GetContextPartFromRow.
         /// </summary>
         MaxFields
      };

      /// <summary>
      /// The name of the Context data set
      /// </summary>
      public static string DataSetName { get { return _contextDataSetName; } }

      /// <summary>
      /// The xml definition of the context data set that is built on the fly from the context data of the report
      /// The data for this data set is built from the list of data initiators and the associations in that list
      /// </summary>
      public static string DataSetSource { get { return string.Format(_contextDataSetXml, ReportingDataProvider.InternalDataSourceName, _contextDataSetName); } }

      /// <summary>
      /// Build rows for to put into the Context data set.
      /// </summary>
      public static Rows GetContextDataRows(Report report, Filters filters)
      {
         // The Data list is created up front, so a report with no data contexts, or one whose rows
         // are all filtered out, returns an empty list rather than null.
         Rows rows = new Rows(report, null);
         rows.Data = new List<Row>();

         // When DataContexts is null, no rows are built and the empty Rows object is returned.
         if (report.DataContexts != null)
         {
            // Create a row for each part of the data context
            Row row;
            DataContextPart primaryContextPart = null;
            string primaryPartDisplayName = string.Empty;
            string primaryFormattedId = string.Empty;
            // Encodes every part, primary first, into one string; it is computed once and copied
            // into the FullText column of every row.
            string fullContextAsText = EncodeFullContext(report.DataContexts);
            // The context manager is resolved only from the first part's type name and is then
            // used for all parts. An empty collection gives a null manager, and the loop below
            // does not run in that case.
            IContextManager contextManager = report.DataContexts.Count > 0 ? DataProviderHelper.GetContextManagerFromTypeName(report.DataContexts[0].ContextManagerTypeName) : null;
            ISupportContextDescription supportsDescription = contextManager as ISupportContextDescription;
            // The description covers the whole context, so it is fetched once and is the same in
            // every row; it is empty when the manager lacks the description interface.
            string contextDescription = supportsDescription != null ? supportsDescription.GetContextDescription(report.DataContexts) : string.Empty;
            // May be null; GetPartFormattedId then falls back to the raw context value.
            ISupportContextDataSetFormatting supportsFormatting = contextManager as ISupportContextDataSetFormatting;
            
            foreach (DataContextPart dataPart in report.DataContexts)
            {
               // Only the first iteration finds primaryContextPart null, so the first part in
               // collection order becomes the primary for every row.
               if (primaryContextPart == null)
               {
                  primaryContextPart = dataPart;
                  primaryPartDisplayName = GetPartDisplayName(supportsDescription, primaryContextPart, true);
                  primaryFormattedId = GetPartFormattedId(supportsFormatting, primaryContextPart, true);
                  // The single-part case builds its row right away, with null secondary arguments,
                  // so the secondary columns are set to None, null or empty values.
                  if (report.DataContexts.Count == 1)
                  {
                     // If there is only one part, then the part is both primary and secondary.  So build first row
                     // to be the primary, and then the 'trailing part' code below will generate a second row just like
                     // the first but now the piece that was the primary becomes the secondary.
                     row = new Row(rows, (int)Fields.MaxFields);
                     PopulateContextRow(row, primaryContextPart, primaryFormattedId, primaryPartDisplayName, null, null, null, fullContextAsText, contextDescription);
                  }
                  else
                  {
                     // With two or more parts, the primary on its own produces no row. Example:
                     // parts A, B, C produce the rows (A,B) and (A,C), so n parts give n−1 rows,
                     // and a single part gives one row.
                     row = null;
                  }
               }
               else
               {
                  // There are two or more parts. Each time an additional part comes in we fill the current row 
                  // with the primary and this additional part being secondary.
                  // If more appear, we keep filling the row again and again with the latest secondary as we go along.
                  row = new Row(rows, (int)Fields.MaxFields);
                  // Passes isPrimary false, so a context manager can name and format the same part
                  // differently depending on whether it is in the primary or secondary position.
                  string secondaryPartDisplayName = GetPartDisplayName(supportsDescription, dataPart, false);
                  string secondaryFormattedId = GetPartFormattedId(supportsFormatting, dataPart, false);
                  PopulateContextRow(row, primaryContextPart, primaryFormattedId, primaryPartDisplayName, dataPart, secondaryFormattedId, secondaryPartDisplayName, fullContextAsText, contextDescription);
               }

               // Add the row if it is not filtered out
               if ((row != null) && ((filters == null) || filters.Apply(report, row)))
               {
                  // The filter is applied to the fully populated row, so it can test any column; a
                  // null filters object accepts every row.
                  rows.Data.Add(row);
               }
            }
         }

         return rows;
      }

      /// <summary>
      /// Given a row from the Context data set, extract the indicated context data part
      /// </summary>
      public static DataContextPart GetContextPartFromRow(Row row, bool primaryContextPart)
      {
         DataContextPart contextPart = null;
         // Returns null for a null row or for any row whose width is not MaxFields, which guards
         // against indexing rows that come from other data sets.
         if ((row != null) && (row.Data.Length == (int)Fields.MaxFields))
         {
            // The Part columns hold the DataContextPart object itself, written by
            // PopulateContextRow; the "as" cast gives null when the secondary slot is empty.
            contextPart = (primaryContextPart ? row.Data[(int)Fields.PrimaryPart] : row.Data[(int)Fields.SecondaryPart]) as DataContextPart;
         }
         return contextPart;
      }

      /// <summary>
      /// Fill in a row of the Context data set with the two primary context parts provided
      /// </summary>
      private static void PopulateContextRow(Row row, 
                                             DataContextPart primaryContext, 
                                             string primaryFormattedId, 
                                             string primaryPartDisplayName, 
                                             DataContextPart secondaryContext, 
                                             string secondaryFormattedId, 
                                             string secondaryPartDisplayName, 
                                             string fullContextAsText, 
                                             string contextDescription)
      {
         // Writes into the row's own array in place. It relies on the row having been created with
         // Fields.MaxFields as its size argument, as GetContextDataRows does.
         object[] rowData = row.Data;
         
         rowData[(int)Fields.PrimaryType] = primaryContext.ContextType;
         // Id-typed values put the formatted id in the Id column and the raw ContextValue in
         // RawId, and leave Ref empty. Any other value type puts ContextValue in Ref and leaves
         // both id columns empty.
         if (primaryContext.ValueType == DataContextValueType.Id)
         {
            rowData[(int)Fields.PrimaryId] = primaryFormattedId;
            rowData[(int)Fields.PrimaryRawId] = primaryContext.ContextValue;
            rowData[(int)Fields.PrimaryRef] = string.Empty;
         }
         else
         {
            rowData[(int)Fields.PrimaryId] = string.Empty;
            rowData[(int)Fields.PrimaryRawId] = string.Empty;
            rowData[(int)Fields.PrimaryRef] = primaryContext.ContextValue;
         }
         // ApplicationData is stored as is in an Object-typed column.
         rowData[(int)Fields.PrimaryData] = primaryContext.ApplicationData;
         // Storing the part object is what lets GetContextPartFromRow recover the primary part
         // from a row.
         rowData[(int)Fields.PrimaryPart] = primaryContext;
         rowData[(int)Fields.PrimaryAdaptor] = primaryContext.PreferredAdaptor;
         rowData[(int)Fields.PrimaryDisplayName] = primaryPartDisplayName;
         
         if (secondaryContext == null)
         {
            // With no secondary, its type reads as None and its part is null; the display name
            // column is set to empty like the other string columns.
            rowData[(int)Fields.SecondaryType] = DataContextType.None;
            rowData[(int)Fields.SecondaryId] = string.Empty;
            rowData[(int)Fields.SecondaryRawId] = string.Empty;
            rowData[(int)Fields.SecondaryRef] = string.Empty;
            // The Object-typed columns (Data and Part) get null here, while the String-typed
            // columns get empty strings.
            rowData[(int)Fields.SecondaryData] = null;
            rowData[(int)Fields.SecondaryPart] = null;
            rowData[(int)Fields.SecondaryAdaptor] = string.Empty;
            rowData[(int)Fields.SecondaryDisplayName] = string.Empty;
         }
         else
         {
            // Follows the same Id/Ref split as the primary columns, using the secondary's own
            // value type.
            rowData[(int)Fields.SecondaryType] = secondaryContext.ContextType;
            if (secondaryContext.ValueType == DataContextValueType.Id)
            {
               rowData[(int)Fields.SecondaryId] = secondaryFormattedId;
               rowData[(int)Fields.SecondaryRawId] = secondaryContext.ContextValue;
               rowData[(int)Fields.SecondaryRef] = string.Empty;
            }
            else
            {
               rowData[(int)Fields.SecondaryId] = string.Empty;
               rowData[(int)Fields.SecondaryRawId] = string.Empty;
               rowData[(int)Fields.SecondaryRef] = secondaryContext.ContextValue;
            }
            rowData[(int)Fields.SecondaryData] = secondaryContext.ApplicationData;
            rowData[(int)Fields.SecondaryPart] = secondaryContext;
            rowData[(int)Fields.SecondaryAdaptor] = secondaryContext.PreferredAdaptor;
            rowData[(int)Fields.SecondaryDisplayName] = secondaryPartDisplayName;
         }
         
         // AsText encodes only this row's primary and secondary pair (or the primary alone), while
         // FullText holds the encoding of the whole context.
         rowData[(int)Fields.AsText] = EncodeContext(primaryContext, secondaryContext);
         rowData[(int)Fields.FullText] = fullContextAsText;
         rowData[(int)Fields.Description] = contextDescription;
      }

      /// <summary>
      /// Encode the given queue of section context into a string of context
      /// </summary>
      private static string EncodeFullContext(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> dataContext)
      {
         // The first part in the collection becomes the primary and every later part becomes a
         // secondary, in order, matching how GetContextDataRows picks its primary. For an empty
         // collection, primaryPart stays null and is passed on as null.
         DataContextPart primaryPart = null;
         List<DataContextPart> secondaryParts = new List<DataContextPart>();
         foreach (DataContextPart part in dataContext)
         {
            if (primaryPart == null)
            {
               primaryPart = part;
            }
            else
            {
               secondaryParts.Add(part);
            }
         }

         // The secondaries are passed as a read-only wrapper over the local list.
         return (DataContextHelper.MakeContextString(primaryPart, secondaryParts.AsReadOnly()));
      }

      /// <summary>
      /// Encode the given queue of section context into a string of context
      /// </summary>
      private static string EncodeContext(DataContextPart primaryContext, DataContextPart secondaryContext)
      {
         // Capacity is 1 because at most one secondary is ever added; with no secondary, an empty
         // list is passed, so only the primary is encoded.
         List<DataContextPart> secondaryParts = new List<DataContextPart>(1);
         if (secondaryContext != null)
         {
            secondaryParts.Add(secondaryContext);
         }

         return (DataContextHelper.MakeContextString(primaryContext, secondaryParts.AsReadOnly()));
      }

      /// <summary>
      /// Utility to get the display name of a context part depending on if we have a supportsDescription or not
      /// </summary>
      private static string GetPartDisplayName(ISupportContextDescription supportsDescription, DataContextPart part, bool isPrimary)
      {
         string partDisplayName;
         // A null part gives an empty display name and the context manager is not called.
         if (part != null)
         {
            if (supportsDescription != null)
            {
               partDisplayName = supportsDescription.GetContextDisplayName(part, isPrimary);
            }
            else
            {
               // The fallback joins the type name and the raw value with a colon and a space; for
               // example, a part of type X with value "42" gives "X: 42".
               partDisplayName = string.Format("{0}: {1}", part.ContextType.ToString(), part.ContextValue);
            }
         }
         else
         {
            partDisplayName = string.Empty;
         }

         return partDisplayName;
      }

      /// <summary>
      /// Utility to get the formatted value of a context part depending on if we have a supportsFormatting or not
      /// </summary>
      private static string GetPartFormattedId(ISupportContextDataSetFormatting supportsFormatting, DataContextPart part, bool isPrimary)
      {
         string partFormattedValue;
         // Only Id-typed parts get a formatted id. Null or non-Id parts give an empty string,
         // which matches PopulateContextRow writing formatted ids only into the Id columns of
         // Id-typed parts.
         if ((part != null) && (part.ValueType == DataContextValueType.Id))
         {
            if (supportsFormatting != null)
            {
               partFormattedValue = supportsFormatting.FormatPartIdForContextDataSet(part, isPrimary);
            }
            else
            {
               // Without the formatting interface, the raw ContextValue is used, so the Id and
               // RawId columns then hold the same text.
               partFormattedValue = part.ContextValue;
            }
         }
         else
         {
            partFormattedValue = string.Empty;
         }

         return partFormattedValue;
      }
   }
}
