/*
 * Stores one joint's factored X load, Y load and moment in a nested immutable object, so every set
 * or add swaps in a whole new object instead of changing fields. A new load starts by pointing at
 * a shared all-zero instance that is created on first use. A load counts as default if it is that
 * shared object or if every component is within a tolerance of zero. Copies and clones share the
 * inner object. That works because its fields are readonly and every change replaces the object.
 */
using System;
using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    #region Unitized Joint Load Data Structure

    /// <summary>
    /// The basic internal analysis version of the joint load class. 
    /// This is used in the engine.
    /// </summary>
    [Serializable]
    public abstract class AlmedexJntLoad : IJntLoad, ICloneable
    {
        /// <summary>
        /// Immutable triple of factored loads. Its fields are readonly and the only way to get a
        /// new value is a new instance, which is why Clone can return itself.
        /// </summary>
        [Serializable]
        protected sealed class UnitJntLoad : ICloneable, ISpecializedUndoRedoMementoSkip
        {
            #region Private Variables
            /// <summary>
            /// Filled on the first call to DefaultInstance and then handed to every load that is
            /// initialized.
            /// </summary>
            private static UnitJntLoad defaultInstance = null;

            /// <summary>
            /// Converts 0.05 in the force unit current when the type initializes into internal
            /// units once, so a later change of the current unit does not change this tolerance.
            /// </summary>
            private static float ToleranceForce = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(0.05f, Defaults.Units.Current.ForceMeasurementUnit);
            /// <summary>
            /// Same conversion for 0.01 in the current moment unit, fixed at type initialization.
            /// </summary>
            private static float ToleranceMoment = UnitsAPI.ConvertToInternal<MomentMeasurementUnit, float>(0.01f, Defaults.Units.Current.MomentMeasurementUnit);
            private readonly float _fLoadX, _fLoadY, _fMoment;
            #endregion

            #region Construction Methods
            public static UnitJntLoad NewInstance(float loadX, float loadY, float moment)
            {
                return new UnitJntLoad(loadX, loadY, moment);
            }

            public static UnitJntLoad DefaultInstance()
            {
                // Creates the shared zero instance on the first call; later calls return that same
                // reference.
                if (AlmedexJntLoad.UnitJntLoad.defaultInstance == null)
                    AlmedexJntLoad.UnitJntLoad.defaultInstance = new UnitJntLoad(0f, 0f, 0f);
                return AlmedexJntLoad.UnitJntLoad.defaultInstance;
            }

            private UnitJntLoad(float loadX, float loadY, float moment)
            {
                _fLoadX = loadX;
                _fLoadY = loadY;
                _fMoment = moment;
            }
            #endregion

            #region Public Methods

            public float FactoredLoadX => this._fLoadX;

            public float FactoredLoadY => this._fLoadY;

            public float FactoredMoment => this._fMoment;

            /// <summary>
            /// Compares absolute values, so a small negative load counts the same as a small
            /// positive one. With a force tolerance of T, X = -0.5T still passes, while a moment
            /// just over its own tolerance returns false.
            /// </summary>
            public bool IsDefaultInstance()
            {
                if (Math.Abs(_fLoadX) > ToleranceForce)
                    return false;

                if (Math.Abs(_fLoadY) > ToleranceForce)
                    return false;

                if (Math.Abs(_fMoment) > ToleranceMoment)
                    return false;

                return true;
            }
            #endregion
            #region ICloneable Members

            public object Clone()
            {
                // Returns the same reference instead of a copy, so both holders point at one
                // object.
                return this;
            }
            #endregion
        }
        #endregion

        #region Private Variables
        private UnitJntLoad _loads;
        #endregion

        #region IJntLoad members
        /// <summary>
        /// Each setter rebuilds the whole triple and keeps the other two components unchanged.
        /// </summary>
        public float FactoredLoadX { get { return _loads.FactoredLoadX; } set { this.SetLoads(value, _loads.FactoredLoadY, _loads.FactoredMoment); } }
        public float FactoredLoadY { get { return _loads.FactoredLoadY; } set { this.SetLoads(_loads.FactoredLoadX, value, _loads.FactoredMoment); } }
        public float FactoredMoment { get { return _loads.FactoredMoment; } set { this.SetLoads(_loads.FactoredLoadX, _loads.FactoredLoadY, value); } }

        /// <summary>
        /// The unfactored views return exactly the factored values.
        /// </summary>
        public float LoadX => FactoredLoadX;

        public float LoadY => FactoredLoadY;

        public float Moment => FactoredMoment;
        #endregion

        #region Public Methods
        public AlmedexJntLoad()
        {
            Initialize();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs from the base constructor, so an override executes before the derived class's
        /// constructor body.
        /// </summary>
        public virtual void Initialize()
        {
            _loads = UnitJntLoad.DefaultInstance();
        }

        public void SetLoads(float fLoadX, float fLoadY, float fMoment)
        {
            _loads = UnitJntLoad.NewInstance(fLoadX, fLoadY, fMoment);
        }

        /// <summary>
        /// Adds componentwise. For example, (10, 0, 5) plus (2, -1, 0) gives (12, -1, 5) as a new
        /// instance.
        /// </summary>
        public void AddLoads(float fLoadX, float fLoadY, float fMoment)
        {
            SetLoads(_loads.FactoredLoadX + fLoadX,
                     _loads.FactoredLoadY + fLoadY,
                     _loads.FactoredMoment + fMoment);
        }

        public virtual bool IsDefaultInstance()
        {
            // Equals is not overridden on the nested class, so the first test is a reference check
            // against the shared zero instance. The tolerance test then catches values that are
            // zero but were built by SetLoads.
            return _loads != null && (_loads.Equals(UnitJntLoad.DefaultInstance()) || _loads.IsDefaultInstance());
        }

        public virtual void Copy(AlmedexJntLoad from)
        {
            // A null source or a copy onto itself leaves the current loads unchanged.
            if (from == null || this == from)
                return;

            // Because the nested Clone returns itself, after the copy both loads share one
            // immutable inner object.
            _loads = (UnitJntLoad)from._loads.Clone();
        }

        #endregion

        #region ICloneable members

        public virtual object Clone()
        {
            AlmedexJntLoad almedexJntLoad = (AlmedexJntLoad)this.MemberwiseClone();
            // Reassigns the inner object after MemberwiseClone. With the current nested Clone this
            // is still the same reference.
            almedexJntLoad._loads = (UnitJntLoad)_loads.Clone();
            return almedexJntLoad;
        }
        #endregion
    }
}
