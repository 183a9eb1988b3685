namespace LormeNix.Serialization.Truss
{
    //Some of these types don't actually exist in the current TRUSS product, but are
    //recognized in HPS.  This should be corrected.  To add to this enum, if it's needed,
    //be sure to also add a corresponding tag and string in pstring.cpp

    //NOTE: The order in which the enums appears has effects on integrated truss design
    // WARDEN input LFhsticho[1,2], JttageATC[b,e]
    public enum HeelType
    {
		//From the original implementation, all the mystery enums
		HT_UNKNOWN		= -1,
		/// <summary>
		/// HT_UNKNOWN is -1 and HT_NONE 0; after HT_WEDGE_MEMBER 1 the rest count on, up to
		/// HT_VERT_WEB at 8.
		/// </summary>
		HT_NONE			= 0,
		HT_WEDGE_MEMBER	= 1,
		HT_RNFRMBR_MEMBER,
		HT_RNFRWEB_MEMBER,
		HT_END_VERT_WEB,
		HT_INADEQUATE,
		HT_ORIGPLTSZNF,
		HT_RAFTER_CUT_END,

		/// <summary>
		/// Implicit value 8 follows HT_RAFTER_CUT_END (7); the blank line does not skip a number.
		/// </summary>
		HT_VERT_WEB
    }
}
