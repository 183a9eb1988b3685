/*
 * Immutable geometric section properties: area, moment of inertia and shear form factor, set only
 * by a constructor. Because nothing can change, Clone returns the same instance, the undo/redo
 * memento is empty, and SetData does nothing. DefaultInstance creates one all-zero object through
 * the private constructor on first use and reuses it afterwards.
 */
using System;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class GeomProp : ICloneable, ISpecializedUndoRedoMemento
    {
        private readonly float _area;
        public float rArea { get { return this._area; } }
        private readonly float _momOfIner;
        public float rMomOfIner { get { return this._momOfIner; } }
        private readonly float _shearFormFactor;
        public float ShearFormFactor { get { return this._shearFormFactor; } }

        public object Clone()
        {
            return this;
        }

        private static GeomProp defaultInstance;
        public static GeomProp DefaultInstance
        {
            get
            {
                if (defaultInstance == null) { defaultInstance = new GeomProp(); }
                return defaultInstance;
            }
        }

        private GeomProp()
        {
            this._area = 0.0f;
            this._momOfIner = 0.0f;
            this._shearFormFactor = 0.0f;
        }

        /// <summary>
        /// Stores the three values as given, with no checks on sign or zero.
        /// </summary>
        public GeomProp(float rArea, float rMomOfIner, float shearFormFactor)
        {
            this._area = rArea;
            this._momOfIner = rMomOfIner;
            this._shearFormFactor = shearFormFactor;
        }

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            ////sets- no properties need to be set.
        }
    }
}
