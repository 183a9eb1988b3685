/*
 * Base for report tables. Each subclass creates its own columns in DisplayHeader and fills rows in
 * DisplayTable. Subclasses read unit and region settings from ReportGeneralInformation and column
 * sizes from the shared ColumnWidths instance.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using LanvaNor.Utils;
using AlveRen;
using LanvaNor.Resources;
using LanvaNor.Models;
using static AlveRen.AnalysisProblems;
using static AlveRen.HorizontalMemberPayloadDTO.EndCut;
using static AlveRen.HorizontalMemberPayloadDTO.EndCut.SquareCutEnum;

namespace LanvaNor.Tables
{
    public abstract class TableStrategy
    {
        public abstract void DisplayTable(Table table);

        protected abstract void DisplayHeader(Table table);

        public ReportGeneralInformation ReportGeneralInformation { get; set; }

        protected ColumnWidths _widths = ColumnWidths.getInstance();
    }
}
