using System;

using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
	[Serializable]
  public abstract class AlmedexEngrAction : IAlmedexEngrAction, ICloneable
	{
    #region Private
    /// <summary>
    /// Axial and shear share a 0.05 kip band, while moment uses 0.01 kip-inch, both converted to
    /// internal units once per type.
    /// </summary>
    private static float ToleranceForce = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(0.05f, ForceMeasurementUnit.Kips);
    private static float ToleranceMoment = UnitsAPI.ConvertToInternal<MomentMeasurementUnit, float>(0.01f, MomentMeasurementUnit.Kinch);

    protected float _axial;

    protected float _shear;

    protected float _moment;
    #endregion
    #region Object Model

    public float fAxial
		{
			get { return _axial; }
			set { _axial = value; } 
		}

    public float fShear
		{
			get { return _shear; }
			set	{ _shear = value; }
		}

    public float fMoment
		{
			get { return _moment; }
			set	{ _moment = value; }
		}
		
		#endregion
		#region Methods

		/// <summary>
		/// Determines if a <see cref="AlmedexEngrAction"/> has only default data values.
		/// </summary>
		/// <returns>Returns true if the object has only default data values.</returns>
		public bool IsDefaultInstance()
		{
      // A value counts as default while it stays within its band, so a shear of 0.03 kips still
      // reads as default.
      if (Math.Abs(_axial) > ToleranceForce) { return false; }
      if (Math.Abs(_shear) > ToleranceForce) { return false; }
      if (Math.Abs(_moment) > ToleranceMoment) { return false; }
      return true;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public AlmedexEngrAction()
		{
			// Initialize is virtual, so a subclass override runs before the subclass constructor
			// body has set its own fields.
			Initialize();
		}

    /// <summary>
    /// Initializes an instance to default values.
    /// </summary>
    public virtual void Initialize()
		{
			fAxial = 0.0f;
			fShear = 0.0f;
			fMoment = 0.0f;
		}

		/// <summary>
		/// Copies one object into another.
		/// </summary>
		/// <param name="from">The copy from source.</param>
		public virtual void Copy(AlmedexEngrAction from)
		{
      // trap for reference and null copies--nothing to copy in those cases
      if (from == null || this == from)
      {
        return;
      }

			fAxial = from.fAxial;
			fShear = from.fShear;
			fMoment = from.fMoment;
		}

		/// <summary>
		/// System default shallow cloning.
		/// </summary>
		/// <returns>Returns a shallow clone of the calling object.</returns>
		public virtual object Clone()
		{
			// The memberwise clone copies only the fields shown here as values; any reference
			// fields added in a subclass would be shared between the copies.
			return MemberwiseClone();
		}
		#endregion
    #region ISpecializedUndoRedoMemento Implementation
    public UndoRedoMemento GetData()
    {
      // The order axial, shear, moment is fixed by the indices SetData reads back.
      return new UndoRedoMemento(new object[]{
				new float[]{_axial, _shear, _moment}}, true);
    }

    public void SetData(UndoRedoMemento memento)
    {
      // This expects the layout GetData produces, a single three-float array; fields added by a
      // subclass are not restored here.
      object[] engrData = (object[])memento.StateData;
      float[] axialShearMomentData = (float[])engrData[0];
      _axial = axialShearMomentData[0];
      _shear = axialShearMomentData[1];
      _moment = axialShearMomentData[2];
    }
    #endregion
	}
}
