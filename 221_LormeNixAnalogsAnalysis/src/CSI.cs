using System;
using System.Collections;

using LormeNix.Foundation;
using LormeNix.Analogs;
using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// Holds in plane and out of plane axial, bending and total values together with tau.
  /// </summary>
  [Serializable]
  public sealed class CSI : ICloneable, ISpecializedUndoRedoMemento, IMMDLFormatterPersist
  {
    /// <summary>
    /// Computed once per type load: 0.05 ksi converted to internal pressure units, used as the zero
    /// band in IsDefaultInstance.
    /// </summary>
    private static float ToleranceStress = UnitsAPI.ConvertToInternal<LormeNix.Foundation.Units.PressureMeasurementUnit, float>(0.05f, LormeNix.Foundation.Units.PressureMeasurementUnit.Ksi);

    private float _IPAxial;
    private float _IPBending;
    private float _IPTotal;
    private float _OPAxial;
    private float _OPBending;
    private float _OPTotal;
    private float _Tau;

		#region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public CSI()
    {
      Initialize();
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="IPAxial">In plane axial</param>
    /// <param name="IPBending">In plane bending</param>
    /// <param name="IPTotal">In plane total</param>
    /// <param name="OPAxial">Out of plane axial</param>
    /// <param name="OPBending">Out of plane bending</param>
    /// <param name="OPTotal">Out of plane total</param>
    /// <param name="Tau">Tau</param>
    public CSI(float IPAxial, float IPBending, float IPTotal, float OPAxial, float OPBending, float OPTotal, float Tau)
    {
      _IPAxial = IPAxial;
      _IPBending = IPBending;
      _IPTotal = IPTotal;
      _OPAxial = OPAxial;
      _OPBending = OPBending;
      _OPTotal = OPTotal;
      _Tau = Tau;
    }
		#endregion

		#region Object Model
		public float fIPAxial
		{
			get { return _IPAxial; }
			set { _IPAxial = value; }
		}

		public float fIPBending
		{
			get { return _IPBending; }
			set { _IPBending = value; }
		}

		public float fIPTotal
		{
			get { return _IPTotal; }
			set { _IPTotal = value; }
		}

		public float fOPAxial
		{
			get { return _OPAxial; }
			set { _OPAxial = value; }
		}

		public float fOPBending
		{
			get { return _OPBending; }
			set { _OPBending = value; }
		}

		public float fOPTotal
		{
			get { return _OPTotal; }
			set { _OPTotal = value; }
		}

		public float fTau
		{
			get { return _Tau; }
			set { _Tau = value; }
		}
		#endregion

    #region Methods
    /// <summary>
    /// Initializes the object.
    /// </summary>
    public void Initialize()
		{ 
			fIPAxial = 0.0f;
			fIPBending = 0.0f;
			fIPTotal = 0.0f;
			fOPAxial = 0.0f;
			fOPBending = 0.0f;
			fOPTotal = 0.0f;
			fTau = 0.0f;
		}

		/// <summary>
		/// Determines if a <see cref="CSI"/> has only default data values.
		/// </summary>
		/// <returns>Returns true if the object has only default data values.</returns>
		public bool IsDefaultInstance()
		{
      // Each value counts as default while its magnitude stays within the tolerance, so 0.04 ksi
      // still reads as default but 0.06 ksi does not; the first value outside the band ends the
      // check.
      if (Math.Abs(_IPAxial) > ToleranceStress) { return false; }
      if (Math.Abs(_IPBending) > ToleranceStress) { return false; }
      if (Math.Abs(_IPTotal) > ToleranceStress) { return false; }
      if (Math.Abs(_OPAxial) > ToleranceStress) { return false; }
      if (Math.Abs(_OPBending) > ToleranceStress) { return false; }
      if (Math.Abs(_OPTotal) > ToleranceStress) { return false; }
      if (Math.Abs(_Tau) > ToleranceStress) { return false; }
      return true;
		}

		/// <summary>
		/// Copies one object to another.
		/// </summary>
		/// <param name="from">The copy from source.</param>
		public void Copy(CSI from)
		{
      // trap for reference and null copies--nothing to copy in those cases
      if (from == null || this == from)
      {
        return;
      }

			fIPAxial = from.fIPAxial;
			fIPBending = from.fIPBending;
			fIPTotal = from.fIPTotal;
			fOPAxial = from.fOPAxial;
			fOPBending = from.fOPBending;
			fOPTotal = from.fOPTotal;
			fTau = from.fTau;
		}

    /// <summary>
    /// System default shallow cloning.
    /// </summary>
    /// <returns>Returns a shallow clone of the object.</returns>
    public object Clone()
		{
			return MemberwiseClone();
		}
    #endregion

    #region ISpecializedUndoRedoMemento Implementation
    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // The array order IP axial, bending, total, then OP axial, bending, total, then tau must
      // match the indices read back in SetData.
      float[] csiData = new float[] { _IPAxial, _IPBending, _IPTotal, _OPAxial, _OPBending, _OPTotal, _Tau };

      return new UndoRedoMemento(new object[] { csiData }, true);
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
      // The memento must hold a seven-element float array as its first state object; any other
      // shape throws on the cast or index.
      float[] csiData = (float[])((object[])memento.StateData)[0];

      _IPAxial = csiData[0];
      _IPBending = csiData[1];
      _IPTotal = csiData[2];
      _OPAxial = csiData[3];
      _OPBending = csiData[4];
      _OPTotal = csiData[5];
      _Tau = csiData[6];
    }
    #endregion

    #region IMMDLFormatterPersist Implementation
    void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
    {
      // Reads must follow exactly the order PrimitivesOut writes, seven singles with no count or
      // tag, so reordering either side corrupts saved files.
      this._IPAxial = primitiveTypeReader.ReadSingle();
      this._IPBending = primitiveTypeReader.ReadSingle();
      this._IPTotal = primitiveTypeReader.ReadSingle();
      this._OPAxial = primitiveTypeReader.ReadSingle();
      this._OPBending = primitiveTypeReader.ReadSingle();
      this._OPTotal = primitiveTypeReader.ReadSingle();
      this._Tau = primitiveTypeReader.ReadSingle();
    }

    void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
    {
      primitiveTypeWriter.Write(_IPAxial);
      primitiveTypeWriter.Write(_IPBending);
      primitiveTypeWriter.Write(_IPTotal);
      primitiveTypeWriter.Write(_OPAxial);
      primitiveTypeWriter.Write(_OPBending);
      primitiveTypeWriter.Write(_OPTotal);
      primitiveTypeWriter.Write(_Tau);
    }

    void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
    {
    }

    IList IMMDLFormatterPersist.FieldsOut()
    {
      return null;
    }

    /// <summary>
    /// Class version 0 is reported, and the file version passed to PrimitivesIn is not used.
    /// </summary>
    byte IMMDLFormatterPersist.CurrentClassVersion
    {
      get { return 0; }
    }
    #endregion
  }
}
