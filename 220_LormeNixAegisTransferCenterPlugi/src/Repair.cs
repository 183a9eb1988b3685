/*
 * Collects a repair request: original truss numbers, whether a repair truss is provided, the
 * repair material with optional free text, a condition description and as-built details, and
 * renders them as labelled text. String fields start empty, and each string setter trims the value
 * and maps null to empty, so stored values never carry surrounding whitespace or null.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
	public enum AvailableRepairMaterial
	{
		/// <summary>
		/// UltraSpan is the zero member, so an unset material reads as UltraSpan.
		/// </summary>
		UltraSpan,
		CStud,
		Other
	}

    /// <summary>
    /// Container for request of type "repair"
    /// </summary>
	public sealed class Repair
	{
		#region Fields

		private string _originalNumbers = string.Empty;
		private string _conditionDescription = string.Empty;
		private string _otherRepairMaterial = string.Empty;
		private string _asBuiltInfo = string.Empty;

		#endregion

		#region Properties

		public string OriginalNumbers
		{
			set { _originalNumbers = (value == null) ? string.Empty : value.Trim(); }
			get { return _originalNumbers; }
		}

		public Boolean RepairTrussProvided
		{
			set;
			get;
		}

		public AvailableRepairMaterial AvailableRepairMaterial
		{
			set;
			get;
		}

		public string OtherRepairMaterial
		{
			set { _otherRepairMaterial = (value == null) ? string.Empty : value.Trim(); }
			get { return _otherRepairMaterial; }
		}

		public string ConditionDescription
		{
			set { _conditionDescription = (value == null) ? string.Empty : value.Trim(); }
			get { return _conditionDescription; }
		}

		public string AsBuiltInfo
		{
			set { _asBuiltInfo = (value == null) ? string.Empty : value.Trim(); }
			get { return _asBuiltInfo; }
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

                returnVar = "Original Truss A Number(s): " + OriginalNumbers + '\n';

                returnVar += "Repair Truss Provided: ";
                if (RepairTrussProvided == true)
                {
                    returnVar += "Yes\n";
                }
                else
                {
                    returnVar += "No\n";
                }

                // The enum name is printed as it stands, such as CStud. Only Other adds the
                // free-text material after a comma, for example "Other, steel angle".
                returnVar += "Available Repair Material: " + AvailableRepairMaterial.ToString();
                if ( this.AvailableRepairMaterial == LormeNix.Aegis.TransferCenterPlugin.Schema.AvailableRepairMaterial.Other)
                {
                    returnVar += ", " + OtherRepairMaterial;
                }
                // Blank lines separate the material, condition and as-built sections, and the text
                // ends without a final newline.
                returnVar += "\n\n";

                returnVar += "Describe Condition: " + ConditionDescription;
                returnVar += "\n\n";

                returnVar += "As built Information: " + AsBuiltInfo;

                return returnVar;
            }

        }
	}
}
