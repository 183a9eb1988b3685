/*
 * Supplies the title and the rows for a floor value table that also carries vibration summary
 * text, by overriding two hooks of FloorValueStrategy.
 */
using System.CodeDom;

using LanvaNor.Tables;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Drawing;
using Unit = MigraDocCore.DocumentObjectModel.Unit;

namespace LanvaNor.Tables.HorizontalTables
{
    public class NBCCFloorValueStrategy : FloorValueStrategy
    {
        protected override string GetTableTitle()
        {
            return Resources.Web.BCFloorValueAndNBCCVibrationSummary;
        }

        protected override void AddRows(Table table)
        {
            // Adds four rows. Column 0 holds the label, then the location and the sheathing
            // rating. Column 1 holds the graphic and then its legend. Column 2 lists subfloor,
            // ceiling, blocking and strapping.
            Row newRow = table.AddRow();
            newRow[0].AddParagraph("BC FloorValue®:");
            AddBCFVGraphic(newRow[1]);
            newRow[2].AddParagraph(GetSubFloor());

            newRow = table.AddRow();
            AddBCFVLegend(newRow[1]);
            newRow[2].AddParagraph(GetCeiling());

            newRow = table.AddRow();
            newRow[0].AddParagraph(GetLocation());
            // The location and sheathing rating rows have no graphic, so their text spans cells 0
            // and 1.
            newRow[0].MergeRight = 1;
            newRow[2].AddParagraph(GetBlocking());

            newRow = table.AddRow();
            newRow[0].AddParagraph(GetSheathingRating());
            newRow[0].MergeRight = 1;
            newRow[2].AddParagraph(GetStrapping());
        }
    }
}
