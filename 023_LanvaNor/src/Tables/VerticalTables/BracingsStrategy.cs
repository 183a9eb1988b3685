/*
 * Renders a vertical member's lateral bracings as a three-column table of label, elevation and
 * sheathing. DisplayTable initialises the table and adds the header. It then writes one row per
 * entry in Bracings and finally one more row built from a new LateralBracing. Each row's label is
 * chosen by elevation first and by bracing location second.
 */
#region Using Directives

using System.Collections.Generic;

using LanvaNor.Tables;
using LanvaNor.Utils;

using AlveRen;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

using Resources;

using static AlveRen.VerticalMemberPayloadDTO;

#endregion




namespace LanvaNor.Tables.VerticalTables
{
    public class BracingsStrategy : TableStrategy
    {



        #region Public Methods
        /// <summary>
        /// Must be set before DisplayTable runs. Rows keep the list's order.
        /// </summary>
        public List<LateralBracing> Bracings { get; set; }


        public override void DisplayTable(Table table)
        {
            TableUtils.InitTable(table);

            DisplayHeader(table);

            foreach (var bracing in this.Bracings)
            {
                AddBracingRow(table.AddRow(), bracing);
            }

            // The trailing row comes from a new LateralBracing and goes through the same label,
            // elevation and sheathing rules as every other row.
            AddBracingRow(table.AddRow(), new LateralBracing());
        }

        private void AddBracingRow(Row row, LateralBracing bracing)
        {
            string bracingName = "";

            // Only a positive elevation uses the location. Zero or a negative elevation gives the
            // BASE label whatever the location. A location not listed in the switch leaves the
            // label empty.
            if (bracing.elevation > 0.00)
            {
                switch (bracing.bracingLocationEnum)
                {
                    case BracingLocationEnum.BL_TOP:
                        bracingName = Language.TOP_COLUMNBRACING;
                        break;
                    case BracingLocationEnum.LeftRight:
                        bracingName = Language.LEFTRIGHT_COLUMNBRACING;
                        break;
                    case BracingLocationEnum.FrontBack:
                        bracingName = Language.FRONTBACK_COLUMNBRACING;
                        break;
                    case BracingLocationEnum.BL_BOTH_AXIS:
                        bracingName = Language.BOTH_COLUMNBRACING;
                        break;
                }
            }
            else
            {
                bracingName = Language.BASE;
            }

            // Weak-axis sheathing is listed before strong-axis sheathing, joined by ", ". With
            // neither set, the cell is empty.
            var sheathing = new List<string>();
            if (bracing.SheathingOnWeakAxis)
            {
                sheathing.Add(Language.LEFTRIGHT_COLUMNBRACING);
            }
            if (bracing.SheathingOnStrongAxis)
            {
                sheathing.Add(Language.FRONTBACK_COLUMNBRACING);
            }

            row[0].AddParagraph(bracingName);
            row[1].AddParagraph(UnitUtils.GetLocation(bracing.elevation, ReportGeneralInformation.IsMetric));
            row[2].AddParagraph(string.Join(", ", sheathing));

        }

        /// <summary>
        /// The widths add up to 4 + 2 + 8.75 = 14.75 cm, the same width as the single column of the
        /// wall notes table.
        /// </summary>
        protected override void DisplayHeader(Table table)
        {
            TableUtils.AddColumn(table, Unit.FromCentimeter(4.0), ParagraphAlignment.Left);

            TableUtils.AddColumn(table, Unit.FromCentimeter(2.0), ParagraphAlignment.Left);

            TableUtils.AddColumn(table, Unit.FromCentimeter(8.75), ParagraphAlignment.Left);


            Row header = table.AddRow();

            TableUtils.InitHeaderRow(header, true, true, false, VerticalAlignment.Bottom, true);

            header[0].AddParagraph(Language.BRACING);
            header[1].AddParagraph(Language.ELEVATION);
            header[2].AddParagraph(Language.SHEATHING);

        }

        #endregion

    }
}
