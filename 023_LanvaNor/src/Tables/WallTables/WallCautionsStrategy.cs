/*
 * Lists beam-pocket cautions for a wall in a one-column table. The constructor takes the pockets
 * and design components from the payload and builds a WallExtension from it. DisplayTable then
 * runs two checks over every pocket and collects one message for each failed check. All width
 * messages come before all breach messages, and the table, including its header, is added only
 * when at least one message exists.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using BCGenericAPI_CS.CalcInterface.Wall.ResultProcessor;
using AlveRen;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Tables.WallTables
{
    public class WallCautionsStrategy : TableStrategy
    {
        List<WallBeamPocket> BeamPockets;
        List<DesignComponent> DesignComponents;
        List<WallPlate> TopPlates;
        private WallExtension WallExtension;

        public WallCautionsStrategy(WallPayload wallPayload)
        {
            BeamPockets = wallPayload.beamPocketColl;
            DesignComponents = wallPayload.memberPayloadColl;
            TopPlates = wallPayload.topPlateColl;
            WallExtension = new WallExtension(wallPayload);
        }

        public override void DisplayTable(Table table)
        {
            List<string> cautions = new List<string>();
            BeamPockets.ForEach(x => AddWidthCaution(x, cautions));
            BeamPockets.ForEach(x => AddTopBreachCaution(x, cautions));
            if (cautions.Count > 0)
            {
                DisplayHeader(table);
                // All cautions go into one paragraph in a single cell, each followed by a line
                // break.
                var par = table.AddRow()[0].AddParagraph();
                cautions.ForEach(x =>
                {
                    par.AddText(x);
                    par.AddLineBreak();
                });
            }
        }

        protected override void DisplayHeader(Table table)
        {
            // A single fixed column 14.75 cm wide holds every caution.
            TableUtils.AddColumn(table, MigraDocCore.DocumentObjectModel.Unit.FromCentimeter(14.75), MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left);
            Row row = table.AddRow();
            TableUtils.InitHeaderRow(row, true, true, false, MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Bottom, false);
            row[0].AddParagraph(Resources.Language.CAUTIONS);
        }

        private void AddWidthCaution(WallBeamPocket pocket, List<string> cautions)
        {
            // The jack's supplied width is its plies times the product width of the design
            // component with the same material ID. For example, 2 plies of 0.04 against a pocket
            // 0.07 wide leaves 0.01, and a caution is added when that excess is above 0.003175
            // plus RangeUtils.dTolerance.
            var component = DesignComponents.FirstOrDefault(x => x.memberPayload.product.materialID == pocket.jack.materialID);
            if (pocket.jack.plies * component.memberPayload.product.productWidth - pocket.width > 0.003175 + QualaRio.Utils.RangeUtils.dTolerance)
            {
                cautions.Add(string.Format(Resources.Web.FillerBlockRequiredAtBeamPocket, pocket.tag));
            }
        }

        private void AddTopBreachCaution(WallBeamPocket pocket, List<string> cautions)
        {
            // DrawingPlateUtil decides whether the pocket breaches the top plate, using the wall
            // extension built in the constructor.
            if (DrawingPlateUtil.PocketBreach(WallExtension, pocket))
            {
                cautions.Add(string.Format(Resources.Web.StrapTieMayBeRequiredAtBeamPocketForTopPlateLoadTransfer, pocket.tag));
            }
        }
    }
}
