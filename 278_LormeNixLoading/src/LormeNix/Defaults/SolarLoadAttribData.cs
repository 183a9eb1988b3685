using System;
using System.Linq;

using LormeNix.Loading;

namespace LormeNix.Defaults
{
	/// <summary>
	/// All variables for facilitating dragging loads around, as well as database
	/// contents (for insertion or retrieval).  Imported from TRUSS.
	/// </summary>
	[Serializable]
	public class SolarLoadAttribData : ICloneable
	{
		#region  Member Variables & Constructor

		/// <summary>
		/// The three LoadAttrib references are shared, not duplicated, by both Clone and Copy, so
		/// editing one through a copy changes it for the source as well.
		/// </summary>
		private LoadAttrib snowLoadAttrib;
		private LoadAttrib extWindLoadAttrib;
		private LoadAttrib intWindLoadAttrib;

		/// <summary>
		/// XBegin and XEnd bound the load along the truss, and nothing here checks that XBegin is
		/// at most XEnd.
		/// </summary>
		private double xBegin;													// separate pts because of C-Solar loads
		private double xEnd;
		private double deadLineLoad;
		private double deadLCFactor;
		private double panelArea;
		private double spacing;
        private double panelAngle;
        private PressureDirection intWindDir;
		private int nextLoadID;													// unique ID for all combining loads
		/// <summary>
		/// PanelBitMap is a long, so it holds at most 64 panel flags, one bit per panel.
		/// </summary>
		private long panelBitMap;												// which panels are member owned?
        private bool isCLoad;
        private bool isHalfLoad;

		public SolarLoadAttribData()
		{
			// Initialize is virtual and runs from the constructor, so an override runs before the
			// derived class's own constructor body.
			Initialize();
		}

		public virtual void Initialize()
		{
			// After Initialize the three LoadAttrib parts are null, and callers must check them
			// before use.
			SnowLoadAttrib = null;									// clear LoadAttrib class
			ExtWindLoadAttrib = null;
			IntWindLoadAttrib = null;
			XBegin = 0.0;											// C-solar rectangular block double points
			XEnd = 0.0;
			DeadLineLoad = 0.0;										// C-solar dead load (converted from roof live)
			DeadLCFactor = 0.0;										// B.C. load combination factor for deadLineLoad
			PanelArea = 0.0;
			Spacing = 0.0;											// spacing of bottom chord members affected by this load (based on pitch); use for p/s cisc page load flow
            PanelAngle = 0.0;
			NextLoadID = 0;											// internal variable used to link loads together
			PanelBitMap = 0;										// bit field: (which panels does the load affect)
			IntWindDir = PressureDirection.Neutral;				    // Internal wind direction
            IsCLoad = false;
            IsHalfLoad = false;
		}

		#endregion

		#region  Public Methods

		/// <summary>
		/// Performs a member-wise copy of the class
		/// </summary>
		/// <returns>object is a clone of this</returns>
		public virtual object Clone()
		{
			// MemberwiseClone copies the LoadAttrib references, not the objects, so the clone and
			// the source share the same snow and wind parts.
			return MemberwiseClone();
		}

		// For a cloning a SolarLoadAttribData to another without tidying up the cruft like DirectReferenceList stuff
		public virtual void Copy(SolarLoadAttribData from)
		{
			// A null source or a self-copy leaves this object untouched and does not throw.
			if (from == null || this == from) return;

			// These assignments share the source's LoadAttrib instances instead of copying them,
			// the same as Clone.
			SnowLoadAttrib = from.SnowLoadAttrib;
			ExtWindLoadAttrib = from.ExtWindLoadAttrib;
			IntWindLoadAttrib = from.IntWindLoadAttrib;

			XBegin = from.XBegin;
			XEnd = from.XEnd;
			DeadLineLoad = from.DeadLineLoad;
			DeadLCFactor = from.DeadLCFactor;
			PanelArea = from.PanelArea;
			Spacing = from.Spacing;
            PanelAngle = from.PanelAngle;
			// NextLoadID is copied as is, so the copy and the source carry the same link ID.
			NextLoadID = from.NextLoadID;
			PanelBitMap = from.PanelBitMap;
			IntWindDir = from.IntWindDir;
            IsCLoad = from.IsCLoad;
            IsHalfLoad = from.IsHalfLoad;
        }

