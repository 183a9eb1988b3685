/*
 * Stores seven colours, fixed by the constructor and then only read, that ScabConnection.Draw
 * picks from by connector type; a connection keeps this object by reference, and its copies keep
 * the same reference, so they draw with the same palette.
 */
#region Using Directives

using LormeNix.Reporting.Utilities.GraphicsHelper;

#endregion Using Directives

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Retains the connection colours.
	/// </summary>
	internal class ScabConnectionColours
	{
		#region Fields

		// Colours used by the ScabConnection.

		private Colour _nailColour;

		private Colour _boltColour;

		private Colour _nutColour;

		private Colour _washerColour;

		private Colour _centroidColour;

		private Colour _screwColour;

		private Colour _toothPlateColour;

		#endregion Fields

		#region Methods

		public ScabConnectionColours(Colour nailColour, Colour boltColour, Colour nutColour, Colour washerColour,
			Colour centroidColour, Colour screwColour, Colour toothPlateColour)
		{
			_nailColour = nailColour;
			_boltColour = boltColour;
			_nutColour = nutColour;
			_washerColour = washerColour;
			_centroidColour = centroidColour;
			_screwColour = screwColour;
			_toothPlateColour = toothPlateColour;
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// Also used for connector types that have no case of their own in the drawing switch.
		/// </summary>
		public Colour NailColour
		{
			get
			{
				return _nailColour;
			}
		}

		/// <summary>
		/// Also fills finger connectors, which are drawn as a bolt circle alone.
		/// </summary>
		public Colour BoltColour
		{
			get
			{
				return _boltColour;
			}
		}

		/// <summary>
		/// Fills the hexagon drawn over a bolt's washer and under its shank circle.
		/// </summary>
		public Colour NutColour
		{
			get
			{
				return _nutColour;
			}
		}

		public Colour WasherColour
		{
			get
			{
				return _washerColour;
			}
		}

		public Colour CentroidColour
		{
			get
			{
				return _centroidColour;
			}
		}

		/// <summary>
		/// Fills the screw's hexagon; a red cross is added over it on the point side.
		/// </summary>
		public Colour ScrewColour
		{
			get
			{
				return _screwColour;
			}
		}

		public Colour ToothPlateColour
		{
			get
			{
				return _toothPlateColour;
			}
		}

		#endregion Properties
	}
}
