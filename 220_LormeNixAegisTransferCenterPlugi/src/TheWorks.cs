/*
 * Holds the choices for a "the works" request (top chord bracing, bottom chord and web bracing,
 * valley truss attachment, and where the bearing information is found) and renders them as four
 * lines. It reuses the bracing and attachment enums from BracingLayout and BearingInfo from the
 * shared enums. SubmitString rebuilds the text from the fields on every read.
 */
namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "the works"
    /// </summary>
	public sealed class TheWorks
	{
		#region Fields

		private TopChordBracing _topChordBracing;
		/// <summary>
		/// Typed as BottomChordAndWebBracing, so it offers USABrace in addition to the choices
		/// shared with the top chord.
		/// </summary>
		private BottomChordAndWebBracing _bottomChordBracing;
		private ValleyTrussAttachment _valleyTrussAttachment;
		private BearingInfo _bearingInfo;

		#endregion

		#region Properties

		public TopChordBracing TopChordBracing
		{
			set { _topChordBracing = value; }
			get { return _topChordBracing; }
		}

		public BottomChordAndWebBracing BottomChordBracing
		{
			set { _bottomChordBracing = value; }
			get { return _bottomChordBracing; }
		}

		public ValleyTrussAttachment ValleyTrussAttachment
		{
			set { _valleyTrussAttachment = value; }
			get { return _valleyTrussAttachment; }
		}

		public BearingInfo BearingInfo
		{
			set { _bearingInfo = value; }
			get { return _bearingInfo; }
		}

		#endregion

        /// <summary>
        /// Formatted text of the request for submission
        /// </summary>
        public string SubmitString
        {
            get
            { 
                string returnVar;
    
                // Each chain ends in a bare else, so every section produces exactly one line,
                // giving four lines in all.
                returnVar = "";

                if( this.TopChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.TopChordBracing.Sheathed )
                {
                    // The top chord line is assigned rather than appended, which starts the text.
                    // Each later line begins with a newline, so the result has no trailing
                    // newline.
                    returnVar = "TC Bracing: Sheathed";
                }
                else if (this.TopChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.TopChordBracing.SevenEighthsInchHatChannel)
                {
                    returnVar = "TC Bracing: 7/8\" Hat Channel";
                }
                else
                {
                    returnVar = "TC Bracing: 1-1/2\" Hat Channel";
                }

                if (this.BottomChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.Sheathed)
                {
                    returnVar +=  "\nBC and Web Bracing: Sheathed";
                }
                else if (this.BottomChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.USABrace)
                {
                    returnVar +=  "\nBC and Web Bracing: USA Brace";
                }
                else if (this.BottomChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.SevenEighthsInchHatChannel)
                {
                    returnVar +=  "\nBC and Web Bracing: 7/8\" Hat Channel";
                }
                else
                {
                    returnVar +=  "\nBC and Web Bracing: 1-1/2\" Hat Channel";
                }

                if (this.ValleyTrussAttachment == LormeNix.Aegis.TransferCenterPlugin.Schema.ValleyTrussAttachment.ToBaseTrusses)
                {
                    returnVar +=  "\nValley Truss Attachment: To Base Trusses";
                }
                else if (this.ValleyTrussAttachment == LormeNix.Aegis.TransferCenterPlugin.Schema.ValleyTrussAttachment.ToSheathing)
                {
                    returnVar +=  "\nValley Truss Attachment: To Sheathing";
                }
                else
                {
                    returnVar +=  "\nValley Truss Attachment: N/A";
                }

                // Only OnLayout prints the layout/seals wording; any other value prints that a
                // separate file is attached.
                if (this.BearingInfo == LormeNix.Aegis.TransferCenterPlugin.Schema.BearingInfo.OnLayout)
                {
                    returnVar += "\nBearing Info: On layout/Seals";
                }
                else
                {
                    returnVar += "\nBearing Info: Separate file is attached";
                }

                // Example: Sheathed, USABrace, ToBaseTrusses and OnLayout give TC Bracing:
                // Sheathed, BC and Web Bracing: USA Brace, Valley Truss Attachment: To Base
                // Trusses and Bearing Info: On layout/Seals, on four lines.
                return returnVar;
            }

        }
	}
}