		#endregion


		#region  Properties

		/// <summary>
		/// public Access to snowLoadAttrib variable
		/// </summary>
		/// <value>
		/// Get: value of snowLoadAttrib pointer<br></br>
		/// Set: value of snowLoadAttrib pointer<br></br>
		/// </value>
		public LoadAttrib SnowLoadAttrib
		{
			get
			{
				return snowLoadAttrib;
			}
			set
			{
				snowLoadAttrib = value;
			}
		}

		/// <summary>
		///  public Access to extWindLoadAttrib variable
		/// </summary>
		/// <value>
		/// Get: value of ExtWindLoadAttrib pointer<br></br>
		/// Set: value of ExtWindLoadAttrib pointer<br></br>
		/// </value>
		public LoadAttrib ExtWindLoadAttrib
		{
			get
			{
				return extWindLoadAttrib;
			}
			set
			{
				extWindLoadAttrib = value;
			}
		}

		/// <summary>
		/// public Access to intWindLoadAttrib variable
		/// </summary>
		/// <value>
		/// Get: value of IntWindLoadAttrib<br></br>
		/// Set: value of IntWindLoadAttrib<br></br>
		/// </value>
		public LoadAttrib IntWindLoadAttrib
		{
			get
			{
				return intWindLoadAttrib;
			}
			set
			{
				intWindLoadAttrib = value;
			}
		}

		/// <summary>
		/// public Access to xBegin variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public double XBegin
		{
			get
			{
				return xBegin;
			}
			set
			{
				xBegin = value;
			}
		}

		/// <summary>
		/// public Access to xEnd variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public double XEnd
		{
			get
			{
				return xEnd;
			}
			set
			{
				xEnd = value;
			}
		}

		/// <summary>
		/// public Access to DeadLineLoad variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public double DeadLineLoad
		{
			get
			{
				return deadLineLoad;
			}
			set
			{
				deadLineLoad = value;
			}
		}

		/// <summary>
		/// public Access to deadLCFactor variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public double DeadLCFactor
		{
			get
			{
				return deadLCFactor;
			}
			set
			{
				deadLCFactor = value;
			}
		}

		/// <summary>
		/// public Access to panelArea variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public double PanelArea
		{
			get
			{
				return panelArea;
			}
			set
			{
				panelArea = value;
			}
		}

		/// <summary>
		/// public Access to spacing variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public double Spacing
		{
			get
			{
				return spacing;
			}
			set
			{
				spacing = value;
			}
		}

		/// <summary>
		/// public Access to panelAngle variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
        public double PanelAngle
        {
            get
            {
                return panelAngle;
            }
            set
            {
                panelAngle = value;    
            }
        }

		/// <summary>
		/// public Access to intWindDir variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public PressureDirection IntWindDir
		{
			get
			{
				return intWindDir;
			}
			set
			{
				intWindDir = value;
			}
		}

		/// <summary>
		/// public Access to nextLoadID variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public int NextLoadID
		{
			get
			{
				return nextLoadID;
			}
			set
			{
				nextLoadID = value;
			}
		}

		/// <summary>
		/// public Access to panelBitMap variable
		/// </summary>
		/// <value>
		/// Get: the variable<br></br>
		/// Set: the variable<br></br>
		/// </value>
		public long PanelBitMap
		{
			get
			{
				return panelBitMap;
			}
			set
			{
				panelBitMap = value;
			}
		}


        /// <summary>
        /// Clad load
        /// Is load category Clad
        /// </summary>
        public bool IsCLoad
        {
            get
            {
                return isCLoad;
            }
            set
            {
                isCLoad = value;
            }
        }

        /// <summary>
        /// Clad load
        /// Is the load 1/2 the normal load
        /// </summary>
        public bool IsHalfLoad
        {
            get
            {
                return isHalfLoad;
            }
            set
            {
                isHalfLoad = value;
            }


        }
        #endregion
    }
}
