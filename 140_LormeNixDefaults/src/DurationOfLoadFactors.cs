/*
 * Keeps three lists of float factors and supports defaults, in-place copy, cloning and undo/redo
 * snapshots. The getters create an empty list on demand, so readers never see null. Copy and Clone
 * both give this object new lists, so later edits never reach the source. GetData packs the lists
 * into arrays in a fixed order, and SetData unpacks them in that same order.
 */
using System;
using System.Collections.Generic;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Defaults
{
    [Serializable]
    public class DurationOfLoadFactors : ICloneable, ISpecializedUndoRedoMemento
    {

        private List<float> _fDOL;
        private List<float> _fPlateTeeth;
        private List<float> _fPlateMetal;

        public List<float> fDOL
        {
            // Lazy creation covers a field that was never set, set to null, or left unset by
            // serialization.
            get { if (_fDOL == null) _fDOL = new List<float>(); return _fDOL; }
            set { _fDOL = value; }
        }

        public List<float> fPlateTeeth
        {
            get { if (_fPlateTeeth == null) _fPlateTeeth = new List<float>(); return _fPlateTeeth; }
            set { _fPlateTeeth = value; }
        }

        public List<float> fPlateMetal
        {
            get { if (_fPlateMetal == null) _fPlateMetal = new List<float>(); return _fPlateMetal; }
            set { _fPlateMetal = value; }
        }

        public DurationOfLoadFactors()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            fDOL = new List<float>();
            fPlateTeeth = new List<float>();
            fPlateMetal = new List<float>();
        }

        public virtual void Copy(DurationOfLoadFactors from)
        {
            if (from == null || this == from)
                return;
            // Copy replaces the lists with new lists holding the source's items.
            fDOL = new List<float>(from.fDOL);
            fPlateTeeth = new List<float>(from.fPlateTeeth);
            fPlateMetal = new List<float>(from.fPlateMetal);
        }

        public virtual object Clone()
        {
            DurationOfLoadFactors clonedObject = (DurationOfLoadFactors)this.MemberwiseClone();
            // Floats are values, so the shallow list copy is already independent of the original.
            clonedObject.fDOL = CloneHelper.ShallowClone<float>(this.fDOL);
            clonedObject.fPlateTeeth = CloneHelper.ShallowClone<float>(this.fPlateTeeth);
            clonedObject.fPlateMetal = CloneHelper.ShallowClone<float>(this.fPlateMetal);
            return clonedObject;
        }

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            // Reads the fields, not the properties, so a null list reaches ToArraySafe as null
            // instead of being created first.
            object[] state = new float[][] { UndoRedoMemento.ToArraySafe( _fDOL ) ,
                               UndoRedoMemento.ToArraySafe( _fPlateTeeth ) ,
                               UndoRedoMemento.ToArraySafe( _fPlateMetal ) };
            return new UndoRedoMemento(state, true);
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            // Indexes 0, 1 and 2 must match the order used in GetData. StateData must be the
            // object[] of float[] built there, or the casts throw.
            _fDOL = UndoRedoMemento.ToListSafe((float[])((object[])memento.StateData)[0]);
            _fPlateTeeth = UndoRedoMemento.ToListSafe((float[])((object[])memento.StateData)[1]);
            _fPlateMetal = UndoRedoMemento.ToListSafe((float[])((object[])memento.StateData)[2]);
        }
    }
}
