/*
 * Lists validation messages in a single-column table, one row per message under a header row. If
 * the list is empty, nothing is added, not even the column.
 */
using LanvaNor.Resources;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Tables
{
    public class ValidationErrorsStrategy : TableStrategy
    {
   
        public List<string> Errors { get; set; }

        public override void DisplayTable(Table table)
        {
            // Errors must be assigned first, because Enumerable.Any throws on a null list.
            if (Errors.Any())
            {
                DisplayHeader(table);
                foreach (string errorMessage in Errors)
                {
                    Row row = table.AddRow();

                    Cell cell = row[0];
                    cell.AddParagraph(errorMessage);    
                }
            }
        }

        protected override void DisplayHeader(Table table)
        {
            // The column width is a fixed 14.75 cm rather than a value looked up in ColumnWidths.
            TableUtils.AddColumn(table, Unit.FromCentimeter(14.75),ParagraphAlignment.Left);
            
           Row headerRow = table.AddRow();
            TableUtils.InitHeaderRow(headerRow, true, true, false, VerticalAlignment.Bottom, false);

            Cell cell = headerRow[0];
            cell.AddParagraph(Web.ERRORMESSAGES);
          
        }
    }
}
