/*
 * Builds the design notes about supports and bearing, including bearing lengths with and without
 * web stiffeners, support length limits, bearing capacity reduction, hanging plies and a hanger
 * warning. Message templates are read from string resources once, when the class is first used,
 * and the methods fill them with support numbers or lengths. Lengths arrive in feet and are shown
 * in the current unit scheme's small length unit. Each method builds a new Note, while each static
 * Note field is a single instance handed to every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lormenix.Design;
using Lormenix.Design.Resources;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal static class SupportSolutionNotes
    {
        /// <summary>
        /// Read once when the class initializes, and every later note uses these same strings.
        /// </summary>
        static readonly string bearingLengthWithoutWebStiffener = Strings.Text(MemberDesignStrings.Q_PrimeCalc_bearingLength_W_O_WS);

        static readonly string notDesigningSupportingString = Strings.Text(MemberDesignStrings.NotDesigningThisSupporting);

        static readonly string bearingLengthWithWebStiffener = Strings.Text(MemberDesignStrings.Q_PrimeCalc_bearingLength_W_WS); 

        static readonly string bearingLengthsWithAndWithoutWebStiffenersEqual = Strings.Text(MemberDesignStrings.Q_PrimeCalc_bearingLength_W_O_EQ_WS);

        /// <summary>
        /// One shared Note instance that every caller receives.
        /// </summary>
        internal static Note OnlyWebStiffenerSupportConsidered = Note.NewInstance(Strings.Text(MemberDesignStrings.OnlyWebStiffenerSupportConsidered), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);

        static readonly string bearingCapacityReductionText = Strings.Text(MemberDesignStrings.Q_PrimeRNotesIntro_NewFormat_ConditionPass);
        static readonly string bearingCapacityReductionText_ConditionFail = Strings.Text(MemberDesignStrings.Q_PrimeRNotesIntro_NewFormat_ConditionFail);

        static readonly string supportInformation_ConditionFail = Strings.Text(MemberDesignStrings.Bearing);

        static readonly string bearingLengthUnexpected = Strings.Text(MemberDesignStrings.BearingLengthUnexpected);
        static readonly string bearingHasHangingPly = Strings.Text(MemberDesignStrings.BearingHasHangingPly);
        static readonly string fireWallHangerText = Strings.Text(MemberDesignStrings.KilnBeamPurlinUsedSupportingEmbeddedMember);

        #region Graded Lumber
        /// <summary>
        /// This note has Error severity, unlike the Info bearing-length notes.
        /// </summary>
        internal static Note ConnectLengthForRectanglarProductTooLong = Note.NewInstance(Strings.Text(MemberDesignStrings.ConnectLengthForRectanglarProductTooLong), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Error);
        #endregion Graded Lumber

        #region I-Joist
        internal static Note ConnectorSupportLengthForIJoistTooLong = Note.NewInstance(Strings.Text(MemberDesignStrings._iJoistConnectorSupportLengthTooLong), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Error);
        #endregion I-Joist

        static readonly string endSupportLengthInvalidString = Strings.Text(MemberDesignStrings._2SupportLengthInvalid);
        static readonly string intermediateSupportLengthInvalidString = Strings.Text(MemberDesignStrings._34SupportLengthInvalid);
        static readonly string maxBearingLengthForIJoistExceeded = Strings.Text(MemberDesignStrings.MaxBearingLengthForIJointExceeded);

        /// <summary>
        /// The required length in feet is shown in the current scheme's small unit through
        /// FormatLengthString_Feet.
        /// </summary>
        internal static Note BearingLengthWithoutWebStiffener(float requiredBearingLengthInFt)
        {
            return Note.NewInstance(FormatLengthString_Feet(bearingLengthWithoutWebStiffener, requiredBearingLengthInFt), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        internal static Note NotDesingingSupportingMembers()
        {
            return Note.NewInstance(notDesigningSupportingString, isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        internal static Note BearingLengthWithWebStiffener(float requiredBearingLengthInFt)
        {
            return Note.NewInstance(FormatLengthString_Feet(bearingLengthWithWebStiffener, requiredBearingLengthInFt), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        internal static Note BearingLengthsWithAndWithoutWebStiffenersEqual(float requiredBearingLengthInFt)
        {
            return Note.NewInstance(FormatLengthString_Feet(bearingLengthsWithAndWithoutWebStiffenersEqual, requiredBearingLengthInFt), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        /// <summary>
        /// Creates a note indicating that the supports listed have a reduced bearing capacity and includes individual information about the results for each support.
        /// </summary>
        /// <param name="supportInfo">
        /// The bearing information listed as a 'Tuple' structure where Item1 is the string version of the dimensional bearing length, 
        /// and Item2 is the load utilization given as a percentage where no decimal point is necessary and extra digits are rounded off.  Example: 100%, etc...
        /// </param>
        internal static Note BearingCapacityReduction(string reductionSupports, Dictionary<int, Tuple<string, float>> supportInfo, Dictionary<int, string> secondaryBearingNotes, out List<string> qPrimeRNote)
        {
            // The limit sits just above 1, so 100.004% gives 1.00004 and passes while 100.01%
            // gives 1.0001 and fails.
            const float UTIL_PERCENT_LIMIT = 1.00005f;
            bool utilizationPass = true;

            // Build the actual message
            StringBuilder innerSB = new StringBuilder();

            string supportInformationString = Strings.Text(MemberDesignStrings.Bearing);

            qPrimeRNote = new List<string>();

            // Walks the dictionary by position, and Keys.ElementAt(i) and Values.ElementAt(i)
            // enumerate the same dictionary, so they give the same entry's key and value. Each
            // entry begins on a new line with the bearing label formatted with the support number.
            for (int i = 0; i < supportInfo.Count; i++)
            {
                innerSB.Append("\r\n");

                // Usually when there are multiple members attached to a multi-ply support, we just have a condition pass note following this note.
                // But, there are cases where one of the members shows it failing the q'r condition and the other one not.  We leave the description
                // of the one failing and provide a note for the other indicating it passes.  
                if (secondaryBearingNotes.ContainsKey(supportInfo.Keys.ElementAt(i)))
                {
                    // A support with a secondary note shows that text in place of its bearing
                    // length and is left out of the utilization check.
                    string secondNote = string.Format(supportInformationString, supportInfo.Keys.ElementAt(i)) + secondaryBearingNotes[supportInfo.Keys.ElementAt(i)];
                    innerSB.Append(secondNote);
                    qPrimeRNote.Add(secondNote);
                }
                else
                {
                    // Otherwise the Item1 bearing length is shown, and each line, without its
                    // leading line break, is also added to qPrimeRNote.
                    string supportOutput = string.Format(supportInformationString, supportInfo.Keys.ElementAt(i)) + supportInfo.Values.ElementAt(i).Item1;
                    innerSB.Append(supportOutput);
                    qPrimeRNote.Add(supportOutput);

                    // Test fractional utilization based on percentage inserted into the number.
                    if (utilizationPass == true)
                    {
                        // Item2 is a percentage, so 98 becomes 0.98, and once one support fails
                        // the later ones are no longer tested.
                        float utilizationFrac = supportInfo.Values.ElementAt(i).Item2 / 100;
                        utilizationPass = UTIL_PERCENT_LIMIT >= utilizationFrac;
                    }
                }
            }

            StringBuilder sb = new StringBuilder();
            // The header is the pass or fail template formatted with reductionSupports, the
            // per-support lines follow it, and the note stays Info either way.
            sb.AppendFormat(utilizationPass ? bearingCapacityReductionText : bearingCapacityReductionText_ConditionFail, reductionSupports);
            sb.Append(innerSB);
            return Note.NewInstance(sb.ToString(), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        internal static Note BearingLengthUnexpected(IEnumerable<int> supportNumbers)
        {
            // Support numbers are joined with a comma and a space, as in 2, 4, 5, and an empty
            // sequence leaves the placeholder empty.
            string supportList = string.Join(", ", supportNumbers);
            return Note.NewInstance(string.Format(bearingLengthUnexpected, supportList), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        internal static Note BearingHasHangingPly(IEnumerable<int> supportNumbers)
        {
            string supportList = string.Join(", ", supportNumbers);
            return Note.NewInstance(string.Format(bearingHasHangingPly, supportList), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Info);
        }

        internal static Note FireWallHangerUsed()
        {
            // The only note in this class with Warning severity.
            return Note.NewInstance(fireWallHangerText, isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Warning);
        }

        internal static Note EndSupportLengthInvalid(float actualLengthInFt, float requiredLengthInFt)
        {
            // The actual length fills the template's first placeholder and the required length the
            // second.
            return Note.NewInstance(FormatLengthString_Feet(endSupportLengthInvalidString, actualLengthInFt, requiredLengthInFt), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Error);
        }

        internal static Note IntermediateSupportLengthInvalid(float actualLengthInFt, float requiredLengthInFt)
        {
            return Note.NewInstance(FormatLengthString_Feet(intermediateSupportLengthInvalidString, actualLengthInFt, requiredLengthInFt), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Error);
        }

        internal static Note MaxBearingLengthForIJoistExceeded(float bearingLengthInFt, float bearingLengthWithWebStiffInFt)
        {
            return Note.NewInstance(FormatLengthString_Feet(maxBearingLengthForIJoistExceeded, bearingLengthInFt, bearingLengthWithWebStiffInFt), isStandardNote: true, showNoteOnDesigns: true, severity: DesignNoteMessageType.Error);
        }

        /// <summary>
        /// Converts each distance from feet to internal units and then to text in the current
        /// scheme's small length unit, and the texts fill the template's placeholders in order. The
        /// unit is looked up on every call, so each note follows whichever scheme is current when
        /// it is made.
        /// </summary>
        private static string FormatLengthString_Feet(string noteMessage, params float[] distances)
        {
            ExternalUnit<LengthMeasurementUnit> unit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");

            string[] external = distances.Select(d => UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(d, LengthMeasurementUnit.FeetDecimal), unit)).ToArray();

            return string.Format(noteMessage, external);
        }
    }
}
