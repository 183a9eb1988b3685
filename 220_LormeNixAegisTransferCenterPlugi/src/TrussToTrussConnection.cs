/*
 * Holds a truss-to-truss connection request (a detail label, tie-in and girder truss numbers,
 * maximum tie-in load, tie-in angle and whether a layout is provided) and writes it as six
 * labelled lines. Load and angle are kept as text, so no unit or range is checked. The constructor
 * routes null through each string setter so every string starts empty, and LayoutProvided starts
 * false.
 */
using System;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "truss to truss connection"
    /// </summary>
	public sealed class TrussToTrussConnection
	{
		#region Fields

		private string _detailLabel;
		private string _tieinTrussANumbers;
		private string _maxTieinLoad;
		private string _tieinTrussAngle;
		private string _girderTrussANumbers;
		private Boolean _layoutProvided;

		#endregion

		#region Constructor

		public TrussToTrussConnection()
		{
			this.DetailLabel = null;
			this.TieinTrussANumbers = null;
			this.MaxTieinLoad = null;
			this.TieinTrussAngle = null;
			this.GirderTrussANumbers = null;            
		}

		#endregion

		#region Properties

		public string DetailLabel
		{
			// Null becomes an empty string; other text is stored untrimmed, unlike the Repair and
			// detail setters.
			set { _detailLabel = value ?? String.Empty; }
			get { return _detailLabel; }
		}

		public string TieinTrussANumbers
		{
			set { _tieinTrussANumbers = value ?? String.Empty; }
			get { return _tieinTrussANumbers; }
		}

		public string MaxTieinLoad
		{
			set { _maxTieinLoad = value ?? String.Empty; }
			get { return _maxTieinLoad; }
		}

		public string TieinTrussAngle
		{
			set { _tieinTrussAngle = value ?? String.Empty; }
			get { return _tieinTrussAngle; }
		}

		public string GirderTrussANumbers
		{
			set { _girderTrussANumbers = value ?? String.Empty; }
			get { return _girderTrussANumbers; }
		}

		public Boolean LayoutProvided
		{
			set { _layoutProvided = value; }
			get { return _layoutProvided; }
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
                
                // Each later line starts with a newline, so the result has no trailing newline.
                // Example: label "T1", tie-in "A3", load "500", angle "90", girder "A7" and layout
                // false give six lines ending in "Layout Provided: No".
                returnVar =  "Detail Label: " + DetailLabel;
                returnVar += "\nTie -in Truss A Number(s): " + TieinTrussANumbers;
                returnVar += "\nMaximun Tie in Load: " + MaxTieinLoad;
                returnVar += "\nTie in Truss angle: " + TieinTrussAngle;
                returnVar += "\nGirder Truss A Number(s): " + GirderTrussANumbers;

                if( LayoutProvided == true )
                {
                    returnVar += "\nLayout Provided: Yes";
                }
                else
                {
                    returnVar += "\nLayout Provided: No";
                }

                return returnVar;
            }
        }
	}
}
