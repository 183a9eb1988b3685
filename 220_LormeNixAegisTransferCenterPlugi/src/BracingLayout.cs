/*
 * Holds the answers of a bracing layout request as one truss-number string and four enum choices,
 * and turns them into the labelled text block that is submitted. Each enum starts with a zero
 * member (Invalid or NoneSelected), so a new or partly filled object holds that value until it is
 * set. SubmitString rebuilds the text from the current property values on every read. Nothing is
 * cached, so properties can be set in any order before the text is read.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
	/// <summary>
	/// Invalid is the zero member and is what an unset field holds; SubmitString writes no TC line
	/// for it.
	/// </summary>
	public enum TopChordBracing
	{
		Invalid,
		Sheathed,
		SevenEighthsInchHatChannel,
		OneAndOneHalfInchHatChannel
	}

	/// <summary>
	/// As with the top chord, an Invalid value makes SubmitString skip the BC and Web line.
	/// </summary>
	public enum BottomChordAndWebBracing
	{
        Invalid,
        Sheathed,
		USABrace,
		SevenEighthsInchHatChannel,
		OneAndOneHalfInchHatChannel
	}

	/// <summary>
	/// SubmitString prints N/A for every value that is neither ToBaseTrusses nor ToSheathing.
	/// </summary>
	public enum ValleyTrussAttachment
	{
        Invalid,
		ToBaseTrusses,
		ToSheathing,
		NotApplicable
	}

	public enum NumberOfTrusses
	{
		NoneSelected,
		LessThanOrEqualToFifteen,
		GreaterThanFifteen
	}

    /// <summary>
    /// Container for request of type "Bracing Layout".
    /// </summary>
	public sealed class BracingLayout
	{
		#region Fields

		private string _trussNumber;
		private TopChordBracing _topChordBracing;
		private BottomChordAndWebBracing _bottomChordAndWebBracing;
		private ValleyTrussAttachment _valleyTrussAttachment;
		private NumberOfTrusses _numberOfTrusses;

		#endregion

		#region Constructor

		/// <summary>
		/// Routing null through the setter stores an empty string, so TrussNumber is never null and
		/// the concatenation in SubmitString never meets a null.
		/// </summary>
		public BracingLayout()
		{
			this.TrussNumber = null;
		}

		#endregion

		#region Properties

		public string TrussNumber
		{
			// Null is turned into an empty string here; other text is kept as given and is not
			// trimmed.
			set { _trussNumber = value ?? String.Empty; }
			get { return _trussNumber; }
		}

		public TopChordBracing TopChordBracing
		{
			set { _topChordBracing = value; }
			get { return _topChordBracing; }
		}

		public BottomChordAndWebBracing BottomChordAndWebBracing
		{
			set { _bottomChordAndWebBracing = value; }
			get { return _bottomChordAndWebBracing; }
		}

		public ValleyTrussAttachment ValleyTrussAttachment
		{
			set { _valleyTrussAttachment = value; }
			get { return _valleyTrussAttachment; }
		}

		public NumberOfTrusses NumberOfTrusses
		{
			set { _numberOfTrusses = value; }
			get { return _numberOfTrusses; }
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

                // Every line ends in a newline. Example: TrussNumber "A12", Sheathed, USABrace,
                // ToSheathing and LessThanOrEqualToFifteen give five lines: truss numbers, TC, BC
                // and Web, valley attachment and number of trusses.
                returnVar = "Truss A Number(s) : " + TrussNumber + '\n';

                // The first two sections have no final else, so a value outside the listed cases,
                // such as Invalid, adds no line at all.
                if (this.TopChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.TopChordBracing.Sheathed)
                {
                    returnVar += "TC Bracing: Sheathed\n";
                }
                else if (this.TopChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.TopChordBracing.SevenEighthsInchHatChannel)
                {
                    returnVar += "TC Bracing: 7/8\" Hat Channel\n";
                }
                else if (this.TopChordBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.TopChordBracing.OneAndOneHalfInchHatChannel)
                {
                    returnVar += "TC Bracing: 1-1/2\" Hat Channel\n";
                }

                if (this.BottomChordAndWebBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.Sheathed)
                {
                    returnVar += "BC and Web Bracing: Sheathed\n";
                }
                else if (this.BottomChordAndWebBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.USABrace)
                {
                    returnVar += "BC and Web Bracing: USA Brace\n";
                }
                else if (this.BottomChordAndWebBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.SevenEighthsInchHatChannel)
                {
                    returnVar += "BC and Web Bracing: 7/8\" Hat Channel\n";
                }
                else if (this.BottomChordAndWebBracing == LormeNix.Aegis.TransferCenterPlugin.Schema.BottomChordAndWebBracing.OneAndOneHalfInchHatChannel)
                {
                    returnVar += "BC and Web Bracing:  1-1/2\" Hat Channel\n";
                }

                // This section and the truss-count section always add a line, because each one
                // ends in an else.
                if (this.ValleyTrussAttachment == LormeNix.Aegis.TransferCenterPlugin.Schema.ValleyTrussAttachment.ToBaseTrusses)
                {
                    returnVar += "Valley Truss Attachment: To Base Trusses\n";
                }
                else if (this.ValleyTrussAttachment == LormeNix.Aegis.TransferCenterPlugin.Schema.ValleyTrussAttachment.ToSheathing)
                {
                    returnVar += "Valley Truss Attachment: To Sheathing\n";
                }
                else
                {
                    returnVar += "Valley Truss Attachment: N/A\n";
                }

                if (this.NumberOfTrusses == LormeNix.Aegis.TransferCenterPlugin.Schema.NumberOfTrusses.LessThanOrEqualToFifteen)
                {
                    returnVar += "Number of trusses: 1 - 15 Designs\n";
                }
                else
                {
                    returnVar += "Number of trusses: 15 + Designs\n";
                }

                return returnVar;
            }

        }
	}
}
