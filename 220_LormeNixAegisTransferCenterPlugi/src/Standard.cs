/*
 * Records which kinds of standard request were chosen (wizard, pre-approved labelled, other) along
 * with the codes, names and description each needs, and writes them out as text. The three flags
 * are independent. SubmitString always prints all three sections and adds detail lines only under
 * a flag that is true. The constructor gives the code list an empty list so items can be added to
 * it right away.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "standard"
    /// </summary>
    public sealed class Standard
    {
        #region Constructor

        public Standard()
        {
            this.PreApprovedSelectedStandardCodeNumbers = new System.Collections.Generic.List<string>();
        }

        #endregion

        #region Properties

        public Boolean IsPreApprovedLabeledStandard
        {
            set;
            get;
        }

        public Boolean IsWizardStandard
        {
            set;
            get;
        }

        public Boolean IsOtherStandard
        {
            set;
            get;
        }

        public System.Collections.Generic.List<string> PreApprovedSelectedStandardCodeNumbers
        {
            set;
            get;
        }

        /// <summary>
        /// These strings are plain auto-properties with no null mapping; a null prints as nothing
        /// after its label.
        /// </summary>
        public string PreApprovedCustomDetailLabelNames
        {
            set;
            get;
        }

        public string PreApprovedJobName
        {
            set;
            get;
        }

        public string OtherStandardRequestDescription
        {
            set;
            get;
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

                returnVar = "";

                returnVar = "Standard Wizard Requested: ";
                if (IsWizardStandard)
                {
                    returnVar += "True\n\n";
                }
                else
                {
                    returnVar += "False\n\n";
                }
    
                returnVar += "Pre-Approved Labeled Standard Requested: ";
                if (IsPreApprovedLabeledStandard)
                {
                    returnVar += "True\n";
                    returnVar += "The Following Standards Were Requested:\n";

                    // Each selected code goes on its own line, indented by two spaces; an empty
                    // list prints the heading and no code lines. Example: codes "S1" and "S2" give
                    // the lines "  S1" and "  S2".
                    int myCount = PreApprovedSelectedStandardCodeNumbers.Count;
                    for (int i = 0; i < myCount; ++i)
                    {
                        returnVar += "  " + PreApprovedSelectedStandardCodeNumbers[i] + "\n";
                    }
                    returnVar += "Custom Detail Names: " + PreApprovedCustomDetailLabelNames + "\n";
                    returnVar += "Job Name: " + PreApprovedJobName + "\n\n";
                }
                else
                {
                    returnVar += "False\n\n";
                }

                // The description is printed only when IsOtherStandard is true; otherwise it is
                // ignored even if it is set.
                returnVar += "Other Standard Requested: ";
                if (IsOtherStandard)
                {
                    returnVar += "True\n";
                    returnVar += "Description of request: " + OtherStandardRequestDescription + "\n";
                }
                else
                {
                    returnVar += "False\n\n";
                }

                return returnVar;
            }
        }
    }
}
