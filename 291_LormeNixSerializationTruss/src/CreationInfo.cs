/*
 * Carries optional creation metadata as nullable and string properties. They are filled through
 * setters after the empty constructor or all at once through the six-argument constructor.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class CreationInfo
    {
        public CreationInfo()
        {
        }

        /// <summary>
        /// The parameter order differs from the property declaration order, so callers must follow
        /// this list. Both date values are kept as raw strings without parsing.
        /// </summary>
        public CreationInfo(int? version, string originalBornDate, string creatorProgBOD,  bool? newBornTruss, string seatID, string analyzeDate)
        {
            Version = version;
            OriginalBornDate = originalBornDate;
            CreatorProgBOD = creatorProgBOD;
            NewBornTruss = newBornTruss;
            SeatID = seatID;
            AnalyzeDate = analyzeDate;
        }

        public string SeatID { get; set; }

        public string AnalyzeDate { get; set; }


        public int? Version { get; set; }


        public string OriginalBornDate { get; set; }


        public string CreatorProgBOD { get; set; }


        public bool? NewBornTruss { get; set; }

    }
}
