using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults.Interfaces.Desinfo
{
	#region IUnitStrongBackInfo

	/// <summary>
	/// IUnitStrongBackInfo interface
	/// </summary>
	public interface IUnitStrongBackInfo
	{
		#region Properties
		
		/// <summary>
		/// Gets or sets the distance along a member to locate a stabilizer.	
		/// </summary>
		float Distance
		{
			// Kept as float, while spacing limits on IStrongBack are double.
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets the stabilizer location
		/// </summary>
		CommonStrongBackLocation CommonLocation
		{
			// A negative value means no chord position was found for this stabilizer.
			get;
			set;
		}
		
		#endregion
	}
	#endregion

	#region IStrongBack

	/// <summary>
	/// I strongback interface
	/// </summary>
	public interface IStrongBack
	{
		#region Properties
		
		/// <summary>
		/// Gets or sets the exists
		/// </summary>
        bool Exists
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the auto design
		/// </summary>
		bool AutoDesign
		{
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the change size before spacing
        /// </summary>
        bool ChangeSizeBeforeSpacing
        {
            get;
            set;
        }

		/// <summary>
		/// Gets or sets the location
		/// </summary>
		string Location
		{
			// Free text, separate from CommonStrongBackLocation; nothing here ties the two
			// together.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the max spacing
		/// </summary>
		double MaxSpacing
		{
			// Upper bound for the strongback spacing; MinSpacing is the lower bound.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the min spacing
		/// </summary>
		double MinSpacing
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the fixity token
		/// </summary>
		FixityToken FixityToken
		{
			// Read-only here, so fixity is not set through this interface.
			get;
		}

		/// <summary>
		/// Gets the fixity
		/// </summary>
		IFixity Fixity
		{
			get;
		}

		/// <summary>
		/// Gets or sets the material
		/// </summary>
		IMaterial Material
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the inv id
		/// </summary>
		IConsiderList InvID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the common strongback location
		/// </summary>
		CommonStrongbackLocEnum CommonStrongBackLocation
		{
			// Placement mode; UserLocations pairs with the StrongBackUser list, the other modes
			// with StrongBackCalculated.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the spacing calcd
		/// </summary>
		double SpacingCalcd
		{
			// Calculated results, held apart from the user-entered MaxSpacing, MinSpacing and
			// Material.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the material calcd
		/// </summary>
		IMaterial MaterialCalcd
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the strong back calculated
		/// </summary>
		List<IUnitStrongBackInfo> StrongBackCalculated
		{
			// Positions worked out by design, kept apart from the user-placed positions.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the strong back user
		/// </summary>
		List<IUnitStrongBackInfo> StrongBackUser
		{
			get;
			set;
		}

        /// <summary>
        /// Whether the strongback member is doubled.
        /// </summary>
        bool IsDoubled
        {
            get;
            set;
        }
		#endregion	

		#region methods

		/// <summary>
		/// Adds the strong back calculated
		/// </summary>
		void AddStrongBackCalculated(float distance, CommonStrongBackLocation location);

		/// <summary>
		/// Adds the strong back user
		/// </summary>
		void AddStrongBackUser(float distance, CommonStrongBackLocation location);
		
		#endregion
	}
	#endregion
}
