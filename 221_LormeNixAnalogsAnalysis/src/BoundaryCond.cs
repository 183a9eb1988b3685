using System;

using LormeNix.Analogs;

namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// This class defines attributes and methods useful for objects that maintain constraint conditions.
  /// </summary>
  /// <remarks>The only deviation of this definition from the convention is the data member names of are non-standard for historical reasons.</remarks>
  [Serializable]
	public class BoundaryCond : IBoundaryInformation, ICloneable
	{
    private BoundaryCondition _rigidX;
    private BoundaryCondition _rigidY;
		private BoundaryCondition _rigidZ;
		private float _stiffX;
		private float _stiffY;
		private float _stiffZ;

    #region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public BoundaryCond()
		{
			// A new instance starts constrained in x and free in y and z, all stiffnesses zero;
			// Initialize is virtual, so an override runs here before the derived constructor body.
			Initialize();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
    public BoundaryCond(BoundaryCondition boundaryCondition, float stiff)
		{
			// This path skips Initialize, so one condition and one stiffness go into all three
			// axes and a derived Initialize override is not called.
			SetAll(boundaryCondition, stiff);
		}

    #endregion

    #region Object Model

    /// <summary>
    /// Accesses the boundary condition in the analysis x coordinate direction.
    /// </summary>
    /// <remarks>Non-standard name for historical reasons.</remarks>
    public BoundaryCondition iRigidX
    {
      get { return _rigidX; }
      set { _rigidX = value; }
    }

    /// <summary>
    /// Accesses the boundary condition in the analysis y coordinate direction.
    /// </summary>
    /// <remarks>Non-standard name for historical reasons.</remarks>
    public BoundaryCondition iRigidY
    {
      get { return _rigidY; }
      set { _rigidY = value; }
    }

    /// <summary>
    /// Accesses the boundary condition in the analysis z coordinate direction.
    /// </summary>
    /// <remarks>Non-standard name for historical reasons.</remarks>
    public BoundaryCondition iRigidZ
    {
      get { return _rigidZ; }
      set { _rigidZ = value; }
    }

    /// <summary>
		/// Accesses the stiffness along the analysis x coordinate axis.
		/// </summary>
    /// <remarks>Non-standard name for historical reasons.</remarks>
    public float fStiffX
		{
			get { return _stiffX; }
			set { _stiffX = value; }
		}

		/// <summary>
		/// Accesses the stiffness along the analysis y coordinate axis.
		/// </summary>
    /// <remarks>Non-standard name for historical reasons.</remarks>
    public float fStiffY
		{
			get { return _stiffY; }
			set { _stiffY = value; }
		}

		/// <summary>
		/// Accesses the stiffness along the analysis z coordinate axis.
		/// </summary>
    /// <remarks>Non-standard name for historical reasons.</remarks>
    public float fStiffZ
		{
			get { return _stiffZ; }
			set { _stiffZ = value; }
		}

    #endregion
    #region Implementation for IBoundaryInformation

    /// <summary>
    /// The interface exposes only the three conditions, read-only; stiffness is reachable only
    /// through the class itself.
    /// </summary>
    BoundaryCondition IBoundaryInformation.BoundaryConditionX
    {
      get { return iRigidX; }
    }

    BoundaryCondition IBoundaryInformation.BoundaryConditionY
    {
      get { return iRigidY; }
    }

    BoundaryCondition IBoundaryInformation.BoundaryConditionZ
    {
      get { return iRigidZ; }
    }

    #endregion
    #region Methods

    /// <summary>
    /// Initialize each analysis dimension to constrained and free.
    /// </summary>
    public virtual void Initialize()
		{
			iRigidX = BoundaryCondition.Constrained;
			iRigidY = BoundaryCondition.Free;
			iRigidZ = BoundaryCondition.Free;
			fStiffX = 0.0f;
			fStiffY = 0.0f;
			fStiffZ = 0.0f;
		}

		/// <summary>
		/// Setting an object to free in all dimensions is equavalent to removing it from the system.
		/// </summary>
    public void SetAll(BoundaryCondition boundaryCondition)
		{
			iRigidX = boundaryCondition;
			iRigidY = boundaryCondition;
			iRigidZ = boundaryCondition;
		}

		/// <summary>
		/// Sets the stiffness in all dimensions.
		/// </summary>
		public void SetAll(float stiff)
		{
			fStiffX = stiff;
			fStiffY = stiff;
			fStiffZ = stiff;
		}

    /// <summary>
    /// Sets the boundary condition and the stiffness in all dimensions.
    /// </summary>
    public void SetAll(BoundaryCondition boundaryCondition, float stiff)
    {
      // Conditions are set before stiffness; the two overloads touch separate fields, so the order
      // does not change the result.
      SetAll(boundaryCondition);
      SetAll(stiff);
    }
    
    /// <summary>
		/// Copy one object to another.
		/// </summary>
		/// <param name="from">The copy to source.</param>
		public virtual void Copy(BoundaryCond from)
		{
      // trap for reference and null copies--nothing to copy in those cases
      if (from == null || this == from)
      {
        return;
      }

			// Every field is a value type, so after the copy the two objects share no state.
			iRigidX = from.iRigidX;
			iRigidY = from.iRigidY;
			iRigidZ = from.iRigidZ;

			fStiffX = from.fStiffX;
			fStiffY = from.fStiffY;
			fStiffZ = from.fStiffZ;
		}
    
    /// <summary>
		/// System default cloning.
		/// </summary>
		/// <returns>Returns a clone of the calling object.</returns>
		public virtual object Clone()
		{
			// A memberwise clone is a full, independent copy here because all fields are value
			// types.
			return MemberwiseClone();
		}
    #endregion
	}
}
