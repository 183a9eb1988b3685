/*
 * Describes an "other" request: a type chosen from OtherRequestType, a detail label, truss A
 * numbers, whether a layout is provided, and a bearing material held as free text. The constructor
 * pushes null through the string setters so every string starts empty. SubmitString maps the
 * request type to a readable name and appends the remaining values as labelled lines, reading the
 * current state each time.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
	public enum OtherRequestType
	{
        /// <summary>
        /// Due to 0 not being used; this needs to be here to ensure Unassigned is invalid
        /// </summary>
        Invalid,
		/// <summary>
		/// Placement plan
		/// </summary>
		PlacementPlan,
		/// <summary>
		/// Structural fascia
		/// </summary>
		StructuralFascia,
		/// <summary>
		/// Shear transfer blocking / bracing
		/// </summary>
		ShearTransferBlockingBracing,
		/// <summary>
		/// Modification to standard detail
		/// </summary>
		ModificationToStandardDetail,
		/// <summary>
		/// Other
		/// </summary>
		Other
	}

    /// <summary>
    /// Container for request of type "other"
    /// </summary>
	public sealed class Other
	{
		#region Fields

		private OtherRequestType _requestType;
		private string _detailLabel;
		private string _trussANumbers;
		private Boolean _layoutProvided;
		/// <summary>
		/// Bearing material here is a free-form string, not the BearingMaterial enum used by
		/// truss-to-bearing details.
		/// </summary>
		private string _bearingMaterial;

		#endregion

		#region Constructor

		/// <summary>
		/// RequestType is not set here and stays at Invalid, the zero member; LayoutProvided stays
		/// false.
		/// </summary>
		public Other()
		{
			this.DetailLabel = null;
			this.TrussANumbers = null;
			this.BearingMaterial = null;
		}

		#endregion

		#region Properties

		public OtherRequestType RequestType
		{
			set { _requestType = value; }
			get { return _requestType; }
		}

		public string DetailLabel
		{
			set { _detailLabel = value ?? String.Empty; }
			get { return _detailLabel; }
		}

		public string TrussANumbers
		{
			set { _trussANumbers = value ?? String.Empty; }
			get { return _trussANumbers; }
		}

		public Boolean LayoutProvided
		{
			set { _layoutProvided = value; }
			get { return _layoutProvided; }
		}

		public string BearingMaterial
		{
			set { _bearingMaterial = value ?? String.Empty; }
			get { return _bearingMaterial; }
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
    
                // Four request types map to display names; any remaining value falls to the else
                // and prints "Other".
                returnVar = "Request Type: ";

                if( this.RequestType == LormeNix.Aegis.TransferCenterPlugin.Schema.OtherRequestType.PlacementPlan)
                {
                    returnVar += "Placement Plan";
                }
                else if (this.RequestType == LormeNix.Aegis.TransferCenterPlugin.Schema.OtherRequestType.StructuralFascia)
                {
                    returnVar += "Structural Fascia";
                }
                else if (this.RequestType == LormeNix.Aegis.TransferCenterPlugin.Schema.OtherRequestType.ShearTransferBlockingBracing)
                {
                    returnVar += "Shear Transfer Blocking / Bracing";
                }
                else if (this.RequestType == LormeNix.Aegis.TransferCenterPlugin.Schema.OtherRequestType.ModificationToStandardDetail)
                {
                    returnVar += "Modification to Standard Detail";
                }
                else
                {
                    returnVar += "Other";
                }

                // Lines after the first start with a newline rather than end with one, so only the
                // bearing material line is followed by a trailing newline.
                returnVar += "\nDetail Label: " + DetailLabel;

                returnVar += "\nTruss A Number(s): " + TrussANumbers;

                // Example: PlacementPlan, label "D1", numbers "A5", layout true and material
                // "Wood" give Request Type: Placement Plan, Detail Label: D1, Truss A Number(s):
                // A5, Layout Provided: Yes, Bearing Material: Wood, one per line.
                if (LayoutProvided == true)
                {
                    returnVar += "\nLayout Provided: Yes";
                }
                else
                {
                    returnVar += "\nLayout Provided: No";
                }
                returnVar += "\nBearing Material: " + this.BearingMaterial + "\n";

                return returnVar;
            }
        }
	}
}
