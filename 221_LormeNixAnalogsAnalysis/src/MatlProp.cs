/*
 * Mutable material properties for an analysis member: several elastic moduli, slip and creep
 * coefficients and a modulus of rigidity. The constructor resets the values through Initialize.
 * Copy and Clone duplicate all seven values, and the undo/redo memento packs the same seven into
 * one float array.
 */
using System;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class MatlProp : ICloneable, ISpecializedUndoRedoMemento
    {
        private float _ElMod;
        public float rElMod { get { return _ElMod; } set { _ElMod = value; } }
        private float _ElModBend;
        public float rElModBend { get { return _ElModBend; } set { _ElModBend = value; } }
        private float _Ebasic;
        public float rEbasic { get { return _Ebasic; } set { _Ebasic = value; } }
        private float _Edefln;
        public float rEdefln { get { return _Edefln; } set { _Edefln = value; } }
        private float _slipCoef;
        public float rSlipCoef { get { return this._slipCoef; } set { _slipCoef = value; } }
        private float _creepCoef;
        public float rCreepCoef { get { return this._creepCoef; } set { _creepCoef = value; } }
        private float _modOfRigidity;
        public float ModOfRigidity { get { return this._modOfRigidity; } set { _modOfRigidity = value; } }

        public MatlProp()
        {
            this.Initialize();
        }

        public void Initialize()
        {
            this.rElMod = 0.0f;
            this.rElModBend = 0.0f;
            this.rEbasic = 0.0f;
            this.rEdefln = 0.0f;
            this.rSlipCoef = 0.0f;
            // The creep coefficient defaults to 1.0, while every other value starts at zero.
            this.rCreepCoef = 1.0f;
            this.ModOfRigidity = 0.0f;
        }

        public void Copy(MatlProp from)
        {
            // Returns on null or on itself, since copying onto itself would change nothing.
            if (from == null || this == from) { return; }

            this.rElMod = from.rElMod;
            this.rElModBend = from.rElModBend;
            this.rEbasic = from.rEbasic;
            this.rEdefln = from.rEdefln;
            this.rSlipCoef = from.rSlipCoef;
            this.rCreepCoef = from.rCreepCoef;
            this.ModOfRigidity = from.ModOfRigidity;
        }

        public object Clone()
        {
            // All fields are floats, so MemberwiseClone yields a copy whose values change
            // independently of the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// The array order here must match the indices SetData reads: the elastic modulus at 0
        /// through the modulus of rigidity at 6.
        /// </summary>
        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            object[] stateData = new object[]
            {
                new float[] { _ElMod, _ElModBend, _Ebasic, _Edefln, _slipCoef, _creepCoef, _modOfRigidity }
            };

            return new UndoRedoMemento(stateData, true);
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            // Expects the seven-entry array GetData builds, and writes the backing fields directly
            // rather than through the property setters.
            float[] g = (float[])((object[])memento.StateData)[0];
            _ElMod = g[0];
            _ElModBend = g[1];
            _Ebasic = g[2];
            _Edefln = g[3];
            _slipCoef = g[4];
            _creepCoef = g[5];
            _modOfRigidity = g[6];
        }
    }
}
