/*
 * Builds the file name of a connection diagram image from a connection's member type, fastener
 * type, rows, plies and stagger, joining the parts with underscores and ending in .png.
 */
using QualaRio.Connections.Interface;

namespace QualaRio.Connections.Utils
{
    public class ConnectionImageUtil
    {
        /// <summary>
        /// Example: bolts on a floor beam with 2 rows and 3 plies give
        /// Beam_Bolts_2Rows_3Members.png. Unstaggered screws on a beam give
        /// Beam_Screws_2Rows-NoStagger.png. The argument must be a FullLengthConnectionPattern;
        /// otherwise the as cast yields null and the first member access throws.
        /// </summary>
        public static string GetFullLengthImageFile(IFullLengthConnection connection)
        {
            Models.FullLengthConnectionPattern fastener = connection as Models.FullLengthConnectionPattern;

            string selectedType;
            string selectedFastener = "";
            string selectedRows;
            string selectedMembers = "";
            string selectedPattern = "";

            // Every member type other than FloorBeam is named Column.
            selectedType = fastener.typeMember == ConnectionHelperBase.TypeOfMember.FloorBeam ? "Beam" : "Column";

            // A fastener type not listed leaves this part empty, which gives a double underscore
            // in the name.
            switch (fastener.fastener.ConnectionType)
            {
                case AlveRen.ConnectionTypeEnum.BoltANSI:
                case AlveRen.ConnectionTypeEnum.BoltMetric:
                    selectedFastener = "Bolts";
                    break;
                case AlveRen.ConnectionTypeEnum.SmoothNail:
                case AlveRen.ConnectionTypeEnum.BarkScrewThreadedSpike:
                case AlveRen.ConnectionTypeEnum.Spike:
                case AlveRen.ConnectionTypeEnum.Dowel:
                    selectedFastener = "Nails";
                    break;
                case AlveRen.ConnectionTypeEnum.SCREWS:
                    selectedFastener = "Screws";
                    break;
            }

            selectedRows = $@"{fastener.Rows()}Rows";
            //Joist Screws do not currently have a nomenclature for the side load, but will overlap if multiple columns are marked without the location.
            if (fastener.fastener.ConnectionType != AlveRen.ConnectionTypeEnum.SCREWS || fastener.typeMember == ConnectionHelperBase.TypeOfMember.Column)
            {
                selectedMembers = $@"_{fastener.plies}Members";
            }
            else
            {
                if (!fastener.staggered)
                {
                    selectedPattern = "-NoStagger";
                }
            }
            return $"{selectedType}_{selectedFastener}_{selectedRows}{selectedMembers}{selectedPattern}.png";
        }

        public static string GetConcentratedImageFile(IConcentratedConnection connection)
        {
            Models.ConcentratedConnectionPattern fastener = connection as Models.ConcentratedConnectionPattern;
            string selectedFastener = "";

            switch (fastener.fastener.ConnectionType)
            {
                case AlveRen.ConnectionTypeEnum.BoltANSI:
                case AlveRen.ConnectionTypeEnum.BoltMetric:
                    selectedFastener = "Bolts";
                    break;
                case AlveRen.ConnectionTypeEnum.SmoothNail:
                case AlveRen.ConnectionTypeEnum.BarkScrewThreadedSpike:
                case AlveRen.ConnectionTypeEnum.Spike:
                case AlveRen.ConnectionTypeEnum.Dowel:
                    selectedFastener = "Nails";
                    break;
                case AlveRen.ConnectionTypeEnum.SCREWS:
                    selectedFastener = "Screws";
                    break;
            }
            // Gives fastener_plies_count, e.g. Bolts_2plies_4fasteners.png when GetConnectors()
            // yields 4.
            var selectedMembers = $"{fastener.plies}plies";
            var selectedRows = $"{fastener.GetConnectors()}fasteners";

            return $"{selectedFastener}_{selectedMembers}_{selectedRows}.png";
        }
    }
}
